/*
 * Gathers the app's build settings: store identifiers, service keys and URLs, ad unit IDs and
 * layout, rate-prompt texts and billing products, most as static readonly fields set once when the
 * type initializes. Several fields are built from earlier ones, such as the package name, bundle
 * ID, store links and deep-link schemes. Static initializers run in textual order, so each of
 * these must stay below the fields it reads or it sees null. AppVersion and BuildNumber are
 * runtime defaults that SetPlatformValues overwrites, and EnableOGAd is read live instead of
 * stored.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine.Purchasing;

public class OGKey
{
    public static bool IsDemo = false;

    public static bool IsDevMode = false;

    public static readonly int GameFps = 60;

    public static bool IsPortrait = true;

    public static readonly bool EnableAllTech = true;

    public static readonly bool EnableTechLogs = false;

    public static readonly string Sku = "icepop";

    /// <summary>
    /// IsDevMode is read once at type initialization, giving "Pop The Ice" while it is false;
    /// setting IsDevMode later at runtime leaves this name unchanged.
    /// </summary>
    public static readonly string AppShortNameOnDevice = IsDevMode ? Sku : "Pop The Ice";

    public static readonly string IOSBundleID = "com.rentelor.icepop";

    public static readonly string AppStoreTitle = "Pop The Ice";

    public static readonly string ProjectVersionCode = "u3";

    public static readonly int GameDBClassVersionNum = 1;

    public static readonly string IOSAppVersion = "10.0";

    public static readonly int IOSBuildNumber = 10;

    public static readonly string IOSAppID = "YOUR_IOS_APP_ID";

    public static readonly int IOSDeepLinkSchemeIndex = 0;

    public static readonly string AndroidAppVersion = "7.0";

    public static readonly int AndroidBuildNumber = 7;

    public static readonly string OGServerApiPath = "https://game-server.example/api/v4";

    public static readonly string OGServerApiKey =
        "YOUR_SERVER_API_KEY";

    public static readonly string NoInternetTitle = "Unable to Connect to Internet";

    public static readonly string NoInternetMessage =
        "Sorry, we are unable to connect you to the internet for now. Please check your internet connection and try again later.";

    public static readonly string NoInternetPositiveButton = "OK";

    public static readonly string OGRemoteSku = Sku;

    public static readonly string OGRemoteServerPath = OGServerApiPath;

    public static readonly bool OGDatastoreSaveAsXml = false;

    public static readonly bool EnableOGDatastoreCountLog = false;

    public static readonly bool EnableOGTuner = false;

    public static readonly bool EnableOGAnalytics = true;

    public static readonly string OGAnalyticsUrl = "https://game-analytics.example";

    public static readonly string OGAnalyticsApiKey = "YOUR_ANALYTICS_API_KEY";

    public static readonly bool EnableOGGeoip = true;

    public static readonly string OGGeoipUrl = "https://geoip.maxmind.com/geoip/v2.1/country/me";

    public static readonly string OGGeoipUserID = "YOUR_GEOIP_USER_ID";

    public static readonly string OGGeoipLicenseKey = "YOUR_GEOIP_LICENSE_KEY";

    public static readonly bool EnableOGFacebook = true;

    public static readonly string FacebookAppID = "YOUR_FACEBOOK_APP_ID";

    public static readonly string FacebookAppNamespace = "YOUR_FACEBOOK_APP_NAMESPACE";

    public static readonly bool EnableOGCrashlytics = true;

    /// <summary>
    /// Evaluated on every access, so it reflects whatever TechMgr.Remote.Config holds at that
    /// moment; it reads that config's Android flag on every platform.
    /// </summary>
    public static bool EnableOGAd
    {
        get { return TechMgr.Remote.Config.EnableOGAdAndroid; }
    }

    public static readonly bool OGAdEnabledSmartBanner = false;

    public static readonly string OGAdIOSAdmobBannerID = "YOUR_IOS_ADMOB_BANNER_ID";

    public static readonly string OGAdIOSAdmobInterstitialID = "YOUR_IOS_ADMOB_INTERSTITIAL_ID";

    public static readonly string OGAdIOSAdmobVideoID = "YOUR_IOS_ADMOB_VIDEO_ID";

    public static readonly string OGAdAndroidAdmobBannerID = "YOUR_ANDROID_ADMOB_BANNER_ID";

    public static readonly string OGAdAndroidAdmobInterstitialID = "YOUR_ANDROID_ADMOB_INTERSTITIAL_ID";

    public static readonly string OGAdAndroidAdmobVideoID = "YOUR_ANDROID_ADMOB_VIDEO_ID";

    public static readonly string OGAdAppLovinSDKKey =
        "YOUR_APPLOVIN_SDK_KEY";

    public static readonly AdPosition OGAdBannerPosition = AdPosition.Bottom;

    /// <summary>
    /// Banner height by screen height: above 720 gives 90, 400 to 720 gives 50, below 400 gives 32.
    /// </summary>
    public static float OGAdBannerHeight
    {
        get
        {
            // Screen.height is an int compared with 720f, so this first test is a float
            // comparison. The three branches cover every height with no gap: 721 gives 90, 720
            // gives 50, 399 gives 32.
            if (UnityEngine.Screen.height > 720f)
            {
                return 90;
            }
            if (UnityEngine.Screen.height >= 400 && UnityEngine.Screen.height <= 720)
            {
                return 50;
            }
            return 32;
        }
    }

    /// <summary>
    /// Native ad box of 300 by 100 units, placed at the bottom like the banner.
    /// </summary>
    public static readonly AdSize OGAdNativeSize = new AdSize(300, 100);

    public static readonly AdPosition OGAdNativePosition = AdPosition.Bottom;

    public static readonly bool EnableOGCrossSell = true;

    public static readonly string OGCrossSellPriorityKey = Sku;

    public static readonly bool EnableOGRateUs = true;

    public static readonly string OGRateUsAskTitleIncent = "One Time Offer";

    /// <summary>
    /// The {0} in the incentive texts is a composite-format slot for the coin amount; under
    /// string.Format a literal brace added to them would have to be written twice.
    /// </summary>
    public static readonly string OGRateUsAskMessageIncent =
        "Rate Us 5★ and get {0} FREE coins instantly!\n\nOffer limited to this prompt only";

    public static readonly string OGRateUsThankTitleIncent = "{0} Free Coins";

    public static readonly string OGRateUsThankMessageIncent =
        "Thank you for your kind rating! We have added {0} free coins for you.";

    public static readonly string OGRateUsAskTitleNonIncent = "Love This Game?";

    public static readonly string OGRateUsAskMessageNonIncent = "Rate us 5★, please?  :)";

    public static readonly string OGRateUsThankTitleNonIncent = "Greatly Appreciated!";

    public static readonly string OGRateUsThankMessageNonIncent = "Thank you for your kind rating!";

    public static readonly string OGRateUsAskTitleNon5Star = "Love This Game?";

    public static readonly string OGRateUsAskMessageNon5Star = "Rate us, please?  :)";

    public static readonly string OGRateUsThankTitleNon5Star = "Greatly Appreciated!";

    public static readonly string OGRateUsThankMessageNon5Star = "Thank you for your kind rating!";

    public static readonly bool EnableOGBilling = true;

    public static readonly string OGIapAndroidInAppBillingBase64EncodedRSAPublicKey = string.Empty;

    /// <summary>
    /// Mutable static list of three products: two consumable coin packs and one non-consumable.
    /// PriceString is preformatted text, not a number, and since the field is not readonly the list
    /// can be replaced or altered at runtime.
    /// </summary>
    public static List<OGBillingProductData> OGBillingProductDataList = new List<OGBillingProductData>
    {
        new OGBillingProductData {ID = "coin_50", ProductType = ProductType.Consumable, PriceString = "US$0.99"},
        new OGBillingProductData {ID = "coin_100", ProductType = ProductType.Consumable, PriceString = "US$1.99"},
        new OGBillingProductData {ID = "removeads", ProductType = ProductType.NonConsumable, PriceString = "US$0.99"}
    };

    public static readonly bool EnableOGPromotion = false;

    public static readonly bool EnableOGCloudData = false;

    public static readonly bool EnableOGGoogleAnalytics = false;

//	Runtime Variables

    public static string AppVersion = "1.0";

    public static int BuildNumber = 1;

    /// <summary>
    /// Built at initialization from IsDemo and Sku, giving "com.rentelor.icepop" with the current
    /// values; BundleID and both Google Play links follow from it.
    /// </summary>
    public static readonly string AndroidPackageName = "com." + (IsDemo ? "norteren." : "rentelor.") + Sku;

    public static readonly string BundleID = AndroidPackageName;

    /// <summary>
    /// Both schemes start with the same fixed prefix. The first appends Sku, the second the iOS
    /// scheme index passed through OGTechUtil.PadZero with a width argument of 4.
    /// </summary>
    public static readonly string DeepLinkScheme = "comrentelor" + Sku;

    public static readonly string DeepLinkSchemeIOS9Index =
        "comrentelor" + OGTechUtil.PadZero(IOSDeepLinkSchemeIndex, 4);

    /// <summary>
    /// Both iTunes links embed IOSAppID between the same path and query and differ only in scheme:
    /// https for the web, itms-apps on the device.
    /// </summary>
    public static readonly string ItunesLinkForWeb = "https://itunes.apple.com/us/app/id" + IOSAppID + "?mt=8";

    public static readonly string ItunesLinkForIOSDevice = "itms-apps://itunes.apple.com/us/app/id" + IOSAppID + "?mt=8";

    public static readonly string GooglePlayLinkForWeb = "https://play.google.com/store/apps/details?id=" + BundleID;

    public static readonly string GooglePlayLinkForAndroidDevice = "market://details?id=" + BundleID;

    public static readonly string whatsmyiqSHA1Key = "YOUR_SHA1_FINGERPRINT";

    public static readonly string rentelorproductionSHA1Key =
        "YOUR_SHA1_FINGERPRINT";

    /// <summary>
    /// Copies the iOS or Android version and build into the runtime fields, giving "10.0" and 10 on
    /// iOS or "7.0" and 7 on Android. Call it before reading AppVersion or BuildNumber; until then,
    /// and on any platform that is neither iOS nor Android, they keep "1.0" and 1.
    /// </summary>
    public static void SetPlatformValues()
    {
        if (OGPlatform.IsIOS)
        {
            AppVersion = IOSAppVersion;
            BuildNumber = IOSBuildNumber;
        }
        else if (OGPlatform.IsAndroid)
        {
            AppVersion = AndroidAppVersion;
            BuildNumber = AndroidBuildNumber;
        }
    }
}
