// The engine's part of the start: the menu scenes.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMenus()
	{
	}
}
