using UnityEngine;

namespace TechMgr
{
    public static class RateUs
    {
        /// <summary>
        /// Opens this platform's store page, where the player rates the game.
        /// </summary>
        public static void ShowRateUs()
        {
            if (!OGKey.EnableAllTech || !OGKey.EnableOGRateUs)
            {
                return;
            }
            Application.OpenURL(OGPlatform.IsIOS ? OGKey.ItunesLinkForIOSDevice : OGKey.GooglePlayLinkForAndroidDevice);
        }
    }
}
