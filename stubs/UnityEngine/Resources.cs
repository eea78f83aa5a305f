// Stand-in for Unity's Resources, TextAsset and AssetBundle (files under UnityPlayer.ResourcesPath), written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] TEXT_EXTENSIONS = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			bool any = type == typeof(Object);
			if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var prefab = Cached(path, ".prefab", json => Cloner.ReadPrefab(json, Leaf(path))) as GameObject;
				if (prefab != null || !any)
					return type == typeof(GameObject) || any || prefab == null ? prefab : prefab.GetComponent(type);
			}
			if (any || typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Object data = Cached(path, ".asset", json => Cloner.ReadAsset(json, Leaf(path)));
				if (data != null || !any)
					return type.IsInstanceOfType(data) ? data : null;
			}
			if (any || type == typeof(TextAsset))
				return Cached(path, "text", text => new TextAsset(text, Leaf(path)));
			// Any other type gets a blank new instance for each type and path, made even when no
			// such file exists, where Unity returns null for a missing asset.
			string key = type.FullName + "|" + path;
			if (!loaded.TryGetValue(key, out Object art))
			{
				loaded[key] = art = (Object)Cloner.New(type);
				art.name = Leaf(path);
			}
			return art;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return AssetPaths(path, KindOf(typeof(T))).Select(p => Load<T>(p)).Where(a => a != null).ToArray();
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			// Loads at once, before the request is made, rather than in the background as Unity
			// does.
			return new ResourceRequest(Load<T>(path));
		}

		/// <summary>
		/// Does nothing, so the asset stays cached and a later Load returns the same object, where
		/// Unity frees it.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		internal static void Clear()
		{
			foreach (Object asset in loaded.Values)
				if ((object)asset != null && asset is GameObject prefab)
					MarkDestroyed(prefab);
			loaded.Clear();
		}

		static void MarkDestroyed(GameObject gObject)
		{
			gObject.destroyed = true;
			foreach (Component c in gObject.components)
				c.destroyed = true;
			foreach (Transform child in gObject.transform.children)
				MarkDestroyed(child.gameObject);
		}

		static string Leaf(string gPath)
		{
			return gPath.Substring(gPath.LastIndexOf('/') + 1);
		}

		static Object Cached(string gPath, string gKind, Func<string, Object> gRead)
		{
			string key = gKind + "|" + gPath;
			if (loaded.TryGetValue(key, out Object asset))
				return asset;
			string file = FindEntry(gPath, false, gKind);
			return loaded[key] = file == null ? null : gRead(File.ReadAllText(file));
		}

		static string KindOf(Type gType)
		{
			if (gType == typeof(GameObject) || typeof(Component).IsAssignableFrom(gType))
				return ".prefab";
			if (typeof(ScriptableObject).IsAssignableFrom(gType))
				return ".asset";
			return gType == typeof(TextAsset) ? "text" : gType == typeof(Object) ? "any" : "art";
		}

		static bool IsKind(string gFile, string gKind)
		{
			string ext = Path.GetExtension(gFile).ToLowerInvariant();
			if (ext == ".meta")
				return false;
			if (gKind == "any" || gKind == ext)
				return true;
			if (ext == ".prefab" || ext == ".asset")
				return false;
			return gKind == "text" || (gKind == "art" && !TEXT_EXTENSIONS.Contains(ext));
		}

		static string FindEntry(string gPath, bool gDirectory, string gKind)
		{
			string dir = UnityPlayer.ResourcesPath;
			string[] parts = gPath.Split('/', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length && dir != null; i++)
			{
				if (!Directory.Exists(dir))
					return null;
				bool last = i == parts.Length - 1;
				IEnumerable<string> entries = last && !gDirectory ? Directory.GetFiles(dir).Where(f => IsKind(f, gKind)) : Directory.GetDirectories(dir);
				string part = parts[i];
				dir = entries.OrderBy(e => e, StringComparer.Ordinal).FirstOrDefault(e => string.Equals(last && !gDirectory ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
			}
			return dir;
		}

		internal static string[] AssetPaths(string gPath, string gKind)
		{
			string dir = FindEntry(gPath, true, gKind);
			if (dir == null)
				return FindEntry(gPath, false, gKind) == null ? new string[0] : new[] { gPath };
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => IsKind(f, gKind)).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => (gPath.TrimEnd('/') + "/" + Path.ChangeExtension(Path.GetRelativePath(dir, f), null)).Replace('\\', '/')).Distinct().ToArray();
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string gText, string gName)
		{
			text = gText;
			name = gName;
		}

		public string text { get; }
	}

	public class AssetBundle : Object
	{
		string folder;

		public static AssetBundle LoadFromFile(string path)
		{
			// Opens no file: the bundle is only a folder path relative to streamingAssetsPath,
			// read later through Resources, and it is given even where Unity would return null.
			return new AssetBundle { name = Path.GetFileName(path), folder = Path.GetRelativePath(Application.streamingAssetsPath, path).Replace('\\', '/') };
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		public string[] GetAllAssetNames()
		{
			return Resources.AssetPaths(folder, "any").Select(p => p.Substring(folder.Length + 1)).ToArray();
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return Resources.Load<T>(folder + "/" + Path.ChangeExtension(name, null));
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(LoadAsset<T>(name));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
