using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty data folder and a reset stand-in engine.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(dataPath);
		TESTFLAGS.StartWithCompleteProgress = false;
		TESTFLAGS.AlwaysStartWithFreshProgress = false;
		TESTFLAGS.NoStarsOrPettsonPlease = false;
		TESTFLAGS.SkipIntro = false;
		Host.Reset(dataPath);
	}

	public void Dispose()
	{
		Host.Reset(dataPath);
		Directory.Delete(dataPath, true);
	}

	/// <summary>
	/// Starts the game as the example host does: its scenes, its prefabs, the main menu.
	/// </summary>
	protected void StartGame()
	{
		ExampleHost.Start(dataPath);
	}

	/// <summary>
	/// Quits (which saves the settings) and starts again on the same data folder.
	/// </summary>
	protected void Restart()
	{
		Application.Quit();
		StartGame();
	}

	protected static bool Printed(string line)
	{
		return Host.Output.Contains(line);
	}

	protected static int Count(string line)
	{
		return Host.Output.Count(l => l == line);
	}
}
