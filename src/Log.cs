/*
 * Wrappers over Unity's Debug logging. Info and Error choose the Debug overload with or without a
 * context object, while the Format methods pass straight through. Because of Conditional, every
 * call vanishes unless ENABLE_LOGS is defined where it is called.
 */
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
namespace Game
{
    /// <summary>
    /// Class to replace Unity's Debug.Log
    /// </summary>
    public class Log
    {
        /// <summary>
        /// When ENABLE_LOGS is undefined, the call is removed together with the evaluation of its
        /// arguments, so arguments should have no side effects.
        /// </summary>
        [Conditional("ENABLE_LOGS")]
        public static void Info(object message, Object context = null)
        {
            // This uses UnityEngine.Object's equality, so a destroyed object also takes the
            // overload without a context.
            if (context == null)
            {
                Debug.Log(message);
            }
            else
            {
                Debug.Log(message, context);
            }
        }

        [Conditional("ENABLE_LOGS")]
        public static void InfoFormat(string format, params object[] args)
        {
            Debug.LogFormat(format, args);
        }

        [Conditional("ENABLE_LOGS")]
        public static void Error(object message, Object context = null)
        {
            if (context == null)
            {
                Debug.LogError(message);
            }
            else
            {
                Debug.LogError(message, context);
            }
        }

        [Conditional("ENABLE_LOGS")]
        public static void ErrorFormat(string format, params object[] args)
        {
            Debug.LogErrorFormat(format, args);
        }
    }
}
