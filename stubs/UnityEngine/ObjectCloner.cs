// Part of the Unity engine stand-in (the engine is absent here): Object.Instantiate's deep copy.
// The GameObject hierarchy and every component's instance fields are copied by reflection: references to Objects
// inside the copied hierarchy point into the copy, references to outside Objects/assets are shared; [Serializable]
// plain class instances, arrays and Lists are deep-copied; values, strings and enums are copied. Other references
// (delegates, dictionaries and other .NET collections, plain non-[Serializable] objects) are not copied: the copy keeps
// what its constructor gave it, as Unity does for what it does not serialize (so clones never share such a collection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		private const BindingFlags k_FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private sealed class ReferenceComparer : IEqualityComparer<object>
		{
			internal static readonly ReferenceComparer Instance = new ReferenceComparer();

			public new bool Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
			}
		}

		// CopyValue's answer for a value that is not copied (the target keeps its own)
		private static readonly object s_Keep = new object();

		internal static Object Instantiate(Object original, Transform parent, bool hasParentArgument, bool worldPositionStays)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}

			GameObject sourceObject = original as GameObject;
			Component sourceComponent = original as Component;
			if (!ReferenceEquals(sourceComponent, null))
			{
				sourceObject = sourceComponent.m_GameObject;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
			if (ReferenceEquals(sourceObject, null))
			{
				// a plain asset (ScriptableObject, Material...): copy its fields
				Object copyAsset = (Object)CreateInstance(original.GetType());
				map[original] = copyAsset;
				CopyFields(original, copyAsset, original.GetType(), typeof(Object), map);
				copyAsset.name = original.name + "(Clone)";
				return copyAsset;
			}

			List<KeyValuePair<Component, Component>> components = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneHierarchy(sourceObject, map, components);
			copy.m_Name = sourceObject.m_Name + "(Clone)";

			foreach (KeyValuePair<Component, Component> pair in components)
			{
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Transform), map);
			}

			// place it: under the parent, or as a root of the scene being built / the active scene
			Transform copyTransform = copy.m_Transform;
			Transform sourceTransform = sourceObject.m_Transform;
			if (hasParentArgument && !ReferenceEquals(parent, null))
			{
				copyTransform.m_Parent = parent;
				parent.m_Children.Add(copyTransform);
				if (worldPositionStays)
				{
					copyTransform.position = sourceTransform.position;
					copyTransform.rotation = sourceTransform.rotation;
				}
			}
			else
			{
				SceneManager.AddRoot(copy, SceneManager.SceneForNewObject());
				copyTransform.m_LocalPosition = sourceTransform.position;
				copyTransform.m_LocalRotation = sourceTransform.rotation;
				copyTransform.m_LocalScale = sourceTransform.lossyScale;
			}

			// Unity sends Awake/OnEnable during Instantiate when the copy is active
			Lifecycle.RefreshHierarchy(copy);

			return ReferenceEquals(sourceComponent, null) ? (Object)copy : (Object)map[sourceComponent];
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> components)
		{
			GameObject copy = new GameObject(source.m_Name, false);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;

			Transform sourceTransform = source.m_Transform;
			if (sourceTransform is RectTransform)
			{
				copy.AddComponent(sourceTransform.GetType());
			}
			Transform copyTransform = copy.m_Transform;
			copyTransform.m_LocalPosition = sourceTransform.m_LocalPosition;
			copyTransform.m_LocalRotation = sourceTransform.m_LocalRotation;
			copyTransform.m_LocalScale = sourceTransform.m_LocalScale;
			map[sourceTransform] = copyTransform;
			components.Add(new KeyValuePair<Component, Component>(sourceTransform, copyTransform));

			foreach (Component component in source.m_Components)
			{
				if (component is Transform || !Object.IsAlive(component))
				{
					continue;
				}
				Component copyComponent = (Component)CreateInstance(component.GetType());
				copy.AttachComponent(copyComponent);
				map[component] = copyComponent;
				components.Add(new KeyValuePair<Component, Component>(component, copyComponent));
			}

			foreach (Transform child in sourceTransform.m_Children)
			{
				GameObject childCopy = CloneHierarchy(child.m_GameObject, map, components);
				childCopy.m_Transform.m_Parent = copyTransform;
				copyTransform.m_Children.Add(childCopy.m_Transform);
			}
			return copy;
		}

		private static object CreateInstance(Type type)
		{
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor != null)
			{
				return constructor.Invoke(null);
			}
			return FormatterServices.GetUninitializedObject(type);
		}

		// Copies the instance fields declared from `type` up to (not including) `stopType`.
		private static void CopyFields(object source, object target, Type type, Type stopType, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != stopType && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_FieldFlags))
				{
					if (field.IsNotSerialized)
					{
						continue;
					}
					object value = CopyValue(field.GetValue(source), map);
					if (!ReferenceEquals(value, s_Keep))
					{
						field.SetValue(target, value);
					}
				}
			}
		}

		private static bool IsSystemType(Type type)
		{
			return type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System"));
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			if (value is Delegate)
			{
				return s_Keep;
			}
			object existing;
			if (!type.IsValueType && map.TryGetValue(value, out existing))
			{
				return existing;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type elementType = type.GetElementType();
				Array arrayCopy = Array.CreateInstance(elementType, array.Length);
				map[value] = arrayCopy;
				if (!typeof(Delegate).IsAssignableFrom(elementType))
				{
					for (int i = 0; i < array.Length; i++)
					{
						arrayCopy.SetValue(CopyElement(array.GetValue(i), map), i);
					}
				}
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList listCopy = (IList)Activator.CreateInstance(type);
				map[value] = listCopy;
				if (!typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0]))
				{
					foreach (object item in list)
					{
						listCopy.Add(CopyElement(item, map));
					}
				}
				return listCopy;
			}
			if (type.IsValueType)
			{
				if (IsSystemType(type))
				{
					return value;
				}
				object boxedCopy = value;
				foreach (FieldInfo field in AllInstanceFields(type))
				{
					object fieldValue = CopyValue(field.GetValue(value), map);
					if (!ReferenceEquals(fieldValue, s_Keep))
					{
						field.SetValue(boxedCopy, fieldValue);
					}
				}
				return boxedCopy;
			}
			if (IsSystemType(type))
			{
				return s_Keep;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object objectCopy = CreateInstance(type);
				map[value] = objectCopy;
				CopyFields(value, objectCopy, type, null, map);
				return objectCopy;
			}
			return s_Keep;
		}

		// An element of an array or List: an element that is not copied stays shared.
		private static object CopyElement(object item, Dictionary<object, object> map)
		{
			object copied = CopyValue(item, map);
			return ReferenceEquals(copied, s_Keep) ? item : copied;
		}

		private static IEnumerable<FieldInfo> AllInstanceFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_FieldFlags))
				{
					yield return field;
				}
			}
		}
	}
}
