// The engine's part of the start: which components each scene holds and how they are wired.
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Intro", Intro);
		RegisterMenus();
		RegisterLevels();
	}

	static GameObject Child(string name, Transform parent, bool active)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>Sets the serialized private isOnline of a data loader, as the scene file does.</summary>
	static void Online(Component loader)
	{
		loader.GetType().GetField("isOnline", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(loader, true);
	}

	static void MainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	/// <summary>The title screen, with the managers that live across scenes.</summary>
	static void Intro()
	{
		MainCamera();
		new GameObject("GameConstants").AddComponent<GameConstants>();
		new GameObject("DateMaster").AddComponent<DateMaster>();
		new GameObject("Profile").AddComponent<Profile>();
		new GameObject("DeviceSize").AddComponent<DeviceSize>();
		// Both fetch their data from the server when online, as the scene sets them.
		Online(new GameObject("CarDynamicData").AddComponent<CarDynamicData>());
		Online(new GameObject("LoadDynamicData").AddComponent<LoadDynamicData>());
		new GameObject("LoadAllLevelsData").AddComponent<LoadAllLevelsData>();
		new GameObject("LevelDataManager").AddComponent<LevelDataManager>();
		new GameObject("RALVENIXDynamic").AddComponent<RALVENIXDynamic>();
		new GameObject("DynamicAlsoPlay").AddComponent<DynamicAlsoPlay>();
		new GameObject("G2WIAPHelper").AddComponent<G2WIAPHelper>();
		new GameObject("RALVENIXBackButtonHelper").AddComponent<RALVENIXBackButtonHelper>();
		ParkedCarsContainer parked = new GameObject("ParkedCarsContainer").AddComponent<ParkedCarsContainer>();
		parked.allCars = new GameObject[3];
		for (int i = 0; i < parked.allCars.Length; i++)
		{
			string path = "ParkedCars/ParkedCar_" + (i + 1);
			Engine.RegisterPrefab(path, () => new GameObject("ParkedCar").AddComponent<BoxCollider>());
			parked.allCars[i] = Resources.Load<GameObject>(path);
		}
		Intro intro = new GameObject("Intro").AddComponent<Intro>();
		intro.exitGamePanel = Child("ExitGamePanel", intro.transform, false);
	}
}
