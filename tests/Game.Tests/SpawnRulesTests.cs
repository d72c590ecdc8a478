/*
 * Builds three spawn points by hand, sets their private fields through reflection and loads them
 * in the order forced, common, reserved. The asserts then show that the choice follows each
 * point's allowed items rather than the list order, and that no point is used twice.
 */
using System.Collections.Generic;
using Game.Gameplay;
using Game.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Spawn-point choice: an item goes to a point reserved for it, else to a free common point, else nowhere;
	// a used point is not used again; forced points spawn their items; a spawn switches the point's objects.
	public class SpawnRulesTests
	{
		[Fact]
		public void ItemsGoToReservedThenCommonPoints()
		{
			var director = Play.Round();
			var shown = new GameObject("Shown");
			var hidden = new GameObject("Hidden");
			// Starts inactive, so the later activeSelf check proves that the reserved point's
			// spawn turned it on.
			shown.SetActive(false);
			var reserved = Point("Reserved", 50f, "Item.Teddy");
			Set(reserved, "m_ToActivate", new[] { shown });
			Set(reserved, "m_ToDeactivate", new[] { hidden });
			var common = Point("Common", 60f);
			var forced = Point("Forced", 70f, "InventoryItem.Key");
			Set(forced, "m_ForceSpawn", true);

			var spawner = new ItemSpawnManager<ItemSpawnPoint>(director, new GameObject("Items"));
			spawner.LoadSpawnPoints(new SpawnPoint[] { forced, common, reserved });

			// Teddy lands at x 50 even though the common point comes earlier in the loaded list.
			Assert.Equal(50f, spawner.SpawnItem(Item("Item.Teddy")).Position.x);
			Assert.True(shown.activeSelf);
			Assert.False(hidden.activeSelf);
			Assert.Equal(60f, spawner.SpawnItem(Item("Item.Vase")).Position.x);
			// Watch gets null because the common point is taken, the reserved point allows only
			// Teddy, and SpawnItem does not hand out the forced point.
			Assert.Null(spawner.SpawnItem(Item("Item.Watch")));
			// A second Teddy also gets null, since its reserved point is already used.
			Assert.Null(spawner.SpawnItem(Item("Item.Teddy")));

			var pickups = new List<Pickup>();
			spawner.SpawnForcedItems(pickups);
			Assert.Equal("InventoryItem.Key", Assert.Single(pickups).Settings.ID);
			Assert.Equal(70f, pickups[0].Position.x);
		}

		private static ItemSpawnPoint Point(string name, float x, params string[] allowed)
		{
			var point = new GameObject(name).AddComponent<ItemSpawnPoint>();
			point.Position = new Vector3(x, 0f, 0f);
			Set(point, "m_AllowedItems", allowed);
			return point;
		}

		private static void Set(object target, string field, object value)
		{
			// A misspelt field name makes GetField return null, so SetValue throws.
			typeof(ItemSpawnPoint).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
		}

		private static ItemSettings Item(string id)
		{
			return SettingsManager.GetSettings<ItemSettings>(id);
		}
	}
}
