/*
 * Emote data filed under "Emote", holding the sounds used for an emote.
 */
using UnityEngine;

using Game.Attributes;
using Game.Gameplay;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class EmoteSettings : Settings
	{
		public const string CATEGORY = "Emote";

		public Sounds Sounds;

		public override string Category { get { return CATEGORY; } }
	}
}
