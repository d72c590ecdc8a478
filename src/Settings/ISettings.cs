/*
 * Common data for a settings asset: id, category, localized name and description ids, and two
 * sprites.
 */
using UnityEngine;

namespace Game.Settings
{
	public interface ISettings
	{
		string ID { get; }
		string Category { get; }

		int NameID { get; }
		int DescriptionID { get; }

		Sprite Icon { get; }
		Sprite Image { get; }
    }
}
