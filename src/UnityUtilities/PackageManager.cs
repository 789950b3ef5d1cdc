using System;
using Assets.Scripts.Data;
using UnityEngine;

namespace UnityUtilities
{
    /// <summary>
    /// The app's version and package id, and the store page and support mail links.
    /// </summary>
    public static class PackageManager
    {
        public static string GetAppVersion()
        {
            return GameConfig.Version;
        }

        public static string GetPackageName()
        {
            return EnvironmentInfo.PackageName;
        }

        /// <summary>
        /// Opens the app's store page.
        /// </summary>
        public static void RateUs()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + GetPackageName());
        }

        /// <summary>
        /// Opens a new mail to the given address with the subject and body filled in.
        /// </summary>
        public static void ContactUs(string email, string subject, string body = "")
        {
            Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", email,
                Uri.EscapeDataString(subject ?? string.Empty), Uri.EscapeDataString(body ?? string.Empty)));
        }
    }
}
