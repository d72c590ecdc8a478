/*
 * Temporarily changes the single person's first generator amount range and the Vase's conflicting
 * item, then runs the wish-list generator ten times. It compares the sorted set of list sizes with
 * the expected string, and the finally block restores the range and clears the conflict.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Gameplay;
using Game.Settings;
using Xunit;

namespace Game.Tests
{
	// The wish-list rules: the person's generator amount range (both bounds included) and item conflicts.
	public class WishListRulesTests
	{
		[Theory]
		[InlineData("", 3, 4, "3")]
		[InlineData("", 1, 2, "1 2")]
		[InlineData("", 0, 1, "0 1")]
		[InlineData("Item.Teddy", 3, 4, "2")]
		public void GeneratesTheAmountWithoutConflicts(string vaseConflict, int min, int max, string counts)
		{
			Play.Menu();
			var persons = new List<PersonSettings>();
			SettingsManager.GetCategory<PersonSettings>("Person", persons);
			var person = persons.Single();
			var vase = SettingsManager.GetSettings<ItemSettings>("Item.Vase");
			var amount = person.Generator[0].Amount;
			int oldMin = amount.Min, oldMax = amount.Max;
			try
			{
				vase.ConflictingItem = vaseConflict;
				amount.Min = min;
				amount.Max = max;
				// SortedSet keeps the distinct counts in ascending order, so seeing 2 then 1 still
				// joins to "1 2".
				var seen = new SortedSet<int>();
				for (int i = 0; i < 10; i++)
				{
					var wishes = new List<Wish>();
					new WishlistGenerator().GenerateWishlist(wishes);
					seen.Add(wishes.Count);
					// No item appears twice in one list.
					Assert.Equal(wishes.Count, wishes.Select(wish => wish.Item.ID).Distinct().Count());
					Assert.False(vaseConflict.Length > 0 && wishes.Any(wish => wish.Item.ID == "Item.Vase") && wishes.Any(wish => wish.Item.ID == "Item.Teddy"), "conflicting wishes");
				}
				Assert.Equal(counts, string.Join(" ", seen));
			}
			finally
			{
				vase.ConflictingItem = string.Empty;
				amount.Min = oldMin;
				amount.Max = oldMax;
			}
		}
	}
}
