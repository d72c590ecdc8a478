// Stand-in for Unity's Android bridge UnityEngine.AndroidJavaObject / AndroidJavaClass (the engine and the device's ad SDK
// are absent here): every call is logged and answers the default value; a static field of object type (e.g.
// UnityPlayer.currentActivity) answers a non-null AndroidJavaObject.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string m_ClassName;

		/// <summary>
		/// Unity's constructor is public and creates a Java object. Here it is internal and only
		/// records the name.
		/// </summary>
		internal AndroidJavaObject(string className)
		{
			m_ClassName = className;
		}

		private static string Describe(object[] args)
		{
			return args == null ? string.Empty : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()));
		}

		private static T Answer<T>(string className, string memberName)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				return (T)(object)new AndroidJavaObject(className + "." + memberName);
			}
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJava: " + m_ClassName + "." + methodName + "(" + Describe(args) + ")");
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJava: " + m_ClassName + "." + methodName + "(" + Describe(args) + ")");
			return Answer<ReturnType>(m_ClassName, methodName);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJava: " + m_ClassName + "." + methodName + "(" + Describe(args) + ")");
			return Answer<ReturnType>(m_ClassName, methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log("AndroidJava: " + m_ClassName + "." + fieldName);
			return Answer<FieldType>(m_ClassName, fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
