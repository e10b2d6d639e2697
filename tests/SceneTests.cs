/*
 * Loads each scene the engine lists on a fresh boot, runs 60 frames and records any exceptions
 * against that scene, reporting every failure in a single assert.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
	/// <summary>Scenes the game only shows over a level, or after one: a level is played first.</summary>
	static readonly string[] overALevel = { "HUD", "Pause" };
	static readonly string[] afterALevel = { "GameOver" };

	[Fact]
	public void EverySceneLoadsAndRunsWithoutAnException()
	{
		Boot();
		List<string> failed = new List<string>();
		foreach (string scene in Engine.SceneNames.ToArray())
		{
			Boot();
			// HUD and Pause are added over a running Level_1_1, and GameOver is loaded after it.
			if (overALevel.Contains(scene) || afterALevel.Contains(scene))
				Run("load Level_1_1", "frames 5");
			if (overALevel.Contains(scene))
				UnityEngine.SceneManagement.SceneManager.LoadScene(scene, UnityEngine.SceneManagement.LoadSceneMode.Additive);
			else
				Run("load " + scene);
			Run("frames 60");
			if (Engine.Exceptions.Count > 0)
				failed.Add(scene + ": " + string.Join(" | ", Engine.Exceptions.Select(e => e.GetType().Name + " " + e.StackTrace.Split('\n')[0])));
			Engine.Exceptions.Clear();
		}
		Assert.Empty(failed);
	}
}
