// Stand-in for Unity's UnityEngine.Input (the engine is absent here): answers from what the host fed.
// Axes hold their value until changed; a pressed button or released key is seen during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		private static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
		private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		private static readonly HashSet<string> s_ButtonsDownThisFrame = new HashSet<string>();
		private static readonly HashSet<KeyCode> s_KeysUpThisFrame = new HashSet<KeyCode>();

		#region Host-facing

		public static void SetAxis(string name, float value)
		{
			s_Axes[name] = value;
		}

		public static void PressButton(string name)
		{
			s_ButtonsDown.Add(name);
		}

		public static void PressKey(KeyCode key)
		{
			s_KeysUp.Add(key);
		}

		#endregion

		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return s_ButtonsDownThisFrame.Contains(buttonName);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_KeysUpThisFrame.Contains(key);
		}

		// Called by RunFrame at the start of a frame: what was fed since the last frame becomes this frame's input.
		internal static void BeginFrame()
		{
			s_ButtonsDownThisFrame.Clear();
			s_ButtonsDownThisFrame.UnionWith(s_ButtonsDown);
			s_ButtonsDown.Clear();
			s_KeysUpThisFrame.Clear();
			s_KeysUpThisFrame.UnionWith(s_KeysUp);
			s_KeysUp.Clear();
		}

		// Called by RunFrame at the end of a frame: pressed states last exactly one frame.
		internal static void EndFrame()
		{
			s_ButtonsDownThisFrame.Clear();
			s_KeysUpThisFrame.Clear();
		}
	}
}
