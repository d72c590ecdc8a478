/*
 * Display data for a hint item: an icon, a label id and a label string.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public interface IHintItem
	{
		Sprite Icon { get; }

		int LabelID { get; }
		string Label { get; }
	}
}
