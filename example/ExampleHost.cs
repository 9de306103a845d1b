// Example host: starts the game as Unity would, with the scenes and prefabs built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ExampleHost {
	public static void Start(string dataPath) {
		Host.Reset(dataPath);
		FreshStatics();
		Prefabs.Register();
		Host.RegisterScene("MainMenu", MainMenuScene.Build);
		foreach(string invention in InventionMapper.GetAllInventionNames()) Host.RegisterScene(invention, InventionScene.Build);
		Host.RegisterScene("BicycleAssembly", BicycleScene.Build);
		Host.RegisterScene("Outro", OutroScene.Build);
		Host.RegisterScene("DOTweenSamples", SamplesScene.Build);
		// The build info asset, loaded at start: CreateInstance runs its OnEnable.
		ScriptableObject.CreateInstance<BaseComponentVersionData>();
		// The load happens at the end of the first frame; the menu's own first frame (its Starts)
		// follows, so the menu answers clicks once Start returns.
		SceneManager.LoadScene("MainMenu");
		Host.RunFrame();
		Host.RunFrame();
	}

	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>
	/// The game's static fields as they were at the first start in this process (test flags
	/// excepted), so a later start in the same process begins like a fresh launch.
	/// </summary>
	static void FreshStatics() {
		if(firstStatics != null) {
			foreach(KeyValuePair<FieldInfo, object> field in firstStatics) field.Key.SetValue(null, field.Value);
			return;
		}
		firstStatics = new Dictionary<FieldInfo, object>();
		foreach(Type type in typeof(MainMenu).Assembly.GetTypes()) {
			if(type == typeof(TESTFLAGS) || type.ContainsGenericParameters) continue;
			foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if(!field.IsLiteral && !field.IsInitOnly) firstStatics[field] = field.GetValue(null);
			}
		}
	}
}
