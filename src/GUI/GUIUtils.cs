/*
 * Clears every onClick listener from a button and ignores a null button.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using UnityEngine;
	using UnityEngine.UI;

	public static class GUIUtils
	{
		// Statics

		public static void RemoveAllListeners(Button button)
		{
			if (button == null)
			{
				return;
			}

			button.onClick.RemoveAllListeners();
		}
	}
}
