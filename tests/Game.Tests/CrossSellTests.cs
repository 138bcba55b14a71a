/*
 * Tests OGCrossSell against a local game server: the config fetch and its saving, the merge of
 * this app's priority list into the crossable apps, rotation limits carried over from saved
 * records, the ad image download and hash check, the ad view's buttons and the installed-app check
 * on resume. The server answers the config path with the config field, serves what tests put in
 * server.Files and gives 404 otherwise. Tests change config or saved records before Start, which
 * builds the start scene and takes the OGCrossSell instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using StandIn;
using TechMgr;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CrossSellTests : World
    {
        readonly LocalServer server;
        /// <summary>
        /// Two priority lists, the wildcard * and one for icepop; the merge test shows the icepop
        /// list is the one used. appnone has no entry in appConfigs.
        /// </summary>
        string config = Config("<string>*: appa, appb</string><string>icepop: icepop, appb, appc, appa, appnone</string>");
        OGCrossSell crossSell;

        public CrossSellTests()
        {
            server = new LocalServer(request => request.Path.EndsWith("/Config/cross_sell") ? (200, config) : (404, ""));
            LocalServer.Map(("game-server.example", server));
        }

        public override void Dispose()
        {
            server.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// A 4x2 PNG and the lower-case hex MD5 of its bytes; App puts the hash both in the ad's
        /// file name and in fullAdPortraitHash, so a served image can be checked against it.
        /// </summary>
        static readonly byte[] AdImage = new Texture2D(4, 2, TextureFormat.RGB24, false).EncodeToPNG();
        static readonly string AdHash = System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(AdImage));

        static string App(string sku, int rotationLimit)
        {
            return "<csAppConfig><sku>" + sku + "</sku><appTitle>" + sku + "</appTitle><androidPackage>com.example." + sku + "</androidPackage>"
                + "<deepLinkScheme>" + sku + "://</deepLinkScheme><rotationLimit>" + rotationLimit + "</rotationLimit>"
                + "<fullAdPortraitUrl>http://game-server.example/ads/" + sku + "_" + AdHash + ".png</fullAdPortraitUrl>"
                + "<fullAdPortraitHash>" + AdHash + "</fullAdPortraitHash></csAppConfig>";
        }

        static string Config(string priorities)
        {
            return "<OGCrossSellConfig><configVersion>2</configVersion><configSource>live</configSource><crossPriorities>" + priorities
                + "</crossPriorities><appConfigs>" + App("appa", 3) + App("appb", 2) + App("appc", 4) + App("icepop", 5) + "</appConfigs></OGCrossSellConfig>";
        }

        string ConfigFile { get { return Path.Combine(SaveFolder, "CrossSell", "OGCrossSellConfig.xml"); } }

        void Start()
        {
            StartScene.Build();
            // Ten frames give the startup and the config fetch time to complete before the
            // instance is taken.
            Host.Frame(10);
            crossSell = Object.FindObjectOfType<OGCrossSell>();
        }

        static void Save(params CsAppData[] apps)
        {
            OGCrossSellDb db = Datastore.GetModel<OGCrossSellDb>();
            db.dbCrossSellDsVersion = 3;
            db.appData.AddRange(apps);
            // Written to disk so the next Start reads these records as the ones saved earlier.
            Datastore.SaveModelToDisk<OGCrossSellDb>();
        }

        [Fact]
        public void Init_fetches_saves_and_merges_the_config_by_this_skus_priorities()
        {
            Start();
            LocalServer.Request fetch = server.Requests.First(request => request.Path.EndsWith("cross_sell"));
            Assert.Equal("/api/v4/Config/cross_sell", fetch.Path);
            Assert.Equal(OGKey.OGServerApiKey, fetch.Headers["api_key"]);
            Assert.StartsWith("OG ", fetch.Headers["Authorization"]);
            Assert.Equal(config, File.ReadAllText(ConfigFile));
            // Worked: the icepop list is icepop, appb, appc, appa, appnone; without icepop and
            // appnone, which has no config, it leaves appb, appc, appa, and appc keeps its
            // configured limit of 4.
            Assert.Equal(new[] { "appb", "appc", "appa" }, crossSell.crossableCsApps.Select(app => app.appData.sku));
            Assert.Equal(4, crossSell.crossableCsApps[1].appData.currentRotationLimit);
            // The saved record holds the same three apps.
            Assert.Equal(3, Datastore.GetModel<OGCrossSellDb>().appData.Count);
        }

        [Fact]
        public void Without_a_list_for_this_sku_the_wildcard_list_is_used()
        {
            // No icepop entry, so the wildcard list appa, appb applies, even though appc is listed
            // for another sku.
            config = Config("<string>*: appa, appb</string><string>other: appc</string>");
            Start();
            Assert.Equal(new[] { "appa", "appb" }, crossSell.crossableCsApps.Select(app => app.appData.sku));
        }

        [Fact]
        public void A_stored_rotation_limit_only_grows_and_used_up_rotations_are_boosted()
        {
            Save(new CsAppData { sku = "appb", currentRotationLimit = 10 }, new CsAppData { sku = "appa", currentRotationLimit = 1 });
            Start();
            Dictionary<string, int> limits = crossSell.crossableCsApps.ToDictionary(app => app.appData.sku, app => app.appData.currentRotationLimit);
            // Worked: appb's saved 10 beats its configured 2 and is kept, while appa's saved 1 is
            // raised to its configured 3.
            Assert.Equal(10, limits["appb"]);
            Assert.Equal(3, limits["appa"]);

            NewRun();
            // Each app's impressions now equal its limit, so every rotation counts as used up.
            foreach (CsAppData app in Datastore.GetModel<OGCrossSellDb>().appData) app.impressionCount = app.currentRotationLimit;
            Datastore.SaveModelToDisk<OGCrossSellDb>();
            Start();
            limits = crossSell.crossableCsApps.ToDictionary(app => app.appData.sku, app => app.appData.currentRotationLimit);
            // Worked: each used-up limit gains its configured limit, appb 10 + 2 = 12 and appa 3 +
            // 3 = 6.
            Assert.Equal(12, limits["appb"]);
            Assert.Equal(6, limits["appa"]);
        }

        [Fact]
        public void An_app_found_installed_on_resume_is_marked_its_image_deleted_and_reported()
        {
            Start();
            string image = Path.Combine(SaveFolder, "CrossSell", "appc.png");
            // A file named as appc's ad image and saved with its record, so its deletion can be
            // checked.
            File.WriteAllBytes(image, new byte[] { 1 });
            crossSell.crossableCsApps.Single(app => app.appData.sku == "appc").appData.fullAdFilename = "appc.png";
            Datastore.SaveModelToDisk<OGCrossSellDb>();
            List<CsApp> reported = null;
            crossSell.onAppInstalledDelegate = apps => reported = apps;
            // The package name comes from App's androidPackage; the pause and resume below are
            // when OGCrossSell is expected to find it installed.
            Host.InstalledApps.Add("com.example.appc");

            Host.ApplicationPause(true);
            Host.ApplicationPause(false);
            Host.Frame(5);

            CsApp installed = Assert.Single(reported);
            Assert.Equal("appc", installed.appData.sku);
            Assert.Equal(CsAppStatus.Installed, installed.appData.status);
            Assert.False(File.Exists(image));
        }

        [Fact]
        public void A_configured_apps_ad_is_downloaded_checked_and_shown_and_its_buttons_open_the_store_and_call_back()
        {
            // Served at the exact path in appb's fullAdPortraitUrl, with bytes whose hash matches
            // the config.
            server.Files["/ads/appb_" + AdHash + ".png"] = AdImage;
            Start();
            OGCrossSellPrefabScript view = crossSell.prefabController;
            Assert.False(view.adImage.gameObject.activeSelf);
            string popped = null, crossed = null;
            crossSell.onAdPopupDelegate = sku => popped = sku;
            crossSell.onCrossButtonClickedDelegate = sku => crossed = sku;

            // appb is first in the merged list, so it is the app whose ad pops up.
            Assert.True(CrossSell.ShowFullAd());
            Assert.Equal("appb", popped);
            Assert.True(view.adImage.gameObject.activeSelf);
            Assert.Equal(AdImage, view.adImage.sprite.texture.EncodeToPNG());
            view.TickButton();
            Assert.False(view.adImage.gameObject.activeSelf);
            crossSell.TickButtonClicked();
            // The store link is built from appb's androidPackage.
            Assert.Contains("market://details?id=com.example.appb", Host.OpenedUrls);
            Datastore.LoadModelsFromDisk();
            Assert.Equal("appb", Datastore.GetModel<OGCrossSellDb>().clickedYesStrings);
            // Read back from disk: the click and one impression were saved.
            Assert.Equal(1, Datastore.GetModel<OGCrossSellDb>().appData.Single(app => app.sku == "appb").impressionCount);

            Assert.True(CrossSell.ShowFullAd());
            // A second showing, closed with the cross button this time.
            view.CrossButton();
            Assert.Equal("appb", crossed);
            Assert.False(view.adImage.gameObject.activeSelf);
        }

        [Fact]
        public void An_image_whose_hash_differs_from_the_configs_is_not_served()
        {
            // A 2x2 image under the name carrying the 4x2 image's hash, so the downloaded bytes do
            // not match fullAdPortraitHash.
            server.Files["/ads/appb_" + AdHash + ".png"] = new Texture2D(2, 2, TextureFormat.RGB24, false).EncodeToPNG();
            Start();
            Assert.Contains(server.Requests, request => request.Path.StartsWith("/ads/appb_"));
            // The app stays in PreparingAd after the failed check, so no ad can be shown.
            Assert.Equal(CsAppStatus.PreparingAd, crossSell.crossableCsApps.Single(app => app.appData.sku == "appb").appData.status);
            Assert.False(CrossSell.ShowFullAd());
        }

        [Fact]
        public void A_disabled_full_ad_is_saved_and_no_longer_shown()
        {
            Start();
            crossSell.DisableFullAd();
            Datastore.LoadModelsFromDisk();
            Assert.True(Datastore.GetModel<OGCrossSellDb>().isDisableFullAd);
            Assert.False(CrossSell.ShowFullAd());
        }

        [Fact]
        public void An_unchanged_download_leaves_the_file_and_re_initializing_starts_again()
        {
            Start();
            System.DateTime written = new System.DateTime(2026, 1, 1);
            // A fixed timestamp that only changes if the file is written again.
            File.SetLastWriteTime(ConfigFile, written);
            Backdoor.Authorize();
            Backdoor.Press("[ OGCrossSell ]", "Download Live Config");
            Host.Until(() => Backdoor.Status == "Cross Sell Config Downloaded", 5f);
            // The downloaded config equals the saved one, so the file is left as it was.
            Assert.Equal(written, File.GetLastWriteTime(ConfigFile));

            int fetches = server.Requests.Count(request => request.Path.EndsWith("cross_sell"));
            Backdoor.Press("[ OGCrossSell ]", "Re-Initialize Data");
            Assert.Equal("[OGCrossSell] Data Reset.", Backdoor.Status);
            Host.Frame(10);
            // Re-initializing fetches the config once more and rewrites the file, and the merge
            // again gives three apps.
            Assert.Equal(fetches + 1, server.Requests.Count(request => request.Path.EndsWith("cross_sell")));
            Assert.NotEqual(written, File.GetLastWriteTime(ConfigFile));
            Assert.Equal(3, crossSell.crossableCsApps.Count);
        }
    }
}
