/*
 * Shows Android toast messages through a native helper object. The first Show call fetches the
 * current activity and the helper's singleton and caches both; each show is then posted to the
 * activity's UI thread. If setup fails, the message is dropped and the next call tries again.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    /// <summary>
    /// Android Toast Message
    /// </summary>
    public class AndroidNativeToast
    {
        private static AndroidJavaObject _androidNativeToast;
        private static AndroidJavaObject _activityContext = null;

        public static void Show(string message)
        {
            if (_androidNativeToast == null)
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
                    using (AndroidJavaClass njc = new AndroidJavaClass("com.unityutilites.AndroidNativeToast"))
                    {
                        _androidNativeToast = njc.CallStatic<AndroidJavaObject>("instance");
                        _androidNativeToast.Call("setContext", _activityContext);
                    }
                }
                catch (UnityException e)
                {
                    Debugger.Error(e.Message);
                }
            }

            if (_androidNativeToast != null)
            {
                // The native show is posted through runOnUiThread instead of being called on
                // Unity's own thread.
                _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                    _androidNativeToast.Call("show", message);
                }));
            }
        }
    }
}
