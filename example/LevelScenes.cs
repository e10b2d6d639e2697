// The engine's part of the start: the level scenes and the prefabs.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterLevels()
	{
	}
}
