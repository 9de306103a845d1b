// Example host: the "DOTweenSamples" scene for Basics and Sequences.
using UnityEngine;

static class SamplesScene {
	public static void Build() {
		Make.Scene();
		// The Basics and Sequences components get their targets wired here, each a sprite made
		// under the component's own object.
		Basics basics = Make.Add<Basics>("Basics", null, 0, 1);
		basics.cubeA = Make.Spr("CubeA", basics.transform, -3, 0).transform;
		basics.cubeB = Make.Spr("CubeB", basics.transform, 3, 0).transform;
		Sequences sequences = Make.Add<Sequences>("Sequences", null, 0, -2);
		sequences.target = Make.Spr("Target", sequences.transform).transform;
	}
}
