// Example host: the "BicycleAssembly" scene, where won parts are put on the bike.
using System;
using UnityEngine;

static class BicycleScene {
	static readonly Vector2[] places = { new Vector2(3, -1), new Vector2(-2, -1), new Vector2(0.5f, 0), new Vector2(2.5f, 1.5f), new Vector2(-1, 1.5f), new Vector2(0.5f, -1.2f) };

	public static void Build() {
		Make.Scene();
		Make.Add<InventionEventManager>("InventionEventManager");
		Make.Add<InventionController>("InventionController");
		Make.Add<BicycleAssemblyRoutines>("BicycleAssemblyRoutines");
		Make.EventUI(true, true);

		Transform bike = Make.Go("Bike", null, 3, 0).transform;
		Transform detached = Make.Go("DetachedObjects").transform;
		int i = 0;
		foreach(BikePartType type in Enum.GetValues(typeof(BikePartType))) {
			if(type == BikePartType.None) continue;
			GameObject place = Make.Spr(type + "OnBike", bike, places[i].x, places[i].y).gameObject;
			place.AddComponent<BikePartTag>().bikePartType = type;
			// Once on the bike a part stays there: it may come off only while its place is hidden.
			GameObject part = Make.Part(type.ToString(), detached, i < 3 ? -7 : -5, 2.5f - i % 3 * 2.5f, place, null, new[] { place });
			part.AddComponent<DetachedBikePart>().bikePartType = type;
			i++;
		}
		Make.Btn("Back", null, -850, 480).gameObject.AddComponent<InventionBackButton>().confirmExit = false;
	}
}
