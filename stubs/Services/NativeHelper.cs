// Stand-in for the maker's native device bridge (TechMgr.NativeHelper): the device is not here.
// DetectApp answers from the host's list of installed apps (empty by default); the store page opens
// through Application.OpenURL; a share is recorded; the iCloud backup flag does nothing.
using System.Collections.Generic;

namespace TechMgr
{
    public static class NativeHelper
    {
        internal static readonly List<string> installedApps = new List<string>();
        internal static readonly List<string> shares = new List<string>();

        public static bool DetectApp(string iOSDeepLink, string androidPackage)
        {
            return installedApps.Contains(androidPackage) || installedApps.Contains(iOSDeepLink);
        }

        public static void OpenDeviceAppStore(string itunesAppId, string androidPackage)
        {
            UnityEngine.Application.OpenURL("market://details?id=" + androidPackage);
        }

        public static void ShareCustomImage(string text, string url, string imagePath)
        {
            shares.Add(imagePath);
            UnityEngine.Debug.Log("[NativeHelper] Share " + text + " " + url + " " + imagePath);
        }

        public static void ExcludeFilePathFromICloudBackup(string path)
        {
        }
    }
}
