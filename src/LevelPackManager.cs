using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Car bundles ("packs", one per asset-bundle car, named after the car): downloaded from the CDN into
/// Application.persistentDataPath under the car's name, loaded from there, and handed back to the
/// garage or the level through InstantiateAssetBundleCarDependency and InstantiateAssetBundleCar.
/// </summary>
public class LevelPackManager : MonoBehaviour
{
	const string BundleURL = "https://cdn.gamecontent.example/content/dpt/Android/1_1/Android/";

	public readonly int IS_NOT_DOWNLOADED = 0;
	public readonly int IS_DOWNLOADING = 1;
	public readonly int IS_DOWNLOADED = 2;
	public readonly int IS_LOADED_IN_MEMORY = 3;

	public static AssetBundleManifest m_AssetBundleManifest;

	static LevelPackManager _instance;

	public List<string> packNames = new List<string>();
	public bool isCarManifestLoaded = false;

	List<int> packStatus = new List<int>();
	Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();
	Dictionary<string, Coroutine> downloadRoutines = new Dictionary<string, Coroutine>();
	Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

	public static LevelPackManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<LevelPackManager>();
				if (_instance == null)
				{
					GameObject go = new GameObject("LevelPackManager");
					_instance = go.AddComponent<LevelPackManager>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Adds every asset-bundle car of the catalogue as a pack. A pack whose file is on disk counts as
	/// downloaded; a pack already downloading or in memory keeps its status.
	/// </summary>
	public void Initialize()
	{
		if (CarDynamicData.carDynamicData == null || CarDynamicData.carDynamicData.DynamicCars == null)
		{
			return;
		}

		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			if (!CarDynamicData.carDynamicData.DynamicCars[i]._IsAssetBundle)
			{
				continue;
			}

			string packName = CarDynamicData.carDynamicData.DynamicCars[i]._CarName;
			int index = packNames.IndexOf(packName);
			if (index < 0)
			{
				packNames.Add(packName);
				packStatus.Add(IS_NOT_DOWNLOADED);
				index = packNames.Count - 1;
			}

			if (packStatus[index] == IS_NOT_DOWNLOADED && File.Exists(PackPath(packName)))
			{
				packStatus[index] = IS_DOWNLOADED;
			}
		}
	}

	string PackPath(string packName)
	{
		return Application.persistentDataPath + "/" + packName;
	}

	public int GetPackStatus(int index)
	{
		if (index < 0 || index >= packStatus.Count)
		{
			return IS_NOT_DOWNLOADED;
		}
		return packStatus[index];
	}

	public void SetPackStatus(int index, int status)
	{
		if (index < 0 || index >= packStatus.Count)
		{
			return;
		}
		packStatus[index] = status;
	}

	#region Download
	/// <summary>
	/// Downloads the pack (and the bundles it depends on, when the manifest is loaded) unless it is
	/// already on disk or downloading, then loads it for the garage.
	/// </summary>
	public void DownloadLoadBundleFromCacheInv(string packName)
	{
		Initialize();
		int index = packNames.IndexOf(packName);
		if (index < 0)
		{
			Debug.Log("No pack named " + packName);
			return;
		}

		if (packStatus[index] == IS_DOWNLOADING)
		{
			return;
		}

		if (packStatus[index] == IS_DOWNLOADED || packStatus[index] == IS_LOADED_IN_MEMORY)
		{
			StartCoroutine(LoadBundleCo(packName, true));
			return;
		}

		packStatus[index] = IS_DOWNLOADING;
		downloadRoutines[packName] = StartCoroutine(DownloadPack(packName));
	}

	IEnumerator DownloadPack(string packName)
	{
		if (m_AssetBundleManifest != null)
		{
			string[] dependencies = m_AssetBundleManifest.GetAllDependencies(packName.ToLower());
			for (int i = 0; i < dependencies.Length; i++)
			{
				if (File.Exists(PackPath(dependencies[i])))
				{
					continue;
				}
				WWW dependencyWWW = new WWW(BundleURL + dependencies[i]);
				downloads[packName] = dependencyWWW;
				yield return dependencyWWW;
				if (dependencyWWW.error != null)
				{
					DownloadFailed(packName, dependencyWWW.error);
					yield break;
				}
				File.WriteAllBytes(PackPath(dependencies[i]), dependencyWWW.bytes);
			}
		}

		WWW www = new WWW(BundleURL + packName.ToLower());
		downloads[packName] = www;
		yield return www;

		if (www.error != null)
		{
			DownloadFailed(packName, www.error);
			yield break;
		}

		File.WriteAllBytes(PackPath(packName), www.bytes);
		downloads.Remove(packName);
		downloadRoutines.Remove(packName);
		SetPackStatus(packNames.IndexOf(packName), IS_DOWNLOADED);
		Debug.Log("Pack downloaded " + packName);

		yield return StartCoroutine(LoadBundleCo(packName, true));
	}

