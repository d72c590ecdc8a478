/*
 * Helpers for IList<T> that mirror the array helpers. They add null filtering and duplicate
 * filtering on insert, random picking, and an in-place shuffle. Picks use UnityEngine.Random, so
 * they share Unity's global random state. A null list reads as count 0 through SafeCount.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public static class CollectionExtensions
{
	/// <summary>
	/// A null item is skipped and reported with false. For value types, the null test never
	/// matches, so every value is added.
	/// </summary>
	public static bool AddNotNull<T>(this IList<T> list, T item)
	{
		if (item == null)
		{
			return false;
		}

		list.Add(item);
		return true;
	}

	public static int SafeCount<T>(this IList<T> list)
	{
		return list == null ? 0 : list.Count;
	}

	public static T GetRandomItem<T>(this IList<T> list)
	{
		if (list.SafeCount() == 0)
		{
			return default;
		}

		var index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}

	/// <summary>
	/// Uses the list's own Contains, which is a linear scan for List&lt;T&gt;, so cost grows with
	/// list size.
	/// </summary>
	public static bool AddUnique<T>(this IList<T> list, T item)
	{
		if (list.Contains(item))
		{
			return false;
		}

		list.Add(item);
		return true;
	}

	public static T GetFirstOrDefault<T>(this IList<T> list)
	{
		return list.SafeCount() == 0 ? default : list[0];
	}

	public static T GetLast<T>(this IList<T> list)
	{
		var count = list.SafeCount();
		return count == 0 ? default : list[count - 1];
	}

	public static T GetRandomElement<T>(this IList<T> list)
	{
		var count = list.SafeCount();

		if (count == 0)
		{
			return default;
		}

		if (count == 1)
		{
			return GetFirstOrDefault(list);
		}

		var randomIndex = UnityEngine.Random.Range(0, count);
		return list[randomIndex];
	}

	/// <summary>
	/// Matches GetRandomElement's index choice: -1 when empty, 0 without a random call when there
	/// is one item, else a uniform index in [0, count).
	/// </summary>
	public static int GetRandomElementIndex<T>(this IList<T> list)
	{
		var count = list.SafeCount();

		if (count == 0)
		{
			return -1;
		}

		if (count == 1)
		{
			return 0;
		}

		return UnityEngine.Random.Range(0, count);
	}

	public static int GetLastIndex<T>(this IList<T> list)
	{
		return list.SafeCount() == 0 ? -1 : list.Count - 1;
	}

	public static bool IsEmpty<T>(this IList<T> list)
	{
		return list.Count == 0;
	}

	/// <summary>
	/// This is the Fisher–Yates shuffle. Each pass picks from the unshuffled front [0,
	/// remainingCount] and swaps that item into the last unshuffled slot. For 3 items, pass one
	/// fills slot 2 from indices 0–2 and pass two fills slot 1 from 0–1. Slot 0 is then fixed.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		int remainingCount = list.SafeCount();

		while (remainingCount > 1)
		{
			remainingCount--;
			int pickedIndex = UnityEngine.Random.Range(0, remainingCount + 1);

			T pickedValue = list[pickedIndex];
			list[pickedIndex] = list[remainingCount];
			list[remainingCount] = pickedValue;
		}
	}

	/// <summary>
	/// A null source adds nothing. Each item goes through AddNotNull, so null entries in the source
	/// are dropped.
	/// </summary>
	public static void AddRangeNotNull<T>(this IList<T> list, IEnumerable<T> toAdd)
	{
		if (toAdd == null)
		{
			return;
		}

		foreach (var item in toAdd)
		{
			AddNotNull(list, item);
		}
	}

	/// <summary>
	/// With remove set, this works as a pop from the front. The value is read before RemoveAt, so
	/// the removed item is what gets returned.
	/// </summary>
	public static T GetFirstOrDefault<T>(this IList<T> list, bool remove = false)
	{
		if (list.SafeCount() == 0)
		{
			return default;
		}

		var value = list[0];

		if(remove)
		{
			list.RemoveAt(0);
		}

		return value;
	}
}
