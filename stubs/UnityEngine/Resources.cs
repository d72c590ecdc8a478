// Stand-in for Unity's UnityEngine.Resources (the engine is absent here): Load<T>(path) reads
// Resources/<path>.json beside the program (see JsonAssetReader for the field rules); RegisterPrefab is the
// host-facing registry of prefabs that asset references name.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

		// Host-facing: a prefab is a template GameObject in no scene (never updated or found); JSON asset references
		// by this name to a GameObject, or to a component type, resolve to it (or its component of that type).
		// Its root is marked active again (without any message, as it is in no scene), as a Unity prefab asset is saved
		// active, so that Instantiate gives active copies (a copy takes the original's activeSelf, as in Unity).
		public static void RegisterPrefab(string name, GameObject prefab)
		{
			Transform transform = prefab.transform;
			if (!ReferenceEquals(transform.m_Parent, null))
			{
				transform.m_Parent.m_Children.Remove(transform);
				transform.m_Parent = null;
			}
			SceneManager.RemoveRoot(prefab);
			prefab.m_ActiveSelf = true;
			s_Prefabs[name] = prefab;
		}

		// Loads (once; later calls return the same asset) the JSON asset at Resources/<path>.json; null if there is none.
		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		internal static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (s_Loaded.TryGetValue(key, out asset))
			{
				return asset;
			}
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
			{
				return ResolvePrefab(path, type);
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar) + ".json");
			if (!File.Exists(file))
			{
				return null;
			}
			asset = JsonAssetReader.Read(File.ReadAllText(file), type, Path.GetFileNameWithoutExtension(file));
			s_Loaded[key] = asset;
			return asset;
		}

		// A registered prefab by name, or its first component of the requested type; null if none.
		internal static Object ResolvePrefab(string name, Type type)
		{
			GameObject prefab;
			if (name == null || !s_Prefabs.TryGetValue(name, out prefab))
			{
				// Unity's Resources.Load returns null for a missing asset without logging; this
				// warning exists only here.
				Debug.LogWarning("Resources: no prefab registered under the name '" + name + "'.");
				return null;
			}
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				return prefab;
			}
			return prefab.GetComponent(type);
		}

		// A blank asset (Sprite, AudioClip, Font, Material...) of that name; the same name gives the same object.
		internal static Object Placeholder(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			Object placeholder;
			if (!s_Placeholders.TryGetValue(key, out placeholder))
			{
				placeholder = (Object)Activator.CreateInstance(type, true);
				placeholder.name = name;
				s_Placeholders[key] = placeholder;
			}
			return placeholder;
		}
	}
}
