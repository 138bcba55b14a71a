// Stand-in for the ad service (GoogleMobileAds.Api and the maker's TechMgr.Ad): a plain stand-in.
// Load makes an ad ready, Show uses it up and calls OnInterstitialClosed / OnVideoRewarded; nothing
// is fetched or shown, and every step is logged.
public delegate void OGAdDelegate();

public delegate void OGAdDelegateReward(string type, double amount);

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Only Bottom is defined in this stub; the GoogleMobileAds enum also has Top, the corners and
    /// Center.
    /// </summary>
    public enum AdPosition { Bottom = 1 }

    public class AdSize
    {
        /// <summary>
        /// The size is kept private here and only shows in ToString, whereas the GoogleMobileAds
        /// AdSize exposes Width and Height.
        /// </summary>
        readonly int m_width;
        readonly int m_height;

        public AdSize(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        public override string ToString() { return m_width + "x" + m_height; }
    }
}

namespace TechMgr
{
    public static class Ad
    {
        static bool interstitialReady;
        static bool videoReady;

        public static OGAdDelegate OnInterstitialClosed;
        public static OGAdDelegateReward OnVideoRewarded;

        public static bool HasInterstitial() { return interstitialReady; }

        public static bool HasVideo() { return videoReady; }

        public static void LoadInterstitial()
        {
            UnityEngine.Debug.Log("[Ad] LoadInterstitial");
            interstitialReady = true;
        }

        public static void LoadVideo()
        {
            UnityEngine.Debug.Log("[Ad] LoadVideo");
            videoReady = true;
        }

        public static void ShowBanner()
        {
            UnityEngine.Debug.Log("[Ad] ShowBanner");
        }

        public static void ShowInterstitial()
        {
            UnityEngine.Debug.Log("[Ad] ShowInterstitial");
            if (!interstitialReady) return;
            interstitialReady = false;
            OnInterstitialClosed?.Invoke();
        }

        public static void ShowVideo()
        {
            UnityEngine.Debug.Log("[Ad] ShowVideo");
            if (!videoReady) return;
            videoReady = false;
            OnVideoRewarded?.Invoke("reward", 1.0);
        }

        internal static void Reset()
        {
            interstitialReady = false;
            videoReady = false;
            OnInterstitialClosed = null;
            OnVideoRewarded = null;
        }
    }
}
