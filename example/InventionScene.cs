// Example host: one plain invention scene that serves every invention name.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds an invention scene in code, and the same build serves every invention. It makes the
/// camera and event system, the event manager and controller, a title, a machine of two animated
/// parts, loose parts to drag onto it, the corner buttons and the event UI. The machine parts are
/// made first because each loose part takes them as its matchingObject or as a placement or removal
/// condition. Each machine part's clip carries timed animation events that name the methods to
/// call, such as StartParticles or PettsonCanEnter.
/// </summary>
static class InventionScene {
	public static void Build() {
		Make.Scene();
		Make.Add<InventionEventManager>("InventionEventManager");
		Make.Add<InventionController>("InventionController");
		// The title reads the active scene's name, which is what lets one build serve any
		// invention scene.
		Make.Txt("Title", null, SceneTransitionManager.CurrentSceneName, 0, 500);

		// The machine: the gear turns on its own; with the bell in place the whole machine runs,
		// and its end lets Pettson in.
		Transform machine = Make.Go("Machine", null, 3, 0).transform;
		Make.Spr("MachineFrame", machine);
		// One particle system sits at (0, 2) in the machine. Only the gear receives it, so only
		// the gear clip's particle events can reach it.
		ParticleSystem sparks = Make.Add<ParticleSystem>("Sparks", machine, 0, 2);
		// Gear clip, 2 s long: the turning sound plays at 0.1 s, and sparks run from 0.2 s to 1.8
		// s, just before the clip ends.
		GameObject gear = MachinePart("GearInMachine", machine, -1, 0, sparks, Make.Clip("GearTurning", 2f,
			Make.Ev(0.1f, "PlaySoundOnce", Make.Sfx("GearTurn")), Make.Ev(0.2f, "StartParticles", 0), Make.Ev(1.8f, "StopParticles", 0)));
		// Bell clip, 3 s long: the whirr loops from 0.2 s to 2.5 s and the bell rings at 1.5 s.
		// PettsonCanEnter fires at 2.9 s, the last event before the end.
		GameObject bell = MachinePart("BellInMachine", machine, 1, 1, null, Make.Clip("BellRinging", 3f,
			Make.Ev(0.2f, "PlayLoopingSound", Make.Sfx("Whirr")), Make.Ev(1.5f, "PlaySound", Make.Sfx("Bell")),
			Make.Ev(2.5f, "StopSound", Make.Sfx("Whirr")), Make.Ev(2.9f, "PettsonCanEnter")));

		Transform detached = Make.Go("DetachedObjects").transform;
		// The gear part matches the machine's gear and has no placement needs. Its removal
		// condition lists the bell in needsToBeInactive.
		DetachedComponent gearPart = Make.Part("Gear", detached, -5, 2, gear, null, new[] { bell }).GetComponent<DetachedComponent>();
		// The gear's empty axle is covered when the gear is placed, and a belt goes on with it.
		gearPart.deactivateOnDrop = new[] { Make.Spr("GearAxle", machine, -1, 0).gameObject };
		// The belt is created inactive, so only the gear's drop switches it on.
		gearPart.activateOnDrop = new[] { Make.Go("Belt", machine, 0, 0.5f, false) };
		// The bell part's placement condition lists the machine's gear in needsToBeActive.
		Make.Part("Bell", detached, -5, 0, bell, new[] { gear }, null);
		// A null matchingObject makes the boot a fake part, kept under FakeObjects apart from the
		// real parts.
		Make.Part("Boot", Make.Go("FakeObjects").transform, -5, -2, null, null, null);

		Button startStop = Make.Btn("StartStop", null, 800, -430);
		StartStopInventionButton startStopButton = startStop.gameObject.AddComponent<StartStopInventionButton>();
		startStopButton.button = startStop;
		startStopButton.playButton = Make.Img("PlayIcon", startStop.transform);
		startStopButton.stopButton = Make.Img("StopIcon", startStop.transform);
		Make.Btn("Back", null, -850, 480).gameObject.AddComponent<InventionBackButton>();
		// Skip's 130, -130 is an offset from SkipCorner, which sits at 800, -250.
		Make.Btn("Skip", Make.Go("SkipCorner", null, 800, -250).transform, 130, -130).gameObject.AddComponent<SkipToNextInventionButton>();

		BuildEventUI();
	}

	/// <summary>
	/// Makes one animated sprite in the machine. It gets an InventionComponent, an
	/// AnimationCondition holding the clip, an Animator whose only clip is that one, and
	/// AnimationEvents to receive the clip's events.
	/// </summary>
	static GameObject MachinePart(string name, Transform parent, float x, float y, ParticleSystem particles, AnimationClip clip) {
		GameObject part = Make.Spr(name, parent, x, y).gameObject;
		part.AddComponent<InventionComponent>();
		AnimationCondition condition = Make.Cond<AnimationCondition>(part);
		condition.animationClip = clip;
		condition.animator = Make.Anim(part, clip);
		AnimationEvents events = part.AddComponent<AnimationEvents>();
		if(particles != null) events.particleSystems = new[] { particles };
		return part;
	}

	/// <summary>
	/// Builds the event UI with Pettson but without Findus. It also adds the bubble, glow, reward
	/// effects and glitter that GameEventUI refers to.
	/// </summary>
	static void BuildEventUI() {
		GameEventUI ui = Make.EventUI(true, false);
		Transform t = ui.transform;

		SpeechBubble bubble = Make.Add<SpeechBubble>("SpeechBubble", t, -300, 250);
		// Hide calls OnHideComplete at 0.3 s, its very end. Show has no events.
		Make.Anim(bubble.gameObject, Make.Clip("Show", 0.3f), Make.Clip("Hide", 0.3f, Make.Ev(0.3f, "OnHideComplete")));
		bubble.bubbleGroup = Make.Go("BubbleGroup", bubble.transform);
		bubble.bubbleContent = Make.Img("BubbleContent", bubble.bubbleGroup.transform);
		ui.speechBubble = bubble;

		ui.glowEffect = Make.Add<GlowFadeEffect>("GlowEffect", t);
		ui.glowEffect.glow = Make.Img("Glow", ui.glowEffect.transform, 0, 0, false);

		ui.starReward = Make.Add<StarRewardEffect>("StarReward", t, 0, 100);
		ui.starReward.medalsGroup = Make.Go("Medals", ui.starReward.transform, 0, 0, false);
		foreach(InventionGroupType group in Enum.GetValues(typeof(InventionGroupType))) {
			// Adds one tagged medal per group, skipping None, inside the inactive medals group.
			if(group != InventionGroupType.None) Make.Img(group + "Medal", ui.starReward.medalsGroup.transform).gameObject.AddComponent<InventionGroupTag>().inventionGroup = group;
		}
		ui.starReward.medalTail = Make.Img("MedalTail", ui.starReward.medalsGroup.transform, 0, 0, false).GetComponent<RectTransform>();

		ui.bikePartReward = Make.Add<BikePartRewardEffect>("BikePartReward", t, 0, 100);
		// Adds one inactive image per bike part, skipping None. The array follows the enum's order
		// with None removed.
		ui.bikePartReward.bikeParts = Enum.GetValues(typeof(BikePartType)).Cast<BikePartType>().Where(p => p != BikePartType.None)
			.Select(p => Make.Img(p.ToString(), ui.bikePartReward.transform, 0, 0, false)).ToArray();

		Make.Add<UIStarGlitter>("StarGlitter", t, 0, 300).starPrefab = Resources.Load<GameObject>(Prefabs.Star);
	}
}
