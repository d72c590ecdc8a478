/*
 * Array helpers that treat a null array like an empty one. Length, first, last, random pick, last
 * index and membership checks all go through SafeLength. Empty or null input gives default(T) or
 * -1 instead of an exception.
 */
using System;

using UnityEngine;

public static class ArrayExtensions
{
	public static int SafeLength<T>(this T[] array)
	{
		return array == null ? 0 : array.Length;
	}

	public static T GetFirstOrDefault<T>(this T[] array)
	{
		return array.SafeLength() == 0 ? default : array[0];
	}

	public static T GetLast<T>(this T[] array)
	{
		var length = array.SafeLength();

		return length == 0 ? default : array[length - 1];
	}

	/// <summary>
	/// With a single element, the random call is skipped. Otherwise Unity's integer Random.Range
	/// has an exclusive upper bound, so with count 4 the index is 0 to 3.
	/// </summary>
	public static T GetRandomElement<T>(this T[] array)
	{
		var count = SafeLength(array);

		if (count == 0)
		{
			return default;
		}

		if (count == 1)
		{
			return GetFirstOrDefault(array);
		}

		var randomIndex = UnityEngine.Random.Range(0, count);
		return array[randomIndex];
	}

	/// <summary>
	/// Returns -1 for a null or empty array, so a loop such as `for (i = 0; i &lt;= last; i++)`
	/// runs zero times.
	/// </summary>
	public static int GetLastIndex<T>(this T[] array)
	{
		return array.SafeLength() == 0 ? -1 : array.Length - 1;
	}

	public static bool IsEmpty<T>(this T[] array)
	{
		return array.Length == 0;
	}

	/// <summary>
	/// The static Equals compares null items without throwing. The loop bound is SafeLength, so a
	/// null array gives false.
	/// </summary>
	public static bool Contains<T>(this T[] array, T item)
	{
		for (int i = 0; i < array.SafeLength(); i++)
		{
			var value = array[i];
			if (Equals(value, item))
			{
				return true;
			}
		}

		return false;
	}
}
