// Stand-in for Unity's UnityEngine.GameObject (the engine is absent here): holds components and a Transform,
// active flags (SetActive sends Awake/OnEnable/OnDisable), tag, layer, component lookups, and GameObject.Find.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal string m_Name;
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;

		// the scene that holds this object when it is a root (children belong to their root's scene);
		// null for prefabs (templates in no scene) and for children
		internal SceneData m_Scene;

		private string m_Tag = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		// register = false: the object is created in no scene (used for Instantiate's copies before they are placed)
		internal GameObject(string name, bool register)
		{
			m_Name = name ?? string.Empty;
			m_Transform = new Transform();
			AttachComponent(m_Transform);
			if (register)
			{
				SceneManager.AddRoot(this, SceneManager.SceneForNewObject());
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Obsolete Unity member: reads as activeInHierarchy, writes as SetActive.
		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Lifecycle.RefreshHierarchy(this);
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		#region Components

		internal void AttachComponent(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// The component is created with its constructor; Awake/OnEnable follow at the next activation pass
		// (after the scene builder returns, or at the start of the next frame, or at SetActive).
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return m_Transform;
			}
			if (componentType == typeof(RectTransform) || componentType.IsSubclassOf(typeof(RectTransform)))
			{
				if (m_Transform is RectTransform)
				{
					return m_Transform;
				}
				RectTransform rect = (RectTransform)Activator.CreateInstance(componentType, true);
				m_Transform.ReplaceWith(rect);
				return rect;
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			// as Unity's serializer does: no serialized array, list or [Serializable] class field is left null
			JsonAssetReader.FillDefaults(component, 0);
			AttachComponent(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T && IsAlive(component))
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_Components)
			{
				if (type.IsInstanceOfType(component) && IsAlive(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			CollectOwn(result);
			return result.ToArray();
		}

		private void CollectOwn<T>(List<T> result)
		{
			foreach (Component component in m_Components)
			{
				if (component is T && IsAlive(component))
				{
					result.Add((T)(object)component);
				}
			}
		}

		// Rule used for includeInactive == false (see DESIGN: the reading under which the first commit works):
		// a component is included when its GameObject and each ancestor BELOW the searched root are activeSelf;
		// the searched root's own active state and the states above it are not considered. Several views look up
		// children by name right after deactivating themselves (notes/jobs.md §5), and HUDRadarItem searches a
		// clone that is still inactive; both work under this reading.
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			CollectInChildren(m_Transform, includeInactive, true, result);
			return result.Count > 0 ? result[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			CollectInChildren(m_Transform, includeInactive, true, result);
			return result.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			CollectInChildren(m_Transform, includeInactive, true, result);
		}

		private static void CollectInChildren<T>(Transform node, bool includeInactive, bool isSearchRoot, List<T> result)
		{
			if (!isSearchRoot && !includeInactive && !node.m_GameObject.m_ActiveSelf)
			{
				return;
			}
			node.m_GameObject.CollectOwn(result);
			foreach (Transform child in node.m_Children.ToArray())
			{
				CollectInChildren(child, includeInactive, false, result);
			}
		}

		// Searches this object and its ancestors; like Unity, only objects active in the hierarchy are considered.
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy)
				{
					continue;
				}
				T found = t.m_GameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		// Calls the message on every component of this object (used by physics for trigger messages).
		internal void SendToComponents(string methodName, object arg)
		{
			foreach (Component component in m_Components.ToArray())
			{
				if (IsAlive(component))
				{
					Lifecycle.SendMessage(component, methodName, arg);
				}
			}
		}

		#endregion

		// Finds an active object by name in the loaded scenes ("A/B" is a path from a root).
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in SceneManager.AllLoadedRoots())
				{
					if (go.m_Name != rootName || !go.m_ActiveSelf)
					{
						continue;
					}
					Transform found = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
					if (found != null && found.m_GameObject.activeInHierarchy)
					{
						return found.m_GameObject;
					}
				}
				return null;
			}
			foreach (GameObject go in SceneManager.AllLoadedGameObjects())
			{
				if (go.m_Name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
