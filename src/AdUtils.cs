using UnityEngine;

public static class AdUtils
{
    /// <summary>
    /// Called as a screen opens: asks for an interstitial so one is ready when the ad rule shows it.
    /// </summary>
    public static void loadInterstitialAdBetweenScreens(string screenName)
    {
        if (OGKey.EnableAllTech && OGKey.EnableOGAd && !TechMgr.Ad.HasInterstitial())
        {
            Debug.Log("[AdUtils] Load interstitial between screens at " + screenName);
            TechMgr.Ad.LoadInterstitial();
        }
    }

    public static void quitGame()
    {
        finishSession();
        Application.Quit();
    }

    /// <summary>
    /// Ends a play session: the progress is written to disk.
    /// </summary>
    public static void finishSession()
    {
        TechMgr.Datastore.SaveModelToDisk<GameDb>();
    }
}
