/*
 * Drives a native badge service on Android through static JNI calls. Each StartService overload
 * looks up the current Unity activity, caches the native class and passes either an interval or a
 * time of day to its startService method. ShowNumber and RemoveNumber then forward to the same
 * cached class. That cached class is the only record of setup, and it is cleared again when
 * starting fails.
 */
using System;
using UnityEngine;

namespace UnityUtilities.Android
{
    /// <summary>
    /// Static wrapper around the native badge class. Only the first StartService call that finds an
    /// activity and starts the service sets it up.
    /// </summary>
    public class AndroidBadge
    {
        private static AndroidJavaObject _androidBadgeMainClass;
        /// <summary>
        /// Fetched again on every start attempt made while the class is still unset.
        /// </summary>
        private static AndroidJavaObject _activityContext = null;
        /// <summary>
        /// 计时器模式，1-60，单位分钟(每天打开APP同一时段重置计时器，锁屏会出现badge)
        /// </summary>
        /// <param name="interval"></param>
        public static void StartService(int interval)
        {
            // After setup, a start with a different interval has no effect, since this whole block
            // is skipped.
            if (_androidBadgeMainClass == null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    _activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                if (_activityContext == null)
                {
                    Debugger.Error("Current activity not found.");
                    return;
                }
                try
                {
                    // The class is cached before the call; if startService throws, it is dropped
                    // again, so a later call tries anew.
                    _androidBadgeMainClass = new AndroidJavaClass("com.unityutilites.badge.Main");
                    _androidBadgeMainClass.CallStatic("startService", _activityContext, interval);
                }
                catch (Exception e)
                {
                    _androidBadgeMainClass = null;
                    Debugger.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// 时间模式，hh:mm:ss(24小时，每天打开APP同一时段重置计时器，锁屏会出现badge)
        /// </summary>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        public static void StartService(int hour,int minute,int second)
        {
            // Values above these limits throw before any native work, so a rejected call leaves
            // the cached class untouched.
            if (hour > 23)
                throw new ArgumentOutOfRangeException("hour");
            if (minute > 59)
                throw new ArgumentOutOfRangeException("minute");
            if (second > 59)
                throw new ArgumentOutOfRangeException("second");
            if (_androidBadgeMainClass == null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    _activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                if (_activityContext == null)
                {
                    Debugger.Error("Current activity not found.");
                    return;
                }
                try
                {
                    _androidBadgeMainClass = new AndroidJavaClass("com.unityutilites.badge.Main");
                    // Each part is padded to two digits, so 7, 5 and 0 are sent as 07:05:00.
                    _androidBadgeMainClass.CallStatic("startService", _activityContext, string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second));
                }
                catch (Exception e)
                {
                    _androidBadgeMainClass = null;
                    Debugger.Error(e.Message);
                }
            }
        }

        public static void ShowNumber(int number)
        {
            // Silently does nothing until a StartService call has succeeded.
            if (_androidBadgeMainClass == null)
                return;
            _androidBadgeMainClass.CallStatic("showNumber", number);
        }

        public static void RemoveNumber()
        {
            if (_androidBadgeMainClass == null)
                return;
            _androidBadgeMainClass.CallStatic("removeNumber");
        }
    }
}
