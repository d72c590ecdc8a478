// Part of the Unity engine stand-in (the engine is absent here): Unity's player loop. Finds the message methods
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, trigger messages) by reflection on
// every Component subclass and calls them in Unity's order; runs Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		private const BindingFlags k_MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// per type and message name: the most derived method of that name (private too, anywhere up the class hierarchy)
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_MessageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		private static readonly List<Object> s_PendingDestroy = new List<Object>();

		// No message is sent while a scene builder runs (the activation pass after the builder sends them), nor before the
		// first frame: the host creates its prefabs and scenes then, and Awake/OnEnable come with the first frame
		// (as Unity sends them when a scene loads, after every serialized field is set).
		internal static bool s_Deferred = true;

		#region Message lookup and calls

		// withArgument: a method taking one parameter (OnTriggerEnter(Collider)), else a parameterless one;
		// a message without argument only matches a parameterless method (Start(x) is not Unity's Start).
		private static MethodInfo FindMessage(Type type, string methodName, bool withArgument)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_MessageCache.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				s_MessageCache[type] = methods;
			}
			string key = withArgument ? methodName + "/1" : methodName;
			MethodInfo method;
			if (methods.TryGetValue(key, out method))
			{
				return method;
			}
			method = FindDeclared(type, methodName, withArgument ? 1 : 0);
			if (method == null && withArgument)
			{
				method = FindDeclared(type, methodName, 0);
			}
			methods[key] = method;
			return method;
		}

		private static MethodInfo FindDeclared(Type type, string methodName, int parameterCount)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(k_MethodFlags))
				{
					if (candidate.Name == methodName && !candidate.IsGenericMethodDefinition && candidate.GetParameters().Length == parameterCount)
					{
						return candidate;
					}
				}
			}
			return null;
		}

		// Calls a message with no argument; exceptions are logged like Unity and the loop goes on.
		// A message declared as IEnumerator (e.g. IEnumerator Start()) is started as a coroutine.
		internal static void Invoke(Component component, string methodName)
		{
			SendMessage(component, methodName, null);
		}

		internal static void SendMessage(Component component, string methodName, object arg)
		{
			MethodInfo method = FindMessage(component.GetType(), methodName, arg != null);
			if (method == null)
			{
				return;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				// A parameter of the wrong type is skipped here without a log; Unity reports a
				// script error and ignores the message.
				if (!parameters[0].ParameterType.IsInstanceOfType(arg))
				{
					return;
				}
				args = new object[] { arg };
			}
			object result;
			try
			{
				result = method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, component);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (routine != null && behaviour != null)
			{
				behaviour.StartCoroutine(routine);
			}
		}

		#endregion

		#region Activation

		internal static bool IsInLoadedScene(GameObject go)
		{
			SceneData scene = SceneManager.SceneOf(go);
			return scene != null && scene.isLoaded;
		}

		// Brings one component's messages in line with its state: Awake when its object is first active,
		// OnEnable/OnDisable when (enabled && activeInHierarchy) changes. Objects in no loaded scene (prefabs) get nothing.
		internal static void Refresh(Component component)
		{
			if (s_Deferred || !Object.IsAlive(component) || ReferenceEquals(component.m_GameObject, null))
			{
				return;
			}
			GameObject go = component.m_GameObject;
			bool active = go.activeInHierarchy && IsInLoadedScene(go);
			if (active && !component.m_Awoken)
			{
				component.m_Awoken = true;
				Invoke(component, "Awake");
				if (!Object.IsAlive(component))
				{
					return;
				}
				active = go.activeInHierarchy && IsInLoadedScene(go);
			}
			bool enable = active && component.IsEnabledForMessages;
			if (enable && !component.m_EnableCalled)
			{
				component.m_EnableCalled = true;
				Invoke(component, "OnEnable");
			}
			else if (!enable && component.m_EnableCalled)
			{
				component.m_EnableCalled = false;
				Invoke(component, "OnDisable");
			}
			if (!go.activeInHierarchy)
			{
				// Unity stops the coroutines of a behaviour whose GameObject is deactivated (not when only disabled)
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					Coroutines.StopAll(behaviour);
				}
			}
		}

		// Refreshes every component of the object and its children (after SetActive, SetParent, Instantiate, scene build).
		internal static void RefreshHierarchy(GameObject go)
		{
			if (s_Deferred || !Object.IsAlive(go))
			{
				return;
			}
			foreach (Component component in go.m_Components.ToArray())
			{
				Refresh(component);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				RefreshHierarchy(child.m_GameObject);
			}
		}

		#endregion

		#region Frame phases

		// All live components of the loaded scenes, in hierarchy order (a snapshot: changes during a phase apply next phase).
		private static List<Component> SnapshotComponents()
		{
			List<Component> result = new List<Component>();
			foreach (GameObject go in SceneManager.AllLoadedGameObjects())
			{
				foreach (Component component in go.m_Components)
				{
					result.Add(component);
				}
			}
			return result;
		}

		private static bool IsRunning(Component component)
		{
			return Object.IsAlive(component) && component.m_EnableCalled && component.IsEnabledForMessages && component.m_GameObject.activeInHierarchy;
		}

		internal static void ActivationPass()
		{
			foreach (GameObject root in SceneManager.AllLoadedRoots())
			{
				RefreshHierarchy(root);
			}
		}

		internal static void StartPass()
		{
			foreach (Component component in SnapshotComponents())
			{
				if (!component.m_Started && IsRunning(component))
				{
					component.m_Started = true;
					Invoke(component, "Start");
				}
			}
		}

		internal static void UpdatePass(string methodName)
		{
			foreach (Component component in SnapshotComponents())
			{
				if (component.m_Started && IsRunning(component))
				{
					Invoke(component, methodName);
				}
			}
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object obj)
		{
			if (!Object.IsAlive(obj) || s_PendingDestroy.Contains(obj))
			{
				return;
			}
			s_PendingDestroy.Add(obj);
		}

		internal static void ProcessPendingDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in pending)
				{
					DestroyNow(obj);
				}
			}
		}

		// OnDisable (if enabled) and OnDestroy (if awoken) for the object, then it is detached and compares == null.
		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				List<GameObject> all = new List<GameObject>();
				CollectHierarchy(go, all);
				foreach (GameObject each in all)
				{
					foreach (Component component in each.m_Components.ToArray())
					{
						SendDisableAndDestroy(component);
					}
				}
				if (ReferenceEquals(go.m_Transform.m_Parent, null))
				{
					SceneManager.RemoveRoot(go);
				}
				else
				{
					go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				}
				foreach (GameObject each in all)
				{
					foreach (Component component in each.m_Components)
					{
						component.m_Destroyed = true;
					}
					each.m_Destroyed = true;
				}
				return;
			}
			Component single = obj as Component;
			if (!ReferenceEquals(single, null))
			{
				if (single is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				SendDisableAndDestroy(single);
				single.m_GameObject.m_Components.Remove(single);
				single.m_Destroyed = true;
				return;
			}
			obj.m_Destroyed = true;
		}

		private static void SendDisableAndDestroy(Component component)
		{
			if (component.m_EnableCalled)
			{
				component.m_EnableCalled = false;
				Invoke(component, "OnDisable");
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Coroutines.StopAll(behaviour);
			}
			if (component.m_Awoken)
			{
				Invoke(component, "OnDestroy");
			}
		}

		private static void CollectHierarchy(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				CollectHierarchy(child.m_GameObject, result);
			}
		}

		#endregion
	}
}
