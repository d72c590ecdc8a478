// Part of the Unity engine stand-in (the engine is absent here): fills a data asset from JSON the way Unity's
// serializer would fill it from an .asset file. Field rules: public and [SerializeField] instance fields (private ones of
// base classes too; not static, readonly or [NonSerialized]); nested [Serializable] classes/structs; arrays and List<T>
// never null (missing -> empty); a [Serializable] class field missing from the JSON is still constructed; field
// initializers stay as defaults for missing keys; enums by name or number; an object with "$type": "ShortClassName" for
// an element whose declared type is abstract or a base class. Strings in Object-typed fields are asset references:
// GameObject/Component types -> registered prefabs, ScriptableObject types -> Resources.Load of that path,
// other assets (Sprite, AudioClip, Font, Material...) -> blank placeholders with that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Builds an asset from parsed JSON by recursing through ReadValue, which turns each token into
	/// the declared type, while Populate walks a composite's serialized fields and DefaultValue or
	/// FillDefaults fills those left out, the same null-free defaults AddComponent applies. Unlike
	/// Unity's serializer, which links assets by file and GUID ids, it resolves references by name
	/// through Resources, also accepts enums by name, and picks a subclass from a "$type" key,
	/// which Unity's plain serialized fields never do.
	/// </summary>
	internal static class JsonAssetReader
	{
		private const BindingFlags k_FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int k_MaxDepth = 10;
		private const string k_TypeKey = "$type";

		private static readonly Dictionary<string, Type[]> s_TypesByName = new Dictionary<string, Type[]>();

		internal static Object Read(string json, Type type, string assetName)
		{
			JToken root = JToken.Parse(json);
			Object asset = ReadValue(root, type, null, assetName, 0) as Object;
			if (!ReferenceEquals(asset, null))
			{
				asset.name = assetName;
			}
			return asset;
		}

		#region Values

		private static object ReadValue(JToken token, Type type, object existing, string context, int depth)
		{
			if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
			{
				return DefaultValue(type, existing, depth);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return ReadObjectReference(token, type, context, depth);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				JArray items = token as JArray;
				if (items == null)
				{
					Debug.LogWarning("Resources: " + context + ": expected an array");
					return Array.CreateInstance(elementType, 0);
				}
				Array array = Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(ReadValue(items[i], elementType, null, context + "[" + i + "]", depth + 1), i);
				}
				return array;
			}
			if (IsList(type))
			{
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				JArray items = token as JArray;
				if (items == null)
				{
					Debug.LogWarning("Resources: " + context + ": expected an array");
					return list;
				}
				for (int i = 0; i < items.Count; i++)
				{
					list.Add(ReadValue(items[i], elementType, null, context + "[" + i + "]", depth + 1));
				}
				return list;
			}
			if (type.IsEnum)
			{
				if (token.Type == JTokenType.String)
				{
					return Enum.Parse(type, (string)token, true);
				}
				return Enum.ToObject(type, token.ToObject<long>());
			}
			if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
			{
				return token.ToObject(type);
			}
			JObject fields = token as JObject;
			if (fields != null && IsSerializableComposite(type))
			{
				Type concrete = ConcreteType(fields, type, context);
				if (concrete == null)
				{
					return null;
				}
				object target = existing != null && existing.GetType() == concrete ? existing : CreateInstance(concrete);
				Populate(target, fields, context, depth);
				return target;
			}
			// Types Unity does not serialize, such as Dictionary, end up here and are still read
			// by Newtonsoft's ToObject, whereas Unity would keep the field's initializer.
			return token.ToObject(type);
		}

		// Unity never leaves arrays, lists or [Serializable] class fields null.
		private static object DefaultValue(Type type, object existing, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			if (existing != null)
			{
				if (IsSerializableComposite(type) && !type.IsValueType)
				{
					FillDefaults(existing, depth + 1);
				}
				return existing;
			}
			if (type.IsArray)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (IsList(type))
			{
				return Activator.CreateInstance(type);
			}
			if (IsSerializableComposite(type) && !type.IsAbstract && !type.IsValueType && depth < k_MaxDepth)
			{
				object created = CreateInstance(type);
				FillDefaults(created, depth + 1);
				return created;
			}
			return existing;
		}

		private static object ReadObjectReference(JToken token, Type type, string context, int depth)
		{
			if (token.Type == JTokenType.String)
			{
				string name = (string)token;
				if (string.IsNullOrEmpty(name))
				{
					return null;
				}
				if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
				{
					return Resources.ResolvePrefab(name, type);
				}
				if (typeof(ScriptableObject).IsAssignableFrom(type))
				{
					Object loaded = Resources.Load(name, type);
					if (ReferenceEquals(loaded, null))
					{
						Debug.LogWarning("Resources: " + context + ": no asset at path '" + name + "'");
					}
					return loaded;
				}
				return Resources.Placeholder(name, type.IsAbstract || type == typeof(Object) ? typeof(ScriptableObject) : type);
			}
			JObject fields = token as JObject;
			if (fields != null && typeof(ScriptableObject).IsAssignableFrom(type))
			{
				// an inline data asset (e.g. an element of SettingsAsset.Settings)
				Type concrete = ConcreteType(fields, type, context);
				if (concrete == null)
				{
					return null;
				}
				object target = CreateInstance(concrete);
				Populate(target, fields, context, depth);
				return target;
			}
			Debug.LogWarning("Resources: " + context + ": cannot read a " + type.Name + " from " + token.Type);
			return null;
		}

		#endregion

		#region Fields

		private static void Populate(object target, JObject fields, string context, int depth)
		{
			HashSet<string> used = new HashSet<string>();
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				JToken token;
				if (fields.TryGetValue(field.Name, out token))
				{
					used.Add(field.Name);
					field.SetValue(target, ReadValue(token, field.FieldType, field.GetValue(target), context + "." + field.Name, depth + 1));
				}
				else
				{
					field.SetValue(target, DefaultValue(field.FieldType, field.GetValue(target), depth + 1));
				}
			}
			foreach (JProperty property in fields.Properties())
			{
				if (property.Name != k_TypeKey && !used.Contains(property.Name))
				{
					// Unity skips keys that match no field without a message; this stub logs a
					// warning for each one except "$type".
					Debug.LogWarning("Resources: " + context + ": " + target.GetType().Name + " has no serialized field '" + property.Name + "'");
				}
			}
		}

		internal static void FillDefaults(object target, int depth)
		{
			if (depth >= k_MaxDepth)
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				object value = field.GetValue(target);
				object filled = DefaultValue(field.FieldType, value, depth);
				if (!ReferenceEquals(value, filled))
				{
					field.SetValue(target, filled);
				}
			}
		}

		// Unity's serialized fields: public or [SerializeField], not static/readonly/[NonSerialized], declared anywhere up the hierarchy.
		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(k_FieldFlags))
				{
					if (field.IsInitOnly || field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
					{
						yield return field;
					}
				}
			}
		}

		#endregion

		#region Types

		private static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		// [Serializable] classes and structs of the game or the engine (not .NET's own types).
		private static bool IsSerializableComposite(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return false;
			}
			if (type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System")))
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract;
		}

		private static Type ConcreteType(JObject fields, Type declared, string context)
		{
			JToken typeToken;
			Type concrete = declared;
			if (fields.TryGetValue(k_TypeKey, out typeToken) && typeToken.Type == JTokenType.String)
			{
				concrete = FindType((string)typeToken, declared);
				if (concrete == null)
				{
					Debug.LogError("Resources: " + context + ": no type '" + (string)typeToken + "' derived from " + declared.Name);
					return null;
				}
			}
			if (concrete.IsAbstract || concrete.IsInterface)
			{
				Debug.LogError("Resources: " + context + ": " + declared.Name + " is abstract; give the element a \"$type\"");
				return null;
			}
			return concrete;
		}

		// A class by its short name (or full name) among all loaded assemblies, assignable to the declared type.
		private static Type FindType(string name, Type declared)
		{
			Type[] candidates;
			if (!s_TypesByName.TryGetValue(name, out candidates))
			{
				List<Type> found = new List<Type>();
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (Type type in types)
					{
						if (type != null && (type.Name == name || type.FullName == name))
						{
							found.Add(type);
						}
					}
				}
				candidates = found.ToArray();
				s_TypesByName[name] = candidates;
			}
			foreach (Type candidate in candidates)
			{
				if (declared.IsAssignableFrom(candidate))
				{
					return candidate;
				}
			}
			return null;
		}

		private static object CreateInstance(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor != null)
			{
				return constructor.Invoke(null);
			}
			return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
		}

		#endregion
	}
}
