// Stand-in for Unity's UnityEngine.Animator (the engine is absent here): keeps its parameters by name hash; no animation states are evaluated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// bools are kept as 0/1, ints as their value
		private readonly Dictionary<int, float> m_Parameters = new Dictionary<int, float>();

		// Unity's hash: the CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (var c in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
			{
				crc ^= c;
				for (var bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}

			return unchecked((int) ~crc);
		}

		public void SetBool(string name, bool value)
		{
			SetBool(StringToHash(name), value);
		}

		public void SetBool(int id, bool value)
		{
			m_Parameters[id] = value ? 1.0f : 0.0f;
		}

		public bool GetBool(string name)
		{
			return GetParameter(StringToHash(name)) != 0.0f;
		}

		public void SetFloat(string name, float value)
		{
			SetFloat(StringToHash(name), value);
		}

		public void SetFloat(int id, float value)
		{
			m_Parameters[id] = value;
		}

		public float GetFloat(string name)
		{
			return GetParameter(StringToHash(name));
		}

		public void SetInteger(string name, int value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public int GetInteger(string name)
		{
			return (int) GetParameter(StringToHash(name));
		}

		// Jumps to an animation state; with no states evaluated there is nothing to change.
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
		}

		private float GetParameter(int id)
		{
			float value;
			return m_Parameters.TryGetValue(id, out value) ? value : 0.0f;
		}
	}
}
