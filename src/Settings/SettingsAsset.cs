/*
 * An asset that bundles a list of settings entries for one category file.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Settings
{
	public sealed class SettingsAsset : ScriptableObject
	{
		public Settings[] Settings;
	}
}
