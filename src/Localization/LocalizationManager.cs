/*
 * Loads one language's texts from a Resources asset into a static table keyed by ID and looks
 * texts up in it. The first GetText call loads the system language if nothing is loaded yet. An
 * unknown ID returns "#" followed by the ID and is logged once per language load.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Game.Settings;

namespace Game.Localization
{
	public static class LocalizationManager
	{
		private const string DEFAULT_LANGUAGE = "English";
		private const string TEXTS_PATH = "Localization/Texts_{0}";

		private static string m_Language;
		private static Dictionary<int, string> m_Texts;
		private static HashSet<int> m_MissingTexts = new HashSet<int>();

		public static LocalizationSettings Settings
		{
			get { return SettingsManager.Instance.GameSettings.GetLocalization(m_Language); }
		}

		public static void LoadSystemLanguage()
		{
			var culture = CultureInfo.CurrentUICulture;
			// A specific culture such as en-US moves to its neutral parent, whose English name,
			// "English", names the asset.
			if (!culture.IsNeutralCulture && culture.Parent != null)
			{
				culture = culture.Parent;
			}

			// If neither the system language nor the default loads, an empty table is kept so
			// later lookups return placeholders without trying to load again.
			if (LoadLanguage(culture.EnglishName) || LoadLanguage(DEFAULT_LANGUAGE))
			{
				return;
			}

			Debug.LogErrorFormat("Missing texts {0}", string.Format(TEXTS_PATH, DEFAULT_LANGUAGE));
			m_Language = DEFAULT_LANGUAGE;
			m_Texts = new Dictionary<int, string>();
		}

		public static string GetText(int id)
		{
			// ID 0 returns an empty string without loading anything.
			if (id == 0)
			{
				return string.Empty;
			}

			if (m_Texts == null)
			{
				LoadSystemLanguage();
			}

			string text;
			if (m_Texts.TryGetValue(id, out text))
			{
				return text;
			}

			if (m_MissingTexts.Add(id))
			{
				Debug.LogFormat("Missing text {0} for language {1}", id, m_Language);
			}

			return "#" + id;
		}

		private static bool LoadLanguage(string language)
		{
			var asset = Resources.Load<LocalizationTexts>(string.Format(TEXTS_PATH, language));
			if (asset == null)
			{
				return false;
			}

			var texts = new Dictionary<int, string>();
			foreach (var entry in asset.Texts)
			{
				// When an ID repeats, the later entry wins, and a null text becomes empty.
				texts[entry.ID] = entry.Text ?? string.Empty;
			}

			m_Language = language;
			m_Texts = texts;
			// Clearing the set lets a newly loaded language log its missing texts again.
			m_MissingTexts.Clear();
			return true;
		}
	}
}