	void DownloadFailed(string packName, string error)
	{
		Debug.Log("Pack download error " + packName + ": " + error);
		downloads.Remove(packName);
		downloadRoutines.Remove(packName);
		SetPackStatus(packNames.IndexOf(packName), IS_NOT_DOWNLOADED);
	}

	/// <summary>
	/// The share of the pack downloaded so far, from 0 to 1.
	/// </summary>
	public float PackProgress(string packName)
	{
		WWW www;
		if (downloads.TryGetValue(packName, out www))
		{
			return www.progress;
		}

		int status = GetPackStatus(packNames.IndexOf(packName));
		if (status == IS_DOWNLOADED || status == IS_LOADED_IN_MEMORY)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Stops every download under way; those packs go back to not downloaded.
	/// </summary>
	public void CancelDownload()
	{
		foreach (KeyValuePair<string, Coroutine> routine in downloadRoutines)
		{
			StopCoroutine(routine.Value);
			SetPackStatus(packNames.IndexOf(routine.Key), IS_NOT_DOWNLOADED);
		}
		downloadRoutines.Clear();
		downloads.Clear();
	}

	public void SetStatusofCancelledCars(string packName)
	{
		int index = packNames.IndexOf(packName);
		if (index < 0)
		{
			return;
		}

		Coroutine routine;
		if (downloadRoutines.TryGetValue(packName, out routine))
		{
			StopCoroutine(routine);
			downloadRoutines.Remove(packName);
			downloads.Remove(packName);
		}

		if (!File.Exists(PackPath(packName)))
		{
			packStatus[index] = IS_NOT_DOWNLOADED;
		}
	}
	#endregion

	#region Load
	/// <summary>
	/// Loads a downloaded pack and calls back the garage or the level, as isCacheingFromGarage says.
	/// </summary>
	public void LoadBundle(string packName)
	{
		Initialize();
		StartCoroutine(LoadBundleCo(packName, RALVENIXGameConstants.isCacheingFromGarage));
	}

	/// <summary>
	/// The car prefab in the pack carries the car's name. A finished download always answers the
	/// garage, the only place downloads start.
	/// </summary>
	IEnumerator LoadBundleCo(string packName, bool forGarage)
	{
		AssetBundle bundle = GetBundle(packName, PackPath(packName));
		if (bundle == null)
		{
			Debug.Log("Pack could not be loaded " + packName);
			yield break;
		}

		AssetBundleRequest request = bundle.LoadAssetAsync(packName);
		yield return request;

		if (forGarage)
		{
			if (BaseGarage._inst != null)
			{
				BaseGarage._inst.InstantiateAssetBundleCarDependency(request);
			}
		}
		else if (GameManager.gameManager != null)
		{
			GameManager.gameManager.InstantiateAssetBundleCarDependency(request);
		}
	}

	AssetBundle GetBundle(string bundleName, string path)
	{
		AssetBundle bundle;
		if (loadedBundles.TryGetValue(bundleName, out bundle) && bundle != null)
		{
			return bundle;
		}

		if (!File.Exists(path))
		{
			return null;
		}

		bundle = AssetBundle.LoadFromFile(path);
		if (bundle != null)
		{
			loadedBundles[bundleName] = bundle;
		}
		return bundle;
	}

	IEnumerator LoadDependencies(AssetBundleRequest request)
	{
		if (m_AssetBundleManifest != null && request.asset != null)
		{
			string[] dependencies = m_AssetBundleManifest.GetAllDependencies(request.asset.name.ToLower());
			for (int i = 0; i < dependencies.Length; i++)
			{
				GetBundle(dependencies[i], PackPath(dependencies[i]));
				yield return null;
			}
		}
	}

	public IEnumerator LoadDependencyForGarage(AssetBundleRequest request)
	{
		yield return StartCoroutine(LoadDependencies(request));
		BaseGarage._inst.InstantiateAssetBundleCar(request);
	}

	public IEnumerator LoadDependencyForInGame(AssetBundleRequest request)
	{
		yield return StartCoroutine(LoadDependencies(request));
		GameManager.gameManager.InstantiateAssetBundleCar(request);
	}

	/// <summary>
	/// Unloads every loaded pack, keeping the objects already made from them; their packs count as
	/// downloaded again.
	/// </summary>
	public void UnloadAB_bundle()
	{
		foreach (KeyValuePair<string, AssetBundle> loaded in loadedBundles)
		{
			if (loaded.Value != null)
			{
				loaded.Value.Unload(false);
			}
		}
		loadedBundles.Clear();

		for (int i = 0; i < packStatus.Count; i++)
		{
			if (packStatus[i] == IS_LOADED_IN_MEMORY)
			{
				packStatus[i] = IS_DOWNLOADED;
			}
		}
	}
	#endregion
}
