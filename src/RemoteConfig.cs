/*
 * Holds configuration values as public fields with built-in defaults, and ConfigSource starts as
 * "local". The fields cover ad and analytics switches, refresh intervals, rate-prompt mode,
 * interstitial rules, and the texts and links for the post cards. InReview turns the brace-wrapped
 * version lists into a yes-or-no check for the running platform.
 */
using System;

public class RemoteConfig
{
    public int ConfigVersion;

    /// <summary>
    /// Sku and the two version lists take OGKey's values when each instance is created; assigning
    /// new values to them later does not change OGKey.
    /// </summary>
    public string Sku = OGKey.Sku;

    public string ConfigSource = "local";

    /// <summary>
    /// Lists are written as "{a,b,...}". InReview strips the braces, splits on commas, trims each
    /// entry and needs an exact string match. The default "{10.0}" becomes ["10.0"], which equals
    /// IOSAppVersion, and "{7.0}" likewise matches AndroidAppVersion, so a fresh instance reports
    /// InReview true on both platforms.
    /// </summary>
    public string InReviewAppVersionsIOS = "{" + OGKey.IOSAppVersion + "}";

    public string InReviewAppVersionsAndroid = "{" + OGKey.AndroidAppVersion + "}";

    public bool EnableOGAdIOS = true;

    public bool EnableOGAdAndroid = true;
    public int OGRemoteConfigRefreshRateInHours = 4;
    public int OGCrossSellDownloadConfigOnlyAfterXHours = 4;

    public int crossCellRate = 10;
    public bool EnableOGCrossSell = true;

    public bool IsNewIOSApp = true;

    public string OGRateUsMode = "Non5Star";

    public int OGRateUsIncentCoins = 0;

    public int OGRateUsMaxNumOfFeedbackPrompt = 1;

    /// <summary>
    /// Uses the same brace-wrapped, comma-separated form as the in-review lists, here with five
    /// minute values.
    /// </summary>
    public string OGRateUsShowInAppTimeMinuteList = "{8,16,24,32,40}";

    public int OGFacebookRequestMeGapInHours = 4;

    public bool OGAnalyticsEnable = true;
    public string OGAnalyticsAndroidDisabledVersion = "{}";
    public string OGAnalyticsIOSDisableVersion = "{}";
    public int OGAnalyticsUploadIntervalInSeconds = 0;
    public bool AppLovinInAppPurchaseTrackEnable = false;
    public bool OGAnalyticsEnableSampling = true;
    public float OGAnalyticsSamplingProbability = 100f;

    public string AdInterstitialShowLogic = "{4,0,3,60,2,100}";

    // Post Cards

    public int FBPostStraightWinNum = 3; // success

    public int FBPostAddUpLoseNum = 5; // fail

    public string iosLink = string.Empty;

    /// <summary>
    /// The URL fields run 001 to 009 while title and text fields run 000 to 009, so entry 000 has a
    /// title and text but no URL. Read together, its title and text form one sentence.
    /// </summary>
    public string FBPostURL_001 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_002 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_003 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_004 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_005 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_006 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_007 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_008 = "https://www.facebook.com/RentelorStudio/";

    public string FBPostURL_009 = "https://www.facebook.com/RentelorStudio/";

    public string FBTitleText_000 = "Like Us";

    public string FBTitleText_001 = "Like this cocktail?";

    public string FBTitleText_002 = "Like this cocktail?";

    public string FBTitleText_003 = "Like this cocktail?";

    public string FBTitleText_004 = "Like this cocktail?";

    public string FBTitleText_005 = "Like this cocktail?";

    public string FBTitleText_006 = "Like this cocktail?";

    public string FBTitleText_007 = "Like this cocktail?";

    public string FBTitleText_008 = "Like this cocktail?";

    public string FBTitleText_009 = "Like this cocktail?";

    public string FBPostText_000 = "on FaceBook, please?";

    public string FBPostText_001 = "Wanna know the story behind this cocktail & secret agent?";

    public string FBPostText_002 = "Learn the secret recipe of this cocktail!";

    public string FBPostText_003 = "Wanna know the story behind this cocktail & Rock Band?";

    public string FBPostText_004 = "Wanna know the story behind this cocktail & Opera?";

    public string FBPostText_005 = "Wanna know the story behind this cocktail & Bar manner?";

    public string FBPostText_006 = "Wanna know the story behind this cocktail & Old Legend?";

    public string FBPostText_007 = "Wanna know the story behind this cocktail & Hawaii?";

    public string FBPostText_008 = "Wanna know the story behind this cocktail & Bartender?";
    public string FBPostText_009 = "Wanna know the story behind this cocktail & Island culture?";

    /// <summary>
    /// True when this platform's version is one of the entries of this platform's list; iOS reads
    /// the iOS list, any other platform the Android one.
    /// </summary>
    public bool InReview => Array.IndexOf((OGPlatform.IsIOS ? InReviewAppVersionsIOS : InReviewAppVersionsAndroid).Trim('{', '}').Split(',', StringSplitOptions.TrimEntries),
        OGPlatform.IsIOS ? OGKey.IOSAppVersion : OGKey.AndroidAppVersion) >= 0;
}
