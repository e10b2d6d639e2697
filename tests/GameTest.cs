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
		Host.Boot(folder);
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
