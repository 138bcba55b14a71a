/*
 * Boots the game through Init. It sets up audio, hooks the debug backdoor, looks up the player's
 * country and shows the game scene. It then loads interstitial ad rules from remote config and
 * starts analytics with an app-open event.
 */
using GameAnalyticsSDK;
using System.Xml.Serialization;
using UnityEngine;

public class GameMgr : Singleton<GameMgr>
{
    public Audios Audios;
    public Scenes Scenes;
    public GameObject TheHomeScene;
    public GameObject TheGameScene;

    #region Constructor
    /// <summary>
    /// Private, so other code cannot create instances with new.
    /// </summary>
    private GameMgr () { }
    #endregion

    public void Init ()
    {
        DBPatching();

        this.Audios.Init();

        TechMgr.Backdoor.onBackdoorAuthorizedDelegate += OnBackdoorAuthorizedDelegate;

        DetectCountry();

        TheGameScene.GetComponent<GameScene>().SetViewActive(true);

        // Appends rather than replaces, so calling Init twice would duplicate these entries and
        // subscribe the backdoor handler twice.
        foreach (var item in OGTechUtil.ConvertStringtoIntArray( TechMgr.Remote.Config.AdInterstitialShowLogic))
        {
            Tuner.interstitialShowLogic.Add(item);
        }

        GameAnalyticsSDK.GameAnalytics.Initialize();

        // Sent after Initialize, with the unlocked level as the event's score.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "App_Open", "GameMgr_Init", "Unlock_Level", TechMgr.Datastore.GameDb.UnlockedLevel);
    }

    private void DBPatching ()
    {
        
    }

    #region Callbacks
    public void OnBackdoorAuthorizedDelegate ()
    {
        TechMgr.Backdoor.AddTitle("[ GameMgr ]");

        TechMgr.Backdoor.AddButton("EnableButton", () =>
       {
           GameScene.instance.CheatButtonGroup.SetActive(true);
       });

        TechMgr.Backdoor.AddButton("DisableButton", () =>
        {
            GameScene.instance.CheatButtonGroup.SetActive(false);
        });
    }
    #endregion

    #region Others
    private void DetectCountry ()
    {
        TechMgr.Geoip.DetectCountry((isDetectSuccess, iso_code, geoname_id, names) =>
         {
             // Failed lookups are ignored, and a success only logs the ISO code.
             if (isDetectSuccess)
             {
                 Debug.Log("Country Code " + iso_code);
             }
         });
    }
    #endregion
}
