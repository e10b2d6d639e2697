// Stands in for the AssetBundles kit's AssetBundleLoadAssetOperation: a coroutine step that loads one asset of a bundle.
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleLoadAssetOperation : IEnumerator
	{
		readonly string m_AssetBundleName;
		readonly string m_AssetName;
		readonly Type m_Type;
		bool m_Done;

		internal AssetBundleLoadAssetOperation(string assetBundleName, string assetName, Type type)
		{
			m_AssetBundleName = assetBundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			if (m_Done)
				return false;
			m_Done = true;
			AssetBundle bundle = AssetBundleManager.GetLoadedBundle(m_AssetBundleName);
			if (bundle == null)
				return false;
			// Loads at once and keeps nothing; the kit's operation loads asynchronously and
			// returns the asset through GetAsset.
			UnityEngine.Object asset = bundle.LoadAsset(m_AssetName);
			if (asset == null || (m_Type != null && !m_Type.IsInstanceOfType(asset)))
				Debug.Log("AssetBundleManager: no " + (m_Type != null ? m_Type.Name : "asset") + " " + m_AssetName + " in bundle " + m_AssetBundleName);
			return false;
		}

		public void Reset()
		{
		}
	}
}
