// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine is absent here): keys kept in memory; Open(path) is the
// host-facing choice of store file and Save() writes the keys there as JSON {"ints":{..},"floats":{..}}.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's PlayerPrefs, this holds no strings and has no HasKey, DeleteKey or GetInt
	/// with a default.
	/// </summary>
	public static class PlayerPrefs
	{
		// each key holds one value of type int or float (as in Unity, a Get of another type answers the default)
		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		private static string s_Path;

		// Host-facing: use this file as the store (loads it if it exists, else starts empty); null = fresh in-memory store.
		public static void Open(string path)
		{
			s_Values.Clear();
			s_Path = path;
			if (path == null || !File.Exists(path))
			{
				return;
			}
			JObject root = JObject.Parse(File.ReadAllText(path));
			ReadSection(root, "ints", token => (object)token.ToObject<int>());
			ReadSection(root, "floats", token => (object)token.ToObject<float>());
		}

		private static void ReadSection(JObject root, string section, System.Func<JToken, object> convert)
		{
			JObject values = root[section] as JObject;
			if (values == null)
			{
				return;
			}
			foreach (JProperty property in values.Properties())
			{
				s_Values[property.Name] = convert(property.Value);
			}
		}

		public static void Save()
		{
			// Until Open gives a file, nothing is written; Unity's Save always writes its store.
			if (s_Path == null)
			{
				return;
			}
			JObject ints = new JObject();
			JObject floats = new JObject();
			foreach (KeyValuePair<string, object> pair in s_Values)
			{
				if (pair.Value is int)
				{
					ints[pair.Key] = (int)pair.Value;
				}
				else
				{
					floats[pair.Key] = (float)pair.Value;
				}
			}
			JObject root = new JObject();
			root["ints"] = ints;
			root["floats"] = floats;
			string directory = Path.GetDirectoryName(Path.GetFullPath(s_Path));
			Directory.CreateDirectory(directory);
			File.WriteAllText(s_Path, root.ToString());
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			if (s_Values.TryGetValue(key, out value) && value is T)
			{
				return (T)value;
			}
			return defaultValue;
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
		}

		public static float GetFloat(string key)
		{
			return Get(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			s_Values[key] = value;
		}
	}
}
