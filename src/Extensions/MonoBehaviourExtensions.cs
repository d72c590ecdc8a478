/*
 * Component lookup and tag checks for Unity objects. A null component, including one that Unity's
 * overloaded == treats as destroyed, makes each method return null or false instead of throwing.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
	/// <summary>
	/// Returns the first T whose GameObject name matches exactly, in the order
	/// GetComponentsInChildren lists them. That order includes the component's own GameObject.
	/// Returns null if no name matches.
	/// </summary>
	public static T GetComponentInChildren<T>(this Component component, string name, bool includeInactive = false) where T : Component
	{
		if (component == null)
		{
			return null;
		}

		var components = component.GetComponentsInChildren<T>(includeInactive);

		for (int i = 0; i < components.Length; i++)
		{
			var item = components[i];

			if (item.name == name)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// CompareTag tests against a fixed tag string. The tag must exist in the project's tag list.
	/// </summary>
	public static bool IsPlayer(this Component component)
	{
		if (component == null)
		{
			return false;
		}

		return component.CompareTag("Player");
	}

	public static bool IsEnemy(this Component component)
	{
		if (component == null)
		{
			return false;
		}

		return component.CompareTag("Enemy");
	}

	public static bool IsHidingPlace(this Component component)
	{
		if (component == null)
		{
			return false;
		}

		return component.CompareTag("HidingPlace");
	}
}
