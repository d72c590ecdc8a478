/*
 * A lazily created singleton that indexes all settings entries by category. On construction it
 * finds every category named by a SettingsCategory attribute in the loaded assemblies. For each
 * category it loads "Settings/Settings_{category}s" and files each entry under that entry's own
 * Category. It also loads GameSettings. GetSettings splits a full ID such as "Ability.Dash" to
 * find the list, then scans it for a matching ID and type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Attributes;

namespace Game.Settings
{
	public class SettingsManager
	{
		static SettingsManager m_Instance;

		List<string> m_Categories = new List<string>();

		Dictionary<string, List<Settings>> m_SettingsTable = new Dictionary<string, List<Settings>>();

		public GameSettings GameSettings { get; private set; }

		/// <summary>
		/// The categories must be collected before Load, which walks them.
		/// </summary>
		public SettingsManager()
		{
			m_Categories.AddRange(GetAllCategories());
			m_SettingsTable.Clear();

			Load();

			this.GameSettings = Resources.Load<GameSettings>("Settings/GameSettings");
		}
		
		public static SettingsManager Instance
		{
			get
			{
				if (m_Instance == null)
					Initialize();
				return m_Instance;
			}
		}

		public static void Initialize()
		{
			if (m_Instance != null)
				return;

			m_Instance = new SettingsManager();
		}

		public IList<Settings> GetCategory(string category)
		{
			List<Settings> result;
			// An unknown category yields a new empty list that is not stored, so adding to it
			// registers nothing.
			return m_SettingsTable.TryGetValue(category, out result) ? result : new List<Settings>();
		}

		/// <summary>
		/// Appends to the caller's list without clearing it, and skips entries that are not of type
		/// T.
		/// </summary>
		public static void GetCategory<T>(string category, List<T> result) where T: Settings
		{
			if (!Instance.m_SettingsTable.ContainsKey(category))
				return;

			var settingsList = Instance.m_SettingsTable[category];
			foreach (var settings in settingsList)
			{
				var settingsObj = settings as T;
				if (settingsObj == null)
					continue;
				result.Add(settingsObj);
			}
		}

		public static T GetSettings<T>(string settingsID) where T : Settings
		{
			if (StringExtensions.IsNullOrEmpty(settingsID))
				return null;

			string category = GetCategoryFromID(settingsID);
			if (!Instance.m_SettingsTable.ContainsKey(category))
				return null;
			// Returns null both when no ID matches and when the match is not of type T.
			return Instance.m_SettingsTable[category].Find(obj => obj.ID == settingsID) as T;
		}

		public static List<string> GetAllCategories()
		{
			var categories = new List<string>();
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (System.Reflection.Assembly assembly in assemblies)
			{
				Type[] types = assembly.GetTypes();
				
				foreach(Type type in types)
				{
					// The false flag ignores inherited attributes, so only classes that declare
					// the attribute themselves add a category. Duplicates are dropped below.
					var settingsCategory = Attribute.GetCustomAttribute(type, typeof(SettingsCategoryAttribute), false) as SettingsCategoryAttribute;
					if (settingsCategory == null)
						continue;
						
					if (categories.Contains(settingsCategory.Category))
						continue;
					
					categories.Add(settingsCategory.Category);
				}
			}
			
			return categories;
		}
		
		void Load()
		{
			foreach (var category in m_Categories)
				LoadCategory_Internal(category);
		}
		
		void LoadCategory_Internal(string category)
		{
			// Pluralizes by appending "s": "Item" loads "Settings/Settings_Items".
			string resourceLoadPath = string.Format("Settings/Settings_{0}s", category);
			var settings = Resources.Load<SettingsAsset>(resourceLoadPath);

			if (settings == null)
			{
				UnityEngine.Debug.LogErrorFormat("Missing Settings {0}", resourceLoadPath);
				return;
			}
			
			foreach(var set in settings.Settings)
			{
				if (set == null)
					continue;
				// Entries are keyed by their own Category, so an asset may place entries under
				// other categories.
				if (!m_SettingsTable.ContainsKey(set.Category))
					m_SettingsTable.Add(set.Category, new List<Settings>());
				
				m_SettingsTable[set.Category].Add(set);
			}
		}

		static string GetCategoryFromID(string settingsID)
		{
			if (string.IsNullOrEmpty(settingsID))
				return string.Empty;
			
			return settingsID.Substring(0, settingsID.IndexOf('.'));
		}
	}
}
