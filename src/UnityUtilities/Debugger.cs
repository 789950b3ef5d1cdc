/*
 * Static shortcuts that pass a message to Unity's console at log, warning or error level; the
 * params form of Error formats the text first.
 */
namespace UnityUtilities
{
    /// <summary>
    /// Log helpers that write through UnityEngine.Debug.
    /// </summary>
    public static class Debugger
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Warn(string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void Error(string format, params object[] args)
        {
            // string.Format throws a FormatException when the format names an index past the end
            // of args, so nothing is logged then.
            UnityEngine.Debug.LogError(string.Format(format, args));
        }
    }
}
