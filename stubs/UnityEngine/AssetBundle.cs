// Stand-in for the Unity engine's asset bundles (UnityEngine.AssetBundleModule) and Caching: a bundle file lists its asset names, and each asset comes from the prefab builder the host registered by that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>
	/// A bundle file is UTF-8 text: asset names one a line (blank lines and lines starting with # skipped), a JSON array
	/// of names, or a JSON object {"assets": [names], "dependencies": {"bundle": ["bundle it needs", ...]}}; an object
	/// with "dependencies" is a manifest bundle, whose asset "AssetBundleManifest" tells those dependencies.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		const string ManifestName = "AssetBundleManifest";

		static readonly Dictionary<string, AssetBundle> open = new Dictionary<string, AssetBundle>();

		string filePath;
		object launch;
		List<string> assetNames;
		AssetBundleManifest manifest;
		readonly List<Object> loadedAssets = new List<Object>();

		AssetBundle()
		{
		}

		public static AssetBundle LoadFromFile(string path)
		{
			string full = Path.GetFullPath(path);
			AssetBundle already;
			// A bundle opened before Engine.Reset (another launch) no longer counts as open.
			if (open.TryGetValue(full, out already) && already && already.launch == Engine.dontDestroyScene)
			{
				Debug.LogError("The AssetBundle '" + path + "' is already loaded; it can't be loaded again before it is unloaded.");
				return null;
			}
			if (!File.Exists(full))
			{
				Debug.LogError("Unable to open the AssetBundle file: " + path);
				return null;
			}
			AssetBundle bundle = Read(File.ReadAllBytes(full));
			if (bundle == null)
			{
				Debug.LogError("The file " + path + " is not an AssetBundle.");
				return null;
			}
			bundle.filePath = full;
			bundle.launch = Engine.dontDestroyScene;
			bundle.name = Path.GetFileName(full);
			open[full] = bundle;
			return bundle;
		}

		static AssetBundle Read(byte[] data)
		{
			if (Array.IndexOf(data, (byte)0) >= 0)
				return null;
			string text;
			try
			{
				text = new UTF8Encoding(false, true).GetString(data).TrimStart('\uFEFF').Trim();
			}
			catch (ArgumentException)
			{
				return null;
			}
			if (text.Length == 0)
				return null;
			AssetBundle bundle = new AssetBundle();
			if (text[0] != '[' && text[0] != '{')
			{
				bundle.assetNames = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
				return bundle;
			}
			try
			{
				JsonNode root = JsonNode.Parse(text);
				if (root is JsonArray)
				{
					bundle.assetNames = Names(root);
					return bundle;
				}
				JsonObject o = root.AsObject();
				bundle.assetNames = Names(o["assets"]);
				JsonNode deps = o["dependencies"];
				if (deps != null)
				{
					bundle.manifest = new AssetBundleManifest(deps.AsObject().ToDictionary(p => p.Key, p => Names(p.Value).ToArray()));
					bundle.manifest.name = ManifestName;
					if (!bundle.assetNames.Contains(ManifestName))
						bundle.assetNames.Add(ManifestName);
				}
				return bundle;
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				return null;
			}
		}

		static List<string> Names(JsonNode node)
		{
			if (node == null)
				return new List<string>();
			return node.AsArray().Select(n => (string)n).ToList();
		}

		string Find(string assetName)
		{
			foreach (string entry in assetNames)
			{
				if (string.Equals(entry, assetName, StringComparison.OrdinalIgnoreCase))
					return entry;
			}
			foreach (string entry in assetNames)
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(entry), assetName, StringComparison.OrdinalIgnoreCase))
					return entry;
			}
			return null;
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (!this)
			{
				Debug.LogError("LoadAsset of '" + name + "' on an AssetBundle that has been unloaded.");
				return null;
			}
			string entry = Find(name);
			if (entry == null)
				return null;
			Object asset = manifest != null && entry == ManifestName ? manifest : Engine.Prefab(entry);
			if (asset == null || !type.IsInstanceOfType(asset))
				return null;
			if (!loadedAssets.Contains(asset))
				loadedAssets.Add(asset);
			return asset;
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			return LoadAssetAsync(name, typeof(Object));
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest(LoadAsset(name, type));
			request.progress = 1f;
			request.isDone = true;
			return request;
		}

		/// <summary>Closes the bundle; with unloadAllLoadedObjects the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (!this)
				return;
			open.Remove(filePath);
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in loadedAssets)
					Engine.DestroyNow(asset);
			}
			loadedAssets.Clear();
			Engine.DestroyNow(this);
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object loaded;

		internal AssetBundleRequest(Object asset)
		{
			loaded = asset;
		}

		public Object asset
		{
			get { return loaded; }
		}
	}

	public sealed class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> dependencies;

		internal AssetBundleManifest(Dictionary<string, string[]> dependencies)
		{
			this.dependencies = dependencies;
		}

		/// <summary>The bundles the named one needs, directly or through others.</summary>
		public string[] GetAllDependencies(string assetBundleName)
		{
			List<string> found = new List<string>();
			Stack<string> pending = new Stack<string>();
			pending.Push(assetBundleName);
			while (pending.Count > 0)
			{
				string[] direct;
				if (!dependencies.TryGetValue(pending.Pop(), out direct))
					continue;
				foreach (string d in direct)
				{
					if (d != assetBundleName && !found.Contains(d))
					{
						found.Add(d);
						pending.Push(d);
					}
				}
			}
			return found.ToArray();
		}
	}

	public static class Caching
	{
		/// <summary>The stand-in's cache is the data folder, which is always there.</summary>
		public static bool ready
		{
			get { return true; }
		}
	}
}
