// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is absent here): the base of game scripts; starts and stops coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// The first step runs at once; like Unity, a coroutine cannot start on an inactive GameObject.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new System.NullReferenceException("routine is null");
			}
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		/// <summary>
		/// Unlike Unity, there is no StopCoroutine taking an IEnumerator or a method name.
		/// </summary>
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				Coroutines.Stop(routine);
			}
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}
	}
}
