/*
 * Builds the URLs from which content packs, asset bundles and scenes are fetched, and starts a WWW
 * request for each. Every request goes through Load, which joins a pack's base URL from GetBaseURL
 * with a relative file name. That base is either a per-pack override set through OverridePath or
 * the platform data path plus the pack name. CanUseCache decides whether the request may come from
 * the WWW cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Horizon
{
	public static class Loader
	{
		public static bool CanUseCache = false;
		private static string _dataPath = string.Empty;
		private static Dictionary<string, string> _packs = new Dictionary<string, string>();

		public static string Folder {
			get { return "android/"; }
		}

		public static string DataPath
		{
			get
			{
				// The path is worked out on first use and then kept, so later reads skip the
				// platform checks; every branch except Android appends Folder.
				if (string.IsNullOrEmpty(_dataPath)) {
					if (Application.platform == RuntimePlatform.Android)
						_dataPath = "jar:file://" + Application.dataPath + "!/assets/";
					else if (Application.platform == RuntimePlatform.IPhonePlayer)
						_dataPath = "file://" + Application.dataPath + "/" + Folder;
					else if (Application.platform == RuntimePlatform.OSXPlayer)
						_dataPath = "file://" + Application.dataPath + "/../../" + Folder;
					else
						_dataPath = "file://" + Application.dataPath + "/../" + Folder;
				}
				return _dataPath;
			}
		}

		public static void OverridePath(string pack, string path)
		{
			_packs[pack] = path;
		}

		public static string GetBaseURL(string pack)
		{
			string address = String.Empty;
			// An override is returned unchanged, so it must end with '/' for Load to join a file
			// name onto it.
			if (_packs.TryGetValue(pack, out address)) {
				return address;
			}
			return DataPath + pack + "/";
		}

		public static WWW Load(string pack, string path)
		{
			string address = GetBaseURL(pack) + path;

			if (CanUseCache) {
				HDebug.Log("Loading " + address + " from cache");
				return WWW.LoadFromCacheOrDownload(address, 1);
			} else {
				HDebug.Log("Loading " + address);
				return new WWW(address);
			}
		}

		public static string GetBundlePath(string bundleId)
		{
			string path = String.Empty;
			string file = bundleId;
			// Only the last path segment gets the prefix: "ui/menu" gives
			// "ui/bundle_menu.assetbundle", and "menu" gives "bundle_menu.assetbundle".
			int index = bundleId.LastIndexOf('/');
			if (index >= 0) {
				path = bundleId.Substring(0, index + 1);
				file = bundleId.Substring(index + 1);
			}
			return string.Format("{0}bundle_{1}.assetbundle", path, file);
		}

		public static WWW LoadBundle(string pack, string bundleId)
		{
			string path = GetBundlePath(bundleId);
			return Load(pack, path);
		}

		public static WWW LoadScene(string pack, string name)
		{
			string path = String.Format("scene_{0}.assetbundle", name);
			return Load(pack, path);
		}
	}
}
