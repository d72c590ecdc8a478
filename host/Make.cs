using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Host
{
	// Small helpers for building scenes and prefabs the way Unity's editor and serializer would leave them.
	internal static class Make
	{
		private const BindingFlags k_Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Assembly s_GameAssembly = typeof(Game.Gameplay.BaseBehaviour).Assembly;

		// A plain object at a local position, with the given components.
		public static GameObject Go(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f, params Type[] components)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent.transform, false);
			}
			go.transform.localPosition = new Vector3(x, y, z);
			foreach (var type in components)
			{
				go.AddComponent(type);
			}
			return go;
		}

		// A UI object (RectTransform) with the given components.
		public static GameObject Ui(string name, GameObject parent, params Type[] components)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
			{
				go.transform.SetParent(parent.transform, false);
			}
			foreach (var type in components)
			{
				go.AddComponent(type);
			}
			return go;
		}

		// A UI button (Button + its Image) per name.
		public static void Buttons(GameObject parent, params string[] names)
		{
			foreach (var name in names)
			{
				Ui(name, parent, typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
			}
		}

		public static T Get<T>(GameObject go)
		{
			return go.GetComponent<T>();
		}

		// Sets a field (private too, declared anywhere up the class hierarchy), as the inspector does.
		public static void Set(object target, string field, object value)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var info = type.GetField(field, k_Fields);
				if (info != null)
				{
					info.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static void Layer(GameObject go, string layer)
		{
			go.layer = LayerMask.NameToLayer(layer);
		}

		// A box collider standing on the object's origin (so it spans the eye height of the sensors' casts).
		public static BoxCollider Box(GameObject go, float sizeX, float sizeY, float sizeZ, bool isTrigger = false)
		{
			var box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(sizeX, sizeY, sizeZ);
			box.center = new Vector3(0f, sizeY * 0.5f, 0f);
			box.isTrigger = isTrigger;
			return box;
		}

		// Blank art: clips and sprites only carry a name.
		public static AudioClip Clip(string name)
		{
			return new AudioClip { name = name };
		}

		public static Sprite Sprite(string name)
		{
			return new Sprite { name = name };
		}

		public static Game.Sounds Sounds(params string[] clips)
		{
			var sounds = new Game.Sounds { Clips = new AudioClip[clips.Length] };
			for (int i = 0; i < clips.Length; i++)
			{
				sounds.Clips[i] = Clip(clips[i]);
			}
			return sounds;
		}

		// Unity's serializer never leaves a serialized string, array, List or [Serializable] object of a scene or
		// prefab null: it creates empty ones. Does the same for every game component under the root.
		public static void Serialize(GameObject root)
		{
			foreach (var component in root.GetComponentsInChildren<Component>(true))
			{
				FillNulls(component, 0);
			}
		}

		private static void FillNulls(object target, int depth)
		{
			for (var type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (type.Assembly != s_GameAssembly)
				{
					continue;
				}
				foreach (var field in type.GetFields(k_Fields))
				{
					if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					var fieldType = field.FieldType;
					var value = field.GetValue(target);
					if (fieldType == typeof(string))
					{
						if (value == null)
						{
							field.SetValue(target, string.Empty);
						}
					}
					else if (fieldType.IsArray)
					{
						if (value == null)
						{
							field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
						}
						else if (depth < 7)
						{
							foreach (var item in (Array)value)
							{
								if (item != null && IsPlainSerializable(item.GetType()))
								{
									FillNulls(item, depth + 1);
								}
							}
						}
					}
					else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
					{
						if (value == null)
						{
							field.SetValue(target, Activator.CreateInstance(fieldType));
						}
					}
					else if (IsPlainSerializable(fieldType) && depth < 7)
					{
						if (value == null)
						{
							value = fieldType.GetConstructor(k_Fields, null, Type.EmptyTypes, null) != null
								? Activator.CreateInstance(fieldType, true)
								: RuntimeHelpers.GetUninitializedObject(fieldType);
							field.SetValue(target, value);
						}
						FillNulls(value, depth + 1);
					}
				}
			}
		}

		private static bool IsPlainSerializable(Type type)
		{
			return type.IsClass && !type.IsAbstract && type.Assembly == s_GameAssembly
				&& type.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
		}
	}
}
