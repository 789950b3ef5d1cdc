/*
 * Offers thin helpers for calling Java from C# through Unity's JNI classes. JavaCall reads a
 * static object field from a class and calls an instance method on it, with overloads that default
 * to the current Unity activity. JavaStaticCall calls a static method directly. The generic
 * variants return the Java result converted to ReturnType. All of them return default or do
 * nothing inside the editor, and each temporary Java handle is released by its using block when
 * the call ends.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    /// <summary>
    /// 与Android交互类
    /// </summary>
    public class AndroidCall
    {
        /// <summary>
        /// 实例Static方法，格式：AndroidJavaObject，调用方法，实例方法参数
        /// </summary>
        /// <returns>与C#兼容的具体类型</returns>
        /// <para name="className">调用类</para>
        /// <para name="objectName">调用对象名</para>
        /// <para name="methodName">调用方法名</para>
        public static ReturnType JavaCall<ReturnType>(string className, string objectName, string methodName, params object[] args)
        {
            // 编辑器中无法调用，加判断，以免报错
            if (Application.isEditor) return default(ReturnType);

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                using (AndroidJavaObject value = jc.GetStatic<AndroidJavaObject>(objectName))
                {
                    // A null static field is logged and turned into default(ReturnType), so a null
                    // result can mean either a missing object or a Java method that returned null.
                    if (value == null)
                    {
                        Debug.LogError("获得不到Java对象");
                        return default(ReturnType);
                    }

                    // No exception handling here: errors raised by the Java call propagate to the
                    // caller.
                    ReturnType result = value.Call<ReturnType>(methodName, args);
                    return result;
                }
            }
        }
        /// <summary>
        /// 实例Static方法，格式：AndroidJavaObject，调用方法，实例方法参数
        /// </summary>
        /// <param name="className">调用类</param>
        /// <param name="objectName">调用对象名</param>
        /// <param name="methodName">调用方法名</param>
        public static void JavaCall(string className, string objectName, string methodName, params object[] args)
        {
            // 编辑器中无法调用，加判断，以免报错
            if (Application.isEditor) return;

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                using (AndroidJavaObject value = jc.GetStatic<AndroidJavaObject>(objectName))
                {
                    // Same null check as the generic overload, but the failure only logs.
                    if (value == null)
                    {
                        Debug.LogError("获得不到Java对象");
                        return;
                    }

                    value.Call(methodName, args);
                }
            }
        }

        /// <summary>
        /// 实例当前Activity，调用方法
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <returns>与C#兼容的具体类型</returns>
        public static ReturnType JavaCall<ReturnType>(string methodName, params object[] args)
        {
            // currentActivity is read as a static field of UnityPlayer, so methodName must be an
            // instance method of the activity.
            return JavaCall<ReturnType>("com.unity3d.player.UnityPlayer", "currentActivity", methodName, args);
        }
        /// <summary>
        /// 实例当前Activity，调用方法
        /// </summary>
        /// <param name="methodName">方法</param>
        public static void JavaCall(string methodName, params object[] args)
        {
            // Void counterpart of the activity shorthand.
            JavaCall("com.unity3d.player.UnityPlayer", "currentActivity", methodName, args);
        }


        /// <summary>
        /// 实例Static方法，格式：AndroidJavaObject，调用方法，实例方法参数
        /// </summary>
        /// <returns>与C#兼容的具体类型</returns>
        /// <para name="className">调用类</para>
        /// <para name="methodName">调用方法名</para>
        public static ReturnType JavaStaticCall<ReturnType>(string className, string methodName, params object[] args)
        {
            // 编辑器中无法调用，加判断，以免报错
            if (Application.isEditor) return default(ReturnType);

            // The editor check skips every editor. On other non-Android platforms, creating the
            // AndroidJavaClass fails.
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                // Unlike JavaCall, no object is fetched; methodName must be a static method of
                // className.
                ReturnType result = jc.CallStatic<ReturnType>(methodName, args);
                return result;
            }
        }
        /// <summary>
        /// 实例Static方法，格式：AndroidJavaObject，调用方法，实例方法参数
        /// </summary>
        /// <para name="className">调用类</para>
        /// <para name="methodName">调用方法名</para>
        public static void JavaStaticCall(string className, string methodName, params object[] args)
        {
            // 编辑器中无法调用，加判断，以免报错
            if (Application.isEditor) return;

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                jc.CallStatic(methodName, args);
            }
        }
    }
}
