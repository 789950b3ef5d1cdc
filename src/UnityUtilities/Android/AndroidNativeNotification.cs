/*
 * Schedules and cancels Android status-bar notifications through a native singleton. Every public
 * call first runs initContext, which on Android fetches the singleton once, hands it the current
 * activity and caches it. Off Android, or when setup fails, the call is skipped. Delays and
 * timeouts are multiplied by 1000, and the colour is packed into one integer before the native
 * call.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    /// <summary>
    /// Android Local Notification
    /// </summary>
    public class AndroidNativeNotification
    {
        private static AndroidJavaObject _androidNativeNotification;
        private static AndroidJavaObject _activityContext = null;

        private static string fullClassName = "com.unityutilites.AndroidNativeNotification";
        private static string unityClass = "com.unity3d.player.UnityPlayerActivity";


		/// <summary>
		/// 设置通知(一段时间后在通知栏发送通知,参与循环推送)
		/// <para>notificationId相同则覆盖前一个通知</para>
		/// <para>bigIcon保存在Res/drawable文件夹，例如保存为banner.png，则赋值为"banner"</para>
		/// </summary>
		public static void SendNotification(int id, long delay, string title, string message,UnityEngine.Color32 bgColor,bool sound=true,bool vibrate=true,bool lights=true, string bigIcon = "")
        {
			if (initContext()) {
			// Alpha is dropped: r*65536 + g*256 + b, so (255, 128, 0) becomes 16744448. message is
			// passed twice, and each boolean option becomes 1 or 0.
			_androidNativeNotification.Call("SetNotification", id, unityClass, delay * 1000, title, message,
                message, sound ? 1: 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "app_icon", (bgColor.r * 65536 + bgColor.g * 256 + bgColor.b));

			}
		}
		
		/// <summary>
		/// 设置可重复通知(一段时间后在通知栏发送通知,若未点击，则处于等待运行状态，不参与循环推送)
		/// <para>notificationId相同则覆盖前一个通知</para>
		/// <para>bigIcon保存在Res/drawable文件夹，例如保存为banner.png，则赋值为"banner"</para>
		/// </summary>
		public static void SendRepeatingNotification (int id, long delay, long timeout, string title, string message, UnityEngine.Color32 bgColor, bool sound=true,bool vibrate=true,bool lights=true, string bigIcon = "")
        {
			if (initContext()) {
			// Same packing as SendNotification, with timeout also multiplied by 1000 and placed
			// after the second message.
			_androidNativeNotification.Call("SetRepeatingNotification", id, unityClass, delay * 1000, title, message,
                message, timeout * 1000, sound ? 1: 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "app_icon", (bgColor.r * 65536 + bgColor.g * 256 + bgColor.b));

			}
        }

        /// <summary>
        /// 取消通知
        /// </summary>
        public static void CancelNotification(int id)
        {
			if (initContext()) {

			_androidNativeNotification.Call("CancelNotification" , id);

			}
        }

        private static bool initContext()
        {
			if (Application.platform != RuntimePlatform.Android)
				return false;

			// After the first success the cached object is reused and the activity is not fetched
			// again.
			if (_androidNativeNotification != null)
				return true;
			
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                _activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            if (_activityContext == null) { Debugger.Error("Current activity not found."); return false; }

            // Only UnityException is caught here; a failure in the instance lookup leaves the
            // field null, so the next call tries again.
            try
            {
                using (AndroidJavaClass njc = new AndroidJavaClass(fullClassName))
                {
                    _androidNativeNotification = njc.CallStatic<AndroidJavaObject>("instance");
                    _androidNativeNotification.Call("setContext", _activityContext);
                    return true;
                }
            }
            catch (UnityException e)
            {
                Debugger.Error(e.Message);
                return false;
            }
        }
    }
}
