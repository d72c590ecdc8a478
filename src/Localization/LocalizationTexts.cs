/*
 * A serialized asset that holds one language's texts as ID and text pairs.
 */
using System;
using UnityEngine;

namespace Game.Localization
{
	public class LocalizationTexts : ScriptableObject
	{
		public TextEntry[] Texts;

		[Serializable]
		public class TextEntry
		{
			public int ID;
			public string Text;
		}
	}
}
