/*
 * Runs a cross-promotion ad component. It merges a server-supplied XML config with a persisted
 * per-app database into a priority-ordered list of other apps, downloads one hash-checked
 * full-screen ad image per app, and shows those images on an instantiated prefab. Init loads the
 * db (migrating old versions) and the cached config file and merges them before any coroutine may
 * run, because every resume path checks initCompleted. Each resume or remote-config refresh
 * reloads or re-downloads the config, merges again, detects newly installed apps and fetches
 * missing images. Showing an ad counts an impression, and PerformAdRotationCheck refills every
 * app's limit once all are used up.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using TechUI;
using TechNative;
using UnityEngine.UI;
using System.Xml.Schema;

/// <summary>
/// Plugs into the host's plugin lifecycle through the Init, _RegisterBackdoor and
/// _OnApplicationPause overrides. The public delegates are its outward callbacks, each passed the
/// sku of the app concerned or the list of apps newly found installed.
/// </summary>
public class OGCrossSell : BasePlugin {

	#region Delegates
	public delegate void OnCrossButtonClickedDelegate(string sku);
	/// <summary>
	/// Invoked by CrossButtonClicked with the sku of the ad on screen; selectedCsApp is cleared
	/// right after.
	/// </summary>
	public OnCrossButtonClickedDelegate onCrossButtonClickedDelegate { get; set; }

	public delegate void OnTickButtonClickedDelegate(string sku);
	public OnTickButtonClickedDelegate onTickButtonClickedDelegate { get; set; }

	public delegate void OnAppInstalledDelegate(List<CsApp> newInstalledCsApps);
	/// <summary>
	/// Receives only the apps whose install was found in the latest CheckDeviceInstalledApps pass,
	/// each with IsClickedYes filled in.
	/// </summary>
	public OnAppInstalledDelegate onAppInstalledDelegate { get; set; }

	public delegate void OnAdPopupDelegate(string sku);
	/// <summary>
	/// Raised at the end of a successful ShowFullAd, after the impression has been counted and the
	/// db saved.
	/// </summary>
	public OnAdPopupDelegate onAdPopupDelegate { get; set; }
	#endregion

    #region Events
    public const string OGCrossSellShowTimingIdentifier = "OGCrossSellShowTimingId";
    #endregion

    #region Editor Variables
    /// <summary>
    /// Forms the config download path and is also sent as the only token value for the auth
    /// headers.
    /// </summary>
    private string CrossSellConfigKey = "cross_sell";
    /// <summary>
    /// A crossPriorities entry whose key equals this is the fallback list, used when no entry
    /// matches priorityKey.
    /// </summary>
    private string DefaultPriorityKeyword = "*";
    #endregion

    #region Local Variables
    /// <summary>
    /// Lives under Unity's persistentDataPath and holds the config XML and the downloaded ad
    /// images; _ClearData deletes it whole.
    /// </summary>
    private string CrossSellFolderPath { get { return Application.persistentDataPath + "/CrossSell"; } }
    /// <summary>
    /// Written only when a downloaded config differs from the one in memory; its last write time
    /// drives IsConfigTooOld.
    /// </summary>
    private string ConfigFilePath { get { return CrossSellFolderPath + "/OGCrossSellConfig.xml"; } }

    private string ourSku;
    private string priorityKey;
    /// <summary>
    /// Null until a valid config is read from disk or downloaded; MergeDbAndConfig does nothing
    /// while it is null.
    /// </summary>
    private OGCrossSellConfig config; // Config is what server provides
    /// <summary>
    /// Loaded from TechMgr.Datastore in LoadDb and written back through
    /// SaveModelToDisk&lt;OGCrossSellDb&gt;. It holds the per-app counters and status, the
    /// clicked-sku list and the full-ad opt-out flag.
    /// </summary>
    private OGCrossSellDb db;

    /// <summary>
    /// Rebuilt by MergeDbAndConfig and left null when there is no config or no priority list; the
    /// loops over it check for null first.
    /// </summary>
    public List<CsApp> crossableCsApps; // This contains all the apps that we're eligible to show, s.t. .status != Not Installed.
    // And it is in the appropriate order.

    private CsApp selectedCsApp; // The selected app popped up to full Ad.

    public const string EnvironmentStaging = "staging";
    public const string EnvironmentLive = "live";
    /// <summary>
    /// Selects the staging or live auth headers for the config request. Staging also forces a full
    /// re-download on every resume.
    /// </summary>
    private string environment = EnvironmentLive;
    /// <summary>
    /// Minimum age the saved config file must reach before a resume downloads it again. Init
    /// replaces this with the remote value, or with 0 in dev mode.
    /// </summary>
    private int downloadConfigOnlyAfterXHours = 4;

    /// <summary>
    /// Guards the public entry points and OnAppResumeCoroutine. It becomes true only after Init's
    /// load and merge have run.
    /// </summary>
    private bool initCompleted = false;

    private Sprite cachedSprite;
    /// <summary>
    /// Key of the loaded sprite, formed as sku plus fullAdHash, so the same image is not decoded
    /// twice. Another app or a new hash forces a reload.
    /// </summary>
    private string cachedSpriteHash;

    private string serverApiPath;

    private GameObject prefab;
    public OGCrossSellPrefabScript prefabController;

    /// <summary>
    /// Filled during CheckDeviceInstalledApps with the apps found installed in that pass, and reset
    /// to null at the start of each pass.
    /// </summary>
    private List<CsApp> newInstallCsApps = null;

	#endregion

	#region TechBase
	/// <summary>
	/// The order matters. Reset clears old state and the prefab is rebuilt. LoadDb must run before
	/// MergeDbAndConfig because the merge adds entries to db.appData. initCompleted becomes true
	/// only after the merge, and the resume coroutine is started after that because it refuses to
	/// run earlier.
	/// </summary>
	public override void Init()
    {
        Reset();
        ourSku = OGKey.Sku;
        priorityKey = OGKey.OGCrossSellPriorityKey;
        serverApiPath = OGKey.OGServerApiPath;
        environment = EnvironmentLive;
        // In dev mode the threshold is 0 hours, so IsConfigTooOld is always true and every resume
        // re-downloads the config.
        downloadConfigOnlyAfterXHours = (!OGKey.IsDevMode ? TechMgr.Remote.Config.OGCrossSellDownloadConfigOnlyAfterXHours : 0);
        initCompleted = false;

		// The prefab is created again on every Init; the re-initialize button's Init replaces the
		// earlier instance.
		if (prefab != null) UnityEngine.Object.Destroy (prefab);
		GameObject prefabAsset = Resources.Load<GameObject>("OGCrossSellAdPrefab");
		prefab = UnityEngine.Object.Instantiate (prefabAsset) as GameObject;
		// Passing worldPositionStays false makes the instance take its layout from this object
		// instead of keeping its world placement.
		prefab.transform.SetParent (this.transform, false);
		prefab.SetActive (true);
		// Searched among the children, so the script may sit on any child of the prefab.
		prefabController = prefab.gameObject.GetComponentInChildren<OGCrossSellPrefabScript> ();
		

        // Create CrossSell folder in App container to keep our data persistent
        if (!Directory.Exists(CrossSellFolderPath))
        {
            Directory.CreateDirectory(CrossSellFolderPath);
            // Runs only on the call that creates the folder, so the exclusion is applied once to
            // the folder path.
            TechMgr.NativeHelper.ExcludeFilePathFromICloudBackup(CrossSellFolderPath);
        }

        LoadDb();
        LoadConfig();

        MergeDbAndConfig();

        initCompleted = true;

        if(m_logEnabled) Debug.Log("[OGCrossSell] Init Successful!." + "\nisPortrait = " + OGKey.IsPortrait);

		StartCoroutine(OnAppResumeCoroutine ());

        if (OGKey.IsDevMode)
        {
            // Dev-mode self-check that this app's own deep link or package is detectable; it
            // returns at once in the editor.
            _TestThisAppCrossSellDetection();
        }

        // Remove and Add callback
        TechMgr.Remote.onRemoteConfigRefreshedDelegate -= OGCrossSell_OnRemoteConfigRefreshed;
        TechMgr.Remote.onRemoteConfigRefreshedDelegate += OGCrossSell_OnRemoteConfigRefreshed;
    }

    /// <summary>
    /// Picks the first app whose ad image is ready, shows it on the ad view, counts an impression
    /// (LimitReached at the rotation limit) and reports the popup; the view's cross and tick buttons
    /// then act on that app.
    /// </summary>
    public bool ShowFullAd()
    {
        // Any disabled flag, an unfinished Init or the opt-out set by DisableFullAd returns false
        // without touching any counts.
        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrossSell || !initCompleted || db.isDisableFullAd) {
            return false;
        }
        // Returns the first ReadyToServe app in priority order whose image loads. Along the way it
        // may reset apps whose image files are gone back to PreparingAd.
        CsApp csApp = LoadCachedImageFromDisk();
        if (csApp == null) {
            return false;
        }
        selectedCsApp = csApp;
        prefabController.ShowAd(cachedSprite);
        // Example: with currentRotationLimit 5, impressionCount goes from 4 to 5 and meets the
        // limit. The app is marked LimitReached, and later calls skip it until the rotation check
        // refills the limits.
        csApp.appData.impressionCount++;
        if (csApp.appData.impressionCount >= csApp.appData.currentRotationLimit) {
            csApp.appData.status = CsAppStatus.LimitReached;
        }
        // Runs after the marking so that, if this was the last remaining impression across all
        // apps, the limits are refilled before the save.
        PerformAdRotationCheck();
        TechMgr.Datastore.SaveModelToDisk<OGCrossSellDb>();
        if (onAdPopupDelegate != null) {
            onAdPopupDelegate.Invoke(csApp.appData.sku);
        }
        return true;
    }

    /// <summary>
    /// Persists an opt-out that makes every later ShowFullAd return false. Only _ClearData, which
    /// deletes the db, undoes it.
    /// </summary>
    public void DisableFullAd()
    {
        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrossSell) {
            Debug.Log ("[OGCrossSell] ShowFullAdIfConditionsAndTimingOk :: EnableAllTech or EnableOGCrossSell false");
            return;
        }
        db.isDisableFullAd = true;
        TechMgr.Datastore.SaveModelToDisk<OGCrossSellDb>();
    }
    #endregion

    #region Ad Cross Button Clicked
    /// <summary>
    /// Reports the sku of the ad on screen and then clears selectedCsApp, so a later tick click
    /// does nothing until ShowFullAd selects an app again. Exceptions are caught and logged only
    /// when logging is on.
    /// </summary>
    public void CrossButtonClicked()
    {
        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrossSell) {
            Debug.Log ("[OGCrossSell] ShowFullAdIfConditionsAndTimingOk :: EnableAllTech or EnableOGCrossSell false");
            return;
        }
        try
        {
            if (onCrossButtonClickedDelegate != null)
            {
                if (m_logEnabled) Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellCrossButtonClicked() :: This is the CallBack when user clicked the cross button.");
                onCrossButtonClickedDelegate.Invoke (selectedCsApp.appData.sku);
            }
            selectedCsApp = null;
        }
        catch (Exception e)
        {
            if(m_logEnabled) Debug.LogError("[OGCrossSell] Exception caught: " + e);
        }
    }

    /// <summary>
    /// Counts the click, opens the store page with both platform ids, notifies the delegate and
    /// records the sku in the clicked list. With nothing selected it does nothing.
    /// </summary>
    public void TickButtonClicked()
    {
        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrossSell) {
            Debug.Log ("[OGCrossSell] ShowFullAdIfConditionsAndTimingOk :: EnableAllTech or EnableOGCrossSell false");
            return;
        }
        try
        {
            if (selectedCsApp != null)
            {
                selectedCsApp.appData.clickCount++;
                TechMgr.NativeHelper.OpenDeviceAppStore(selectedCsApp.appConfig.itunesAppId, selectedCsApp.appConfig.androidPackage);

                if (onTickButtonClickedDelegate != null)
                {
                    if (m_logEnabled) Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellTickButtonClicked() :: This is the CallBack when ad is clicked.\n");
                    onTickButtonClickedDelegate.Invoke(selectedCsApp.appData.sku);
                }

                // Save that the user clicked through to the store for this app.
                SaveIsClickedYes (selectedCsApp.appData.sku);
            }
        }
        catch (Exception e)
        {
            if(m_logEnabled) Debug.LogError("[OGCrossSell] Exception caught: " + e);
        }
    }
    #endregion

    #region isClickedYes Get And Set
    /// <summary>
    /// Example: with "A,B" stored, the sku "B" gives true and "b" gives false, because the
    /// comparison is exact and case-sensitive.
    /// </summary>
    private bool IsClickedYes(string sku)
    {
        if (string.IsNullOrEmpty (db.clickedYesStrings)) {
            return false;
        }
        string[] clickedYesSkuList = db.clickedYesStrings.Split (','); // Split the stored list
        foreach (string yesSku in clickedYesSkuList) {
            if (yesSku == sku) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends each sku once: "A" plus "B" becomes "A,B", and a repeated "B" returns before saving.
    /// </summary>
    private void SaveIsClickedYes(string sku)
    {
        if (IsClickedYes (sku)) {
            return;
        }
        if (string.IsNullOrEmpty (db.clickedYesStrings)) {
            db.clickedYesStrings = sku;
        } else { // else, concatenate with ","
            db.clickedYesStrings = string.Format("{0},{1}", db.clickedYesStrings, sku);
        }

        TechMgr.Datastore.SaveModelToDisk<OGCrossSellDb>();
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Only a new remote config version starts a refresh. The coroutine's own guards stop it when
    /// Init has not completed or another run is still active.
    /// </summary>
    private void OGCrossSell_OnRemoteConfigRefreshed(bool isNewVersion)
    {
        if (!OGKey.EnableAllTech) return;

        if (isNewVersion)
        {
            // Download new stuffs
            StartCoroutine(OnAppResumeCoroutine());
        }
    }
    #endregion

    #region Configuration and Downloader
    /// <summary>
    /// Steps the stored version up one at a time toward AppCrossSellDsVersion, running each step's
    /// migration and saving after each step. Versions 0 and 1 need no change. An unknown version
    /// jumps straight to the app version, which ends the loop.
    /// </summary>
    private void LoadDb()
    {
        // Load our DB
        db = TechMgr.Datastore.GetModel<OGCrossSellDb> ();

        // Upgrade DB if needed
        while (db.dbCrossSellDsVersion < db.AppCrossSellDsVersion) {
            switch (db.dbCrossSellDsVersion) {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    //•isClickYes Migration v2to3: from PlayerPrefs to Datastore.
                    db.clickedYesStrings = PlayerPrefs.GetString("OGCrossSell_isClickedYes", string.Empty);
                    break;
                default:
                    // Don't upgrade the unknown
                    db.dbCrossSellDsVersion = db.AppCrossSellDsVersion;
                    break;
            }
            db.dbCrossSellDsVersion ++;
            // Save it to disk after every upgrade.
            TechMgr.Datastore.SaveModelToDisk<OGCrossSellDb>();
        }
    }

    /// <summary>
    /// When the file is missing or cannot be read, config keeps its current value. When the XML
    /// fails to parse, DeserializeXmlToConfig returns null and config becomes null.
    /// </summary>
    private void LoadConfig()
    {
        string configXmlStr = null;
        if (File.Exists(ConfigFilePath))
        {
            // Read config from file
            try
            {
                configXmlStr = File.ReadAllText(ConfigFilePath);
                config = DeserializeXmlToConfig(configXmlStr);
            }
            catch (Exception e)
            {
                Debug.LogError("[OGCrossSell] LoadConfig() :: Unable to serialize model [ " + ConfigFilePath + " ], error=" + e.Message);
            }
        }

        if (config != null)
        {
            if(m_logEnabled) Debug.LogFormat("[OGCrossSell] Config, Version: [ {0}-v{1} ] read from disk successfully!\n\n", config.configSource, config.configVersion);
        }
        else
        {
            if (m_logEnabled) Debug.Log("[OGCrossSell] LoadConfig :: Config file not downloaded yet. Waiting for downloading to complete before re-loading.");
        }
    }

    /// <summary>
    /// Builds crossableCsApps in the order of the chosen priority list, skipping this app's own sku
    /// and any sku without an app config. A db entry is created on first sight with the config's
    /// rotationLimit. An existing entry keeps its counts and status, and its limit is only raised
    /// to the config value, never lowered. Example: a stored limit of 10 with a config of 5 stays
    /// 10; a stored 3 with a config of 5 becomes 5.
    /// </summary>
    private void MergeDbAndConfig()
    {
        if (config != null && db != null)
        {
            // Cleared first, so a config without a usable priority list leaves no stale list
            // behind.
            crossableCsApps = null;
            List<string> sortedSkuList = DetermineSkuPriorityFromConfig();

            if (sortedSkuList != null)
            {
                crossableCsApps = new List<CsApp>();

                foreach (string incomingSku in sortedSkuList)
                {
                    // Matched case-insensitively, as the config and db lookups match skus.
                    if (string.Equals(incomingSku, ourSku, StringComparison.OrdinalIgnoreCase)) continue; // Don't cross sell your own Apps.

                    CsAppConfig appConfig = GetAppConfigFromConfig(incomingSku);

                    if (appConfig == null)
                    {
                        if (m_logEnabled) Debug.LogWarning("[OGCrossSell] There's a sku [ " + incomingSku + " ] in our priority list but without an AppConfig defined in xml, let's skip this sku.");
                        continue;
                    }

                    CsAppData appData;

                    appData = GetAppDataFromDb(incomingSku);
                    if (appData == null)
                    {
                        appData = new CsAppData();
                        appData.sku = incomingSku;
                        appData.currentRotationLimit = appConfig.rotationLimit;
                        db.appData.Add(appData);
                    }
                    else
                    {
                        if (appData.currentRotationLimit < appConfig.rotationLimit)
                        {
                            appData.currentRotationLimit = appConfig.rotationLimit;
                        }
                    }

                    CsApp csApp = new CsApp (appData, appConfig);
                    crossableCsApps.Add(csApp);
                }

                // Runs on the fresh list so that new or raised limits are counted before the db is
                // saved.
                PerformAdRotationCheck();
                    
                TechMgr.Datastore.SaveModelToDisk<OGCrossSellDb>();
            }

            if (crossableCsApps != null && crossableCsApps.Count > 0)
            {
                if(m_logEnabled) Debug.Log("[OGCrossSell] Config Loaded. \n[ " + crossableCsApps.Count + " ] crossable apps available!\n\n");
            }
            else
            {
                if (m_logEnabled) Debug.Log("[OGCrossSell] Config Loaded. \nNo available apps for crossing under [ " + ourSku + " ].\n");
            }
        }
    }

    /// <summary>
    /// Checks every app not yet Installed against both its deep link scheme and its index scheme;
    /// either match counts. A found app is marked Installed, loses its ad file and hash, and is
    /// collected for onAppInstalledDelegate, which fires once per pass with all such apps.
    /// </summary>
    private void CheckDeviceInstalledApps()
    {
        try
        {
            newInstallCsApps = null;
            if (crossableCsApps != null)
            {
                foreach (CsApp csApp in crossableCsApps)
                {
                    if (csApp.appData.status != CsAppStatus.Installed)
                    {
                        if (IsAppInstalled(csApp.appConfig.deepLinkScheme, csApp.appConfig.androidPackage) || IsAppInstalledIndex(csApp.appConfig.deepLinkSchemeIOS9Index, csApp.appConfig.androidPackage))
                        {
                            // An app installed, lets update the appData
                            csApp.appData.status = CsAppStatus.Installed;

                            // Delete fullAd image from device to save space
                            if (csApp.appData.fullAdFilename != null && File.Exists(Path.Combine(CrossSellFolderPath, csApp.appData.fullAdFilename)))
                            {
                                File.Delete(Path.Combine(CrossSellFolderPath, csApp.appData.fullAdFilename));
                            }
                            csApp.appData.fullAdFilename = null;
                            csApp.appData.fullAdHash = null;
                            // IsClickedYes is only filled in for apps newly found to be installed,
                            // so the callback can tell whether the install followed a click. The
                            // sku is looked up as SaveIsClickedYes stored it.
                            csApp.IsClickedYes = IsClickedYes(csApp.appData.sku);

                            if (newInstallCsApps == null) {
                                newInstallCsApps = new List<CsApp> ();
                            }
                            newInstallCsApps.Add(csApp);
                        }
                    }
                }
                // Installed apps no longer count toward the remaining impressions, so an install
                // can trigger a refill for the others.
                PerformAdRotationCheck();
            }

            if (newInstallCsApps != null && newInstallCsApps.Count > 0)
            {
                if (onAppInstalledDelegate != null)
                {
                    if(m_logEnabled) Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellAppInstalled() :: Number of Apps Installed = "+newInstallCsApps.Count);
                    onAppInstalledDelegate.Invoke (newInstallCsApps);
                }

                foreach (CsApp newCsApp in newInstallCsApps)
                {
                    if(m_logEnabled) Debug.LogFormat("CrossSell App installed: [ {0} ({1}) ]\n", newCsApp.appConfig.appTitle, newCsApp.appConfig.sku);
                }
            }
        }
        catch (Exception e)
        {
            if(m_logEnabled) Debug.LogError("[OGCrossSell] Exception caught: " + e);
        }
    }
    
    /// <summary>
    /// Walks crossableCsApps in priority order and returns the first ReadyToServe app whose image
    /// can be used, caching its sprite. An app whose file is missing is set back to PreparingAd and
    /// the walk moves on. A decoding error is logged and the walk also continues. Returns null when
    /// nothing qualifies or the list is null.
    /// </summary>
    private CsApp LoadCachedImageFromDisk()
    {
        try
        {
            if (crossableCsApps != null)
            {
                foreach (CsApp csApp in crossableCsApps)
                {
                    if (csApp.appData.status == CsAppStatus.ReadyToServe)
                    {
                        // Check to see if we haven't load it already. if yes, just return that, no point in re-loading.
                        if (cachedSpriteHash != null && cachedSpriteHash.Equals(csApp.appData.sku + csApp.appData.fullAdHash) && cachedSprite != null)
                        {
                            if (m_logEnabled) Debug.Log("[OGCrossSell] LoadAdImageFromDisk :: Image [ " + csApp.appData.fullAdFilename + " ] texture loaded previously. Returning previous texture.");
                            return csApp; // This is loaded previously
                        }

                        // Else, load it from disk.
                        string imageFilePath = null;
                        if (csApp.appData.fullAdFilename != null)
                        {
                            imageFilePath = Path.Combine(CrossSellFolderPath, csApp.appData.fullAdFilename);
                        }
                        if (imageFilePath == null || !File.Exists(imageFilePath))
                        {
                            if (m_logEnabled) Debug.LogWarningFormat("[OGCrossSell] PrepareFullAd :: [ {0} ] App Status = readyToServe but cannot find file in [ {1} ]. Resetting status to PreparingAd.", csApp.appData.sku, imageFilePath);
                            csApp.appData.status = CsAppStatus.PreparingAd;
                            csApp.appData.fullAdHash = null;
                            csApp.appData.fullAdFilename = null;
                        }
                        else
                        {
                            try
                            {
                                byte[] imageBytes = File.ReadAllBytes(imageFilePath);
                                // The 2x2 size is only a starting point; LoadImage resizes the
                                // texture to the decoded image.
                                Texture2D adTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
                                adTexture.LoadImage(imageBytes);

                                // The sprite covers the whole texture and has a centred pivot.
                                cachedSprite = Sprite.Create(adTexture, new Rect(0f, 0f, adTexture.width, adTexture.height), new Vector2(0.5f, 0.5f));
                                cachedSpriteHash = csApp.appData.sku + csApp.appData.fullAdHash;
                                if (m_logEnabled) Debug.Log("[OGCrossSell] ProcessCsAppForFullPageAd :: Image [ " + csApp.appData.fullAdFilename + " ] texture loaded successfully!");
                                return csApp;
                            }
                            catch (Exception e)
                            {
                                if (m_logEnabled) Debug.LogError("[OGCrossSell] Error during loading of texture [ "+csApp.appData.fullAdFilename+" ] : "+e);
                            }
                        }
                    }
                }
            }

        }
        catch (Exception e)
        {
            if(m_logEnabled) Debug.LogError("[OGCrossSell] Exception caught: " + e);
        }
        return null;
    }
    #endregion

    #region Internal Utilities

	/// <summary>
	/// Serialises refreshes: the lock flag stops a second run, from a resume or a config refresh,
	/// while one is still active. A full re-download happens when the saved config is older than
	/// downloadConfigOnlyAfterXHours or the environment is staging. Otherwise the saved file is
	/// reloaded and only the install check and image downloads run.
	/// </summary>
	private IEnumerator OnAppResumeCoroutine() {
		if (initCompleted && !AppResumeCoroutineLock) {
			AppResumeCoroutineLock = true;
			if (IsConfigTooOld () || environment == EnvironmentStaging) {
				// Re-download
				yield return StartCoroutine (DownloadConfig_MergeConfigAndDb_CheckInstall_DownloadImages ());
			} else {
				// Just download the images and update whatever is needed.
				// The method loads config again, merge db, then checks install, then download ad images if needed.
				yield return StartCoroutine (CheckInstall_DownloadImages ());
			}
			// Reached only after the inner coroutine finishes, so the lock covers the whole
			// download sequence.
			AppResumeCoroutineLock = false;
		}
		yield return null;
	}
    #endregion

    #region Coroutines
    /// <summary>
    /// Backdoor actions that set the environment used for the auth headers and run a full download.
    /// The choice stays in effect for later resumes until Init resets it to live.
    /// </summary>
    private void _DownloadLiveConfig()
    {
        environment = EnvironmentLive;
		StartCoroutine (_DownloadConfigCoroutine ());
    }

    private void _DownloadStagingConfig()
    {
        environment = EnvironmentStaging;
        StartCoroutine (_DownloadConfigCoroutine ());
    }

    private IEnumerator _DownloadConfigCoroutine()
    {
        // Download from server
        yield return StartCoroutine(DownloadConfig_MergeConfigAndDb_CheckInstall_DownloadImages());
		TechMgr.Backdoor.SetStatus ("Cross Sell Config Downloaded");
        yield return null;
    }

    /// <summary>
    /// The order is required. MergeDbAndConfig needs the fresh config, the install check needs the
    /// merged list, and the image download then skips apps just marked Installed.
    /// </summary>
    private IEnumerator DownloadConfig_MergeConfigAndDb_CheckInstall_DownloadImages()
    {
        // Download Cross Sell Config from Server
        yield return StartCoroutine(DownloadAndLoadConfig());

        // Merge DB and Config, merge both into an appropriate "CrossAbleApps" List
        MergeDbAndConfig();

        // Check for new installation of Apps from CrossAbleApps List
        CheckDeviceInstalledApps();

        // Download ad images, if needed
        yield return StartCoroutine(DownloadAdImagesIfNeeded());

        yield return null;
    }

    /// <summary>
    /// Requests serverApiPath/Config/cross_sell with auth headers built from the environment and
    /// the key as token. A parsed response that differs from the in-memory config replaces it, and
    /// its raw text is written to ConfigFilePath, which also refreshes the file time that
    /// IsConfigTooOld reads. A download error, an empty body or unparsable XML leaves both the
    /// config and the file unchanged.
    /// </summary>
    private IEnumerator DownloadAndLoadConfig()
    {
        string urlToLoad = serverApiPath + "/Config/"+CrossSellConfigKey;
        string httpMethod = "GET";

        List<string> tokenValues = new List<string>();
        tokenValues.Add(CrossSellConfigKey);
        Dictionary<string, string> headers = OGServerRESTUtils.GetServerRestHeaderWithAuth(httpMethod, environment, tokenValues);

        WWWForm postData = new WWWForm();

        using (WWW downloader = new WWW(urlToLoad, postData.data, headers))
        {
            yield return downloader;

            try
            {
                if(string.IsNullOrEmpty(downloader.error) && downloader.text != null && downloader.text.Length > 0) {
                    string configXmlStr = downloader.text;
                    OGCrossSellConfig serverConfig = DeserializeXmlToConfig(configXmlStr);
                    if (serverConfig != null)
                    {
                        if (!serverConfig.Equals(config))
                        {
                            if(m_logEnabled) Debug.Log("[OGCrossSell] DownloadAndLoadConfig :: ServerConfig != DeviceConfig, saving ServerConfig to device.");
                            config = serverConfig;
                            File.WriteAllText(ConfigFilePath, downloader.text);
                        }
                        else
                        {
                            if(m_logEnabled) Debug.Log("[OGCrossSell] DownloadAndLoadConfig :: ServerConfig == DeviceConfig, not re-saving to device.");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("[OGCrossSell] Error in downloaded config. Unable to serialize file. Please check server for latest config.");
                    }
                } else {
                    if (m_logEnabled) Debug.LogError("[OGCrossSell] DownloadAndLoadConfig :: Download error: " + downloader.error);
                }
            } catch (Exception e) {
                if (m_logEnabled) Debug.LogError("[OGCrossSell] Error while waiting for download and loading config : "+e);
            }
        }
    }

    /// <summary>
    /// Used when the saved config is recent enough. It rereads the file instead of the network,
    /// then merges, checks installs and downloads images.
    /// </summary>
    private IEnumerator CheckInstall_DownloadImages()
    {
        LoadConfig ();
        MergeDbAndConfig ();

        CheckDeviceInstalledApps();

        // Download ad images
        yield return StartCoroutine(DownloadAdImagesIfNeeded());
        yield return null;
    }

    /// <summary>
    /// Handles apps one at a time and yields on each download. Configured apps move to PreparingAd
    /// and are fetched from the portrait or landscape url to match the orientation. An image counts
    /// only if the download has no error, the config gives a hash for that orientation, the bytes
    /// are non-empty, their MD5 equals that hash and the file write succeeds. Then the app becomes
    /// ReadyToServe and the db is saved. A failed app stays in PreparingAd and is retried on a
    /// later pass.
    /// </summary>
    private IEnumerator DownloadAdImagesIfNeeded()
    {
        if(crossableCsApps != null)
        {
            foreach (CsApp csApp in crossableCsApps)
            {
                if (csApp.appData.status == CsAppStatus.Configured) csApp.appData.status = CsAppStatus.PreparingAd;
                if (csApp.appData.status == CsAppStatus.PreparingAd)
                {
                    string urlToLoad = csApp.appConfig.fullAdPortraitUrl;
                    if (!OGKey.IsPortrait)
                    {
                        // Change to landscape URL
                        urlToLoad = csApp.appConfig.fullAdLandscapeUrl;
                    }

                    if (m_logEnabled) Debug.Log("[OGCrossSell] To-Be-Ad Download [ " + csApp.appData.sku + " ], url=" + urlToLoad);

					WWW downloader = new WWW(urlToLoad);
					yield return downloader;

                    // Verify result
                    bool verified = true;
                    string receivedHash = null;
                    string newFilename = null;

                    if(downloader.error != null && downloader.error.Length > 0)
                    {
                        verified = false;
                        if(m_logEnabled) Debug.LogErrorFormat ("[OGCrossSell] Error Downloading [ {0} ] : {1}", urlToLoad, downloader.error);
                    }
                    else
                    {
                        // The expected hash is the config's, for the orientation's url. The download
                        // only counts as verified when the MD5 of the bytes equals it.
                        receivedHash = OGKey.IsPortrait ? csApp.appConfig.fullAdPortraitHash : csApp.appConfig.fullAdLandscapeHash;
                        if(receivedHash == null || receivedHash.Length <= 0)
                        {
                            if (m_logEnabled) Debug.LogWarning("[OGCrossSell] [ " + urlToLoad + " ] , challenge not received!");
                            verified = false;
                        }
                        else
                        {
                            // Validate check
                            byte[] data = downloader.bytes;
                            if (data == null || data.Length <= 0) // should never happen
                            {
                                if (m_logEnabled) Debug.LogWarning("[OGCrossSell] [ " + urlToLoad + " ] , data is empty!");
                                verified = false;
                            }
                            else
                            {
                                String calculatedHash = OGCryptoUtils.GenerateMd5Hash(data);
                                if (!calculatedHash.Equals(receivedHash))
                                {
                                    if (m_logEnabled) Debug.LogWarning("[OGCrossSell] [ " + urlToLoad + " ] , data integrity check fail. challenge=" + receivedHash + ", calculated=" + calculatedHash);
                                    verified = false;
                                }
                                else
                                {
                                    Texture2D tex = downloader.texture;
                                    // The name carries the sku, a random word and the verified
                                    // hash.
                                    tex.name = csApp.appData.sku + "_" + OGTechUtil.GenerateRandomWord(5, 5) + "_" + calculatedHash;
                                    
                                    if (m_logEnabled) Debug.LogFormat("[OGCrossSell] [ {2} ({0}x{1}) ] verified and successfully downloaded.", tex.width, tex.height, csApp.appData.sku);

                                    // Save texture to device
                                    try
                                    {
                                        FileInfo fi = new FileInfo (urlToLoad);
                                        // The random word keeps each new file name distinct from
                                        // the one it replaces; the extension is taken from the
                                        // url.
                                        newFilename = csApp.appData.sku + "_"+OGTechUtil.GenerateRandomWord(5,5)+"_"+ csApp.appConfig.sku + "-crossImage." + fi.Extension;

                                        string imageFilePath = Path.Combine(CrossSellFolderPath, newFilename);
                                        // The decoded texture is re-encoded as PNG before saving,
                                        // whatever format the url served.
                                        byte[] textureBytes = tex.EncodeToPNG();
                                        if (m_logEnabled) Debug.Log("[OGCrossSell] Attempting to save crossSell Ad to [ " + imageFilePath + " ]");
                                        File.WriteAllBytes(imageFilePath, textureBytes);
                                    }
                                    catch (Exception e)
                                    {
                                        if (m_logEnabled) Debug.LogError("[OGCrossSell] Error saving to device : "+e);
                                        verified = false;
                                    }
                                }
                            }
                        }
                    }

                    downloader.Dispose();

                    if (verified && newFilename != null)
                    {
                        csApp.appData.fullAdFilename = newFilename;
                        csApp.appData.fullAdHash = receivedHash;
                        csApp.appData.status = CsAppStatus.ReadyToServe;
                        TechMgr.Datastore.SaveModelToDisk<OGCrossSellDb>();
                        if (m_logEnabled) Debug.Log("[OGCrossSell] CrossAbleApp.sku ["+csApp.appData.sku+"] & hash["+csApp.appData.fullAdHash+"] download and verified successfully! Image is ready to be served on FullAd when conditions are ok.");
                    }
                }

                // Reset Status Logic
                if ((int)csApp.appData.status < (int)CsAppStatus.PreparingAd)
                {
                    if(m_logEnabled) Debug.LogFormat("[OGCrossSell] Status of [ {0} ] is [ {1} ], which is lower than [ {2} ]. This means somewthing went wrong in ad image preparation. Resetting status to [ {3} ] and awaiting next round.", 
                        csApp.appData.sku, csApp.appData.status, CsAppStatus.PreparingAd, CsAppStatus.Configured);
                    // Any status ranked below PreparingAd in the enum is normalised to Configured,
                    // so the next pass moves it to PreparingAd and downloads again.
                    csApp.appData.status = CsAppStatus.Configured;
                }
                else if(csApp.appData.status == CsAppStatus.ReadyToServe && // Reset an existing ad if the urls has changed.
                    ((OGKey.IsPortrait && !CheckIfFilenameHasTextInside(csApp.appConfig.fullAdPortraitUrl, csApp.appData.fullAdHash)) ||
                    (!OGKey.IsPortrait && !CheckIfFilenameHasTextInside(csApp.appConfig.fullAdLandscapeUrl, csApp.appData.fullAdHash))))
                {
                    if(m_logEnabled) Debug.LogFormat("[OGCrossSell] Matching hash [ {0} ] from sku config file with the local ad urls. Orientation=[{1}]. Config URLs are different, so it is likely that the hash has changed. Resetting this app to Config Ad.", 
                        csApp.appData.fullAdHash, OGKey.IsPortrait ? "Portrait":"Landscape");
                    // A ReadyToServe app whose current config url for this orientation no longer
                    // contains the stored hash goes back to Configured, so the next pass fetches
                    // the new image. Example: a stored hash abc with url .../ad_abc.png keeps the
                    // ad, while a url .../ad_xyz.png resets it.
                    csApp.appData.status = CsAppStatus.Configured;
                }
            }

        }

        yield return null;
    }
    #endregion

    #region Internal Utilities
    /// <summary>
    /// Drops all loaded state and the sprite cache. The prefab, the event subscription and the lock
    /// flag are left alone; Init handles the first two.
    /// </summary>
    private void Reset()
    {
        config = null;
        db = null;
        crossableCsApps = null;
        selectedCsApp = null;
        cachedSprite = null;
        cachedSpriteHash = null;
        initCompleted = false;
    }

    /// <summary>
    /// Tests this app's deep link scheme; the Index variant below does the same with the iOS 9
    /// index scheme. Both report through the backdoor status and skip the editor.
    /// </summary>
    private void _TestThisAppCrossSellDetection()
    {
        if (Application.isEditor) return;

        bool install = TechMgr.NativeHelper.DetectApp(OGKey.DeepLinkScheme, OGKey.AndroidPackageName);
        if (install)
        {
            if (LogEnabled) Debug.Log("========= > PackageName Found [ " + OGKey.AndroidPackageName + " ].\n");
            TechMgr.Backdoor.SetStatus("Android PackageName FOUND: " + OGKey.AndroidPackageName);
        }
        else
        {
            Debug.LogError("========= > Deeplink Install Test :: Deeplink setup [ " + OGKey.DeepLinkScheme + " ] FAILED. Please verify settings.");
            TechMgr.Backdoor.SetStatus("Deeplink FAILED. Scheme " + OGKey.DeepLinkScheme + " not found in app.");
        }
    }
	
    private void _TestThisAppCrossSellDetectionIndex()
    {
        if (Application.isEditor) return;

        bool install = TechMgr.NativeHelper.DetectApp(OGKey.DeepLinkSchemeIOS9Index , OGKey.AndroidPackageName);
        if (install)
        {
            if (LogEnabled) Debug.Log("========= > PackageName Found [ " + OGKey.AndroidPackageName + " ].\n");
            TechMgr.Backdoor.SetStatus("Android PackageName FOUND: " + OGKey.AndroidPackageName);
        }
        else
        {
            Debug.LogError("========= > Deeplink Install Test :: Deeplink setup [ " + OGKey.DeepLinkSchemeIOS9Index + " ] FAILED. Please verify settings.");
            TechMgr.Backdoor.SetStatus("Deeplink FAILED. Scheme " + OGKey.DeepLinkSchemeIOS9Index + " not found in app.");
        }
    }

    private void _OpenThisAppDeepLink()
    {
        Application.OpenURL("http://www.deeplinktest.example/testdeeplink.html?deeplink=" + OGKey.DeepLinkScheme);
    }

    /// <summary>
    /// Lists each sku in the priority list, other than this app's, that has both a db entry and an
    /// app config. Entries are numbered from 1 and show the status and impressions over the limit,
    /// and the ad on screen is marked. The header gives the ReadyToServe count over the listed
    /// count.
    /// </summary>
    private string GetAppStatusSummary()
    {
        if (config == null)
        {
            return string.Format("[OGCrossSell] 0 available app, config not found!");
        }


        List<string> priorityList = DetermineSkuPriorityFromConfig();

        if (priorityList == null)
        {
            return string.Format("[OGCrossSell] 0 available app, Priority not found or not available for this sku {0}!", ourSku);
        }

        int totalCount = 0;
        int readyToServeCount = 0;
        string appSummary = string.Empty;

        foreach (string prioritisedSku in priorityList)
        {
            if (prioritisedSku == ourSku) continue;
            CsAppData csAppData = GetAppDataFromDb(prioritisedSku);
            CsAppConfig csAppConfig = GetAppConfigFromConfig(prioritisedSku);
            if (csAppData != null && csAppConfig != null)
            {
                appSummary += string.Format("[{0}]: {1} \t[{2}, impression={3}/{4}]", ++totalCount, prioritisedSku, csAppData.status, csAppData.impressionCount, csAppData.currentRotationLimit);
                if (csAppData.status == CsAppStatus.ReadyToServe)
                {
                    readyToServeCount ++;
                }
                if (selectedCsApp != null && csAppData.sku == selectedCsApp.appConfig.sku)
                {
                    appSummary += " <- CURRENTLY SHOWING THIS AD";
                }
                appSummary += "\n";
            }

        }

        appSummary = string.Format("[OGCrossSell] Ads Summary: {0} of {1} available apps. Priority:\n{2}\n\n", readyToServeCount, totalCount, appSummary);

        return appSummary;
    }

    /// <summary>
    /// Returns null for null input or any parse failure, after logging the stack trace and the full
    /// XML.
    /// </summary>
    private OGCrossSellConfig DeserializeXmlToConfig(string xmlStr)
    {
        OGCrossSellConfig deserialized = null;
        if (xmlStr != null)
        {
            // Deserializing config
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(OGCrossSellConfig));
                XmlReader reader = XmlReader.Create(new StringReader(xmlStr));
                deserialized = (OGCrossSellConfig)serializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                Debug.LogError("[OGCrossSell] :: DeserializeXmlToObject() - exception: " + e.StackTrace + "\n\nFailed to serialize this xml:\n" + xmlStr);
            }   
        }
        return deserialized;
    }

    /// <summary>
    /// With no file, the last write time is DateTime.MinValue, so the config always counts as too
    /// old. Example with 4 hours: a file written 3 hours ago is kept, and one written 5 hours ago
    /// is downloaded again. Local time is used on both sides of the comparison.
    /// </summary>
    private bool IsConfigTooOld()
    {
        DateTime lastModified = DateTime.MinValue;
        if (File.Exists(ConfigFilePath)) {
            lastModified = File.GetLastWriteTime(ConfigFilePath);
        }

        if ((DateTime.Now) >= (lastModified.AddHours(downloadConfigOnlyAfterXHours)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both lookups return the first case-insensitive sku match, or null when the source or its
    /// list is null.
    /// </summary>
    private CsAppData GetAppDataFromDb(string sku)
    {
        if (db == null || db.appData == null) return null;

        foreach (CsAppData curAppData in db.appData)
        {
            if (string.Equals(sku, curAppData.sku, StringComparison.OrdinalIgnoreCase))
            {
                return curAppData;
            }
        }
        return null;
    }

    private CsAppConfig GetAppConfigFromConfig(string sku)
    {
        if (config == null || config.appConfigs == null) return null;

        foreach (CsAppConfig curAppConfig in config.appConfigs)
        {
            if (string.Equals(sku, curAppConfig.sku, StringComparison.OrdinalIgnoreCase))
            {
                return curAppConfig;
            }
        }
        return null;
    }

    /// <summary>
    /// Each crossPriorities entry has the form "key:sku1,sku2" once spaces are removed. Entries
    /// without exactly one colon are ignored, and a later entry overwrites an earlier one with the
    /// same key. The entry keyed by priorityKey wins over the "*" entry. Example: ["* : A,B",
    /// "keyX: C, D"] with priorityKey keyX gives [C, D], and without a keyX entry it gives [A, B].
    /// Returns null when neither entry exists or an exception occurs.
    /// </summary>
    private List<string> DetermineSkuPriorityFromConfig()
    {
        List<string> priorityList = null;
        try
        {
            if (config == null || config.crossPriorities == null) return null;
            string wildcardValue = null;
            string defaultValue = null;

            string[] pairings = config.crossPriorities;
            foreach (string pairing in pairings)
            {
                string fixedString = pairing.Replace(" ", string.Empty);
                string[] pairingArray = fixedString.Split(':');
                if (pairingArray != null && pairingArray.Length == 2)
                {
                    string curKey = pairingArray[0].Trim();
                    string curValue = pairingArray[1].Trim();
                    if (string.Equals(curKey, DefaultPriorityKeyword, StringComparison.OrdinalIgnoreCase))
                    {
                        wildcardValue = curValue;
                    }
                    else if (string.Equals(curKey, priorityKey, StringComparison.OrdinalIgnoreCase))
                    {
                        defaultValue = curValue;
                    }
                }
            }

            string finalSkuPriorities = wildcardValue;
            if (defaultValue != null)
            {
                finalSkuPriorities = defaultValue;
            }

            if (finalSkuPriorities == null)
            {
                if (m_logEnabled) Debug.LogError("[OGCrossSell] :: GetPriorityList() :: ERROR - Config file doesn't contain any priority list including wildcard *. Kindly check config file.");
                return null;
            }

            priorityList = new List<string>();
            string[] priorityStringList = finalSkuPriorities.Split(',');
            foreach (string priorityItems in priorityStringList)
            {
                priorityList.Add(priorityItems.Trim());
            }
        }
        catch (Exception e)
        {
            if(m_logEnabled) Debug.LogError("[OGCrossSell] Exception caught: " + e);

        }

        return priorityList;
    }

    /// <summary>
    /// The ad's file name (its url) carries the image's hash, so a url without the stored hash
    /// means the config now points at another image.
    /// </summary>
    private bool CheckIfFilenameHasTextInside(string filename, string text)
    {
        return !string.IsNullOrEmpty(filename) && !string.IsNullOrEmpty(text) && filename.Contains(text);
    }

    /// <summary>
    /// Both checks defer to the native helper with the given scheme and package; they differ only
    /// in which scheme the caller passes.
    /// </summary>
    public bool IsAppInstalled(string iOSDeepLink, string androidPackage)
    {
        return TechMgr.NativeHelper.DetectApp(iOSDeepLink, androidPackage);
    }

    public bool IsAppInstalledIndex(string iOSDeepLinkDetect, string androidPackage)
    {
        return TechMgr.NativeHelper.DetectApp(iOSDeepLinkDetect, androidPackage);
    }

    /// <summary>
    /// Sums each non-installed app's remaining impressions, limit minus count, floored at 0. Limits
    /// are refilled only when the sum is 0: each Configured, ReadyToServe or LimitReached app adds
    /// its config rotationLimit, and LimitReached apps become ReadyToServe again. Example: A at 5/5
    /// and B at 4/3 both leave 0, so with config limits 5 and 3 they become 10 and 6. Apps in
    /// PreparingAd count toward the sum but are not refilled.
    /// </summary>
    private void PerformAdRotationCheck()
    {
        try
        {
            if (crossableCsApps != null)
            {
                // Calculate Total Remaining Impression count from all of our AppData
                int totalRemainingImpressionCount = 0;
                foreach (CsApp csApp in crossableCsApps)
                {
                    if (csApp.appData.status != CsAppStatus.Installed) // Don't calculate installed apps.
                    {
                        int remainingImpression = csApp.appData.currentRotationLimit - csApp.appData.impressionCount;
                        if(remainingImpression < 0) remainingImpression = 0; // impression count could be larger than currentRotationLimit, due to some weird conditions. edge case...
                        totalRemainingImpressionCount += remainingImpression;
                    }
                }

                // When this app runs out of it's Ad rotation. Boost them all up!
                if (totalRemainingImpressionCount <= 0)
                {
                    foreach (CsApp csApp in crossableCsApps)
                    {
                        if (csApp.appData.status == CsAppStatus.Configured || csApp.appData.status == CsAppStatus.ReadyToServe || csApp.appData.status == CsAppStatus.LimitReached)
                        {
                            csApp.appData.currentRotationLimit += csApp.appConfig.rotationLimit;
                            if (csApp.appData.status == CsAppStatus.LimitReached)
                            {
                                csApp.appData.status = CsAppStatus.ReadyToServe; // Reset happens when everything reached limit.
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            if(m_logEnabled) Debug.LogError("[OGCrossSell] Exception caught: " + e);
        }
    }
    #endregion

    #region Backdoor
    private void _ShowFullAd()
    {
        ShowFullAd();
        TechMgr.Backdoor.SetStatus("[OGCrossSell] Ad Popped up");
    }

    /// <summary>
    /// Logs a csAppConfig XML fragment built from this app's own keys, with fixed impression and
    /// rotation limits and an empty portrait url and hash left to be filled in.
    /// </summary>
    private void _PrintMyCsConfig()
    {
        Debug.LogFormat("[OGCrossSell] Copy and Paste the following to OGServer Cross Sell Config\n===================================================\n\n  <csAppConfig>\n" +
        "    <sku>"+OGKey.Sku+"</sku>\n    <appTitle>"+OGKey.AppStoreTitle+"</appTitle>\n    <shortAppTitle>"+OGKey.AppShortNameOnDevice+"</shortAppTitle>\n" +
		"    <itunesAppId>"+OGKey.IOSAppID+"</itunesAppId>\n    <androidPackage>"+OGKey.AndroidPackageName+"</androidPackage>\n    <deepLinkScheme>"+OGKey.DeepLinkScheme+"</deepLinkScheme>\n    " +
		"<deepLinkSchemeIOS9Index>"+OGKey.DeepLinkSchemeIOS9Index+"</deepLinkSchemeIOS9Index>\n    <impressionLimit>10000</impressionLimit>\n    <rotationLimit>5</rotationLimit>\n    " +
        "<fullAdPortraitUrl></fullAdPortraitUrl>\n    <fullAdPortraitHash></fullAdPortraitHash>\n  </csAppConfig>\n\n");
    }

    private void _PrintPriority()
    {
        Debug.LogFormat("[ OGCrossSell Priority List ]\n{0}\n", GetAppStatusSummary());
    }

    private void _PrintPriorityConfig()
    {
        Debug.LogFormat("[ OGCrossSell Priority Config ]\n{0}\n", OGTechUtil.ConvertObjectToXmlString (this.crossableCsApps, "List of Crossable Apps (Prioritized)", false));
    }

    private void _PrintCrossSellConfig()
    {
        Debug.LogFormat("[ OGCrossSell ] Current Config: serverApiPath={0}\n============={1}\n", serverApiPath, OGTechUtil.ConvertObjectToXmlString (this.config, "CrossSell Config", false));
    }

    /// <summary>
    /// Deletes the folder holding the config and images plus the stored db, then runs Reset and
    /// Init again. With no config file on disk, config stays null until the download started by
    /// Init completes.
    /// </summary>
    private void _ClearData()
    {
        if (Directory.Exists(CrossSellFolderPath))
        {
            Directory.Delete(CrossSellFolderPath, true);
        }
        TechMgr.Datastore.__DeleteModelFromDisk<OGCrossSellDb>();
        Reset();
        TechMgr.Backdoor.SetStatus("[OGCrossSell] Data Reset.");
        Init();
    }
    /// <summary>
    /// Registers the debug buttons only when both feature flags are on.
    /// </summary>
    public override void _RegisterBackdoor()
    {
        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrossSell) return;

        TechMgr.Backdoor.AddTitle("[ OGCrossSell ]");
        TechMgr.Backdoor.AddButton("Enable/Disable Logs", () => { m_logEnabled = !m_logEnabled; TechMgr.Backdoor.SetStatus("CrossSell Log Enabled = "+m_logEnabled); } );
        TechMgr.Backdoor.AddButton("Show CrossSell Ad", _ShowFullAd);

        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddButton("Download Staging Config", _DownloadStagingConfig);
        TechMgr.Backdoor.AddButton("Download Live Config", _DownloadLiveConfig);

        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddButton("Copy CrossSell Config for Upload", _PrintMyCsConfig);

        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddButton("Print Priority Summary", _PrintPriority);
        TechMgr.Backdoor.AddButton("Print Priority Config", _PrintPriorityConfig);
        TechMgr.Backdoor.AddButton("Print Current CrossSell Config", _PrintCrossSellConfig);

        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddButton("Test CrossSell App Installed Detection", _TestThisAppCrossSellDetection);
        TechMgr.Backdoor.AddButton("Test URL Schemes Dectect Index in ios", _TestThisAppCrossSellDetectionIndex);

        TechMgr.Backdoor.AddButton("Open Deeplink in Browser", _OpenThisAppDeepLink);

        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddSpacing();
        TechMgr.Backdoor.AddButton("Re-Initialize Data", _ClearData);
    }

	#endregion

	#region OnApplicationPause Handler
	/// <summary>
	/// Set and cleared only by OnAppResumeCoroutine; Reset does not touch it.
	/// </summary>
	private bool AppResumeCoroutineLock = false;
	/// <summary>
	/// Only a resume on a device, where pauseStatus is false, starts a refresh, and only after Init
	/// has completed.
	/// </summary>
	public override void _OnApplicationPause(bool pauseStatus)
	{
        if (Application.isEditor) return;

        if (!OGKey.EnableAllTech || !OGKey.EnableOGCrossSell) return;
        if (!initCompleted) return;

		if (!pauseStatus) {
			StartCoroutine(OnAppResumeCoroutine ());
        }
	}
    #endregion
}
