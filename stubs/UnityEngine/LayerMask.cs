// Stand-in for Unity's UnityEngine.LayerMask (the engine is absent here): layer names of this project's layer table
// (Unity's built-in layers plus the user layers the code names) and masks built from them.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's LayerMask, this struct holds no value and has no int conversions.
	/// </summary>
	public struct LayerMask
	{
		private static readonly string[] s_LayerNames =
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Player", "Enemy", "Interactive", "Interaction", "Pickup"
		};

		// the layer index of a name (-1 for an unknown name, as in Unity); the host sets GameObject.layer with it
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(s_LayerNames, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
