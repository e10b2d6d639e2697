using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a launch of the game on a data folder of its own, driven like the start.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected void Boot(bool online = false)
	{
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Prime31.IAP.TestReset();
		Host.Boot(folder);
	}

	/// <summary>From the chapter select into a city-driving level, past its intro pages, driving.</summary>
	protected void PlayLevel(int level)
	{
		Run("load ChapterSelect", "frames 2", "tap ChapterSelect.OpenCityDrive", "frames 2", "tap LevelSelect.StartLevel Level_1_" + level, "wait 2", "touch", "tap InGameHUD.NextPage", "tap InGameHUD.NextPage", "frames 5");
	}

	protected void Run(params string[] commands)
	{
		foreach (string c in commands)
			Host.Run(c);
	}

	protected static bool Printed(string text)
	{
		return Engine.Lines.Any(l => l.Contains(text));
	}

	protected static int Count(string text)
	{
		return Engine.Lines.Count(l => l.Contains(text));
	}

	protected static void Clear()
	{
		Engine.Lines.Clear();
	}

	public void Dispose()
	{
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		Assert.Empty(Engine.Exceptions);
	}
}
