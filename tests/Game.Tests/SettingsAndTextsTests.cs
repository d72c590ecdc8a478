using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Game.Attributes;
using Game.Localization;
using Game.Settings;
using Xunit;

namespace Game.Tests
{
	// The rules under every job: settings found by category and id, and the texts' fallbacks.
	public class SettingsAndTextsTests
	{
		// Categories come from [SettingsCategory]; each one's data loads (a category without data is empty), every
		// settings is found by "Category.ID", and every settings id the data names ([SettingsID] fields) is empty
		// ("none": no settings) or resolves to settings of the declared type.
		[Fact]
		public void SettingsAreFoundByCategoryAndId()
		{
			Play.Menu();
			var categories = SettingsManager.GetAllCategories();
			// Sorted ordinally so the expected order does not depend on culture.
			Assert.Equal(new[] { "Ability", "Agent", "Attribute", "Booster", "Emote", "IAP", "InventoryItem", "Item", "Person" }, categories.OrderBy(c => c, StringComparer.Ordinal));

			var all = categories.SelectMany(category => SettingsManager.Instance.GetCategory(category)).ToList();
			// A name that is not a category gives an empty result, not null or an exception.
			Assert.Empty(SettingsManager.Instance.GetCategory("Quest"));
			foreach (var category in categories)
			{
				Assert.Contains(all, settings => settings.Category == category);
			}
			foreach (var settings in all)
			{
				Assert.Equal(settings.Category + "." + settings.m_ID, settings.ID);
				// Lookup by full ID returns the same instance, not a copy.
				Assert.Same(settings, SettingsManager.GetSettings<Settings.Settings>(settings.ID));
			}
			// A lookup returns a derived type through its base. A type mismatch, an empty id or a
			// null id gives null.
			Assert.IsType<InventoryItemSettings>(SettingsManager.GetSettings<ItemSettings>("InventoryItem.Coin"));
			Assert.Null(SettingsManager.GetSettings<IAPItemSettings>("Item.Teddy"));
			Assert.Null(SettingsManager.GetSettings<ItemSettings>(""));
			Assert.Null(SettingsManager.GetSettings<ItemSettings>(null));

			foreach (var owner in all.Cast<object>().Append(SettingsManager.Instance.GameSettings))
			{
				// Depth 2: fields of nested data objects are checked down to two levels.
				CheckSettingsIds(owner, 2);
			}
		}

		// Texts: id 0 is no text, an unknown id shows a fallback, an unknown system language falls back to English.
		[Theory]
		[InlineData("en-US")]
		[InlineData("fr-FR")]
		[InlineData("")]
		public void TextsFallBack(string culture)
		{
			Play.Menu();
			var saved = CultureInfo.CurrentUICulture;
			try
			{
				// "" is the invariant culture. Every culture here must end up in English.
				CultureInfo.CurrentUICulture = new CultureInfo(culture);
				LocalizationManager.LoadSystemLanguage();
				Assert.Equal("English", LocalizationManager.Settings.LanguageID);
				Assert.Equal("Extra life", LocalizationManager.GetText(1100));
				Assert.Equal(string.Empty, LocalizationManager.GetText(0));
				Assert.False(string.IsNullOrEmpty(LocalizationManager.GetText(987654)));
			}
			finally
			{
				// Restored in finally and reloaded, so later tests see the machine's own language.
				CultureInfo.CurrentUICulture = saved;
				LocalizationManager.LoadSystemLanguage();
			}
		}

		// Every [SettingsID] string (or string array) field of the object, and of its nested data objects.
		private static void CheckSettingsIds(object owner, int depth)
		{
			foreach (var field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = field.GetValue(owner);
				var attribute = field.GetCustomAttribute<SettingsIDAttribute>();
				if (attribute != null)
				{
					// A single string field is wrapped into a one-element array. Null and empty
					// ids mean no settings and are skipped.
					var ids = value as string[] ?? new[] { value as string };
					foreach (var id in ids.Where(id => !string.IsNullOrEmpty(id)))
					{
						var found = SettingsManager.GetSettings<Settings.Settings>(id);
						Assert.True(found != null && attribute.SettingsType.IsInstanceOfType(found), owner.GetType().Name + "." + field.Name + " names " + id);
					}
				}
				else if (depth > 0 && value != null && field.FieldType.Namespace == "Game.Settings" && !(value is Settings.Settings) && !(value is IEnumerable))
				{
					CheckSettingsIds(value, depth - 1);
				}
			}
		}
	}
}
