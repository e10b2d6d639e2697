// Stands in for the AssetBundles kit's AssetBundleManager: loads a bundle from its downloaded file under
// Application.persistentDataPath (once, then kept) and hands out an operation that loads one asset from it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
	public static class AssetBundleManager
	{
		static readonly Dictionary<string, AssetBundle> s_LoadedBundles = new Dictionary<string, AssetBundle>();

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			return new AssetBundleLoadAssetOperation(assetBundleName, assetName, type);
		}

		internal static AssetBundle GetLoadedBundle(string assetBundleName)
		{
			AssetBundle bundle;
			if (s_LoadedBundles.TryGetValue(assetBundleName, out bundle) && bundle != null)
				return bundle;

			string path = Path.Combine(Application.persistentDataPath, assetBundleName);
			if (!File.Exists(path))
			{
				Debug.Log("AssetBundleManager: bundle " + assetBundleName + " is not downloaded");
				return null;
			}
			bundle = AssetBundle.LoadFromFile(path);
			if (bundle != null)
				s_LoadedBundles[assetBundleName] = bundle;
			return bundle;
		}
	}
}
