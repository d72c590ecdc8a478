// Stand-in for Unity's UnityEngine.Object (the engine is absent here): names, Unity's fake-null after Destroy,
// Instantiate (deep copy), Destroy at the end of the frame, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceID;

		private string m_Name = string.Empty;
		private readonly int m_InstanceID = --s_NextInstanceID;

		// true once Destroy has been carried out: the object then compares equal to null (Unity's fake null)
		internal bool m_Destroyed;

		public string name
		{
			get
			{
				GameObject go = OwnerGameObject();
				return ReferenceEquals(go, null) ? m_Name : go.m_Name;
			}
			set
			{
				GameObject go = OwnerGameObject();
				if (ReferenceEquals(go, null))
				{
					m_Name = value;
				}
				else
				{
					go.m_Name = value;
				}
			}
		}

		// a GameObject's name is its own; a component's name is its GameObject's name
		private GameObject OwnerGameObject()
		{
			GameObject go = this as GameObject;
			if (!ReferenceEquals(go, null))
			{
				return go;
			}
			Component component = this as Component;
			return ReferenceEquals(component, null) ? null : component.m_GameObject;
		}

		internal static bool IsAlive(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !IsAlive(x);
			bool yNull = !IsAlive(y);
			if (xNull && yNull)
			{
				return true;
			}
			if (xNull || yNull)
			{
				return false;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object otherObject = other as Object;
			if (otherObject == null && other != null)
			{
				return false;
			}
			return this == otherObject;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		#region Instantiate / Destroy

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, null, false, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, true, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent, true, worldPositionStays);
		}

		// Unity destroys the object at the end of the current frame.
		public static void Destroy(Object obj)
		{
			Lifecycle.QueueDestroy(obj);
		}

		// Moves the object's root GameObject to the DontDestroyOnLoad scene, which a single scene load leaves alone.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null))
			{
				Component component = target as Component;
				go = component != null ? component.gameObject : null;
			}
			if (go == null)
			{
				return;
			}
			Transform root = go.transform.root;
			if (!ReferenceEquals(root, go.transform))
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go);
		}

		#endregion

		#region Find

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in FindLive<T>())
			{
				return found;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return new List<T>(FindLive<T>()).ToArray();
		}

		// Live objects in loaded scenes whose GameObject is activeInHierarchy (Unity's rule).
		private static IEnumerable<T> FindLive<T>() where T : Object
		{
			foreach (GameObject go in SceneManagement.SceneManager.AllLoadedGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T)
				{
					yield return (T)(Object)go;
				}
				foreach (Component component in go.m_Components.ToArray())
				{
					T typed = component as T;
					if (IsAlive(typed))
					{
						yield return typed;
					}
				}
			}
		}

		#endregion
	}
}
