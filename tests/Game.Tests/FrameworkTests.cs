/*
 * Drives the game's framework services end to end against local HTTP servers: remote config
 * refresh and persistence, the analytics upload on a win, cloud data posts and the debug panel.
 * Each test maps its servers with LocalServer.Map before building the start scene with
 * StartScene.Build. It then advances the host by frames or seconds and inspects the requests each
 * server recorded. It also reads the shared static state in Remote, Datastore and Backdoor. NewRun
 * is called to begin another start within one test, so that start sees only what was kept.
 */
using System;
using System.Linq;
using System.Threading;
using Example;
using StandIn;
using TechMgr;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Inherits World, whose NewRun the first test calls to begin a second start after the server
    /// mapping is cleared.
    /// </summary>
    public class FrameworkTests : World
    {
        /// <summary>
        /// The version and crossCellRate change from call to call, while the interstitial rule and
        /// the in-review version list stay fixed so tests can check they were parsed. A refresh
        /// takes the config only when its version is higher than the current ConfigVersion.
        /// </summary>
        static string RemoteConfig(int version, int crossCellRate)
        {
            return "<RemoteConfig><ConfigVersion>" + version + "</ConfigVersion><crossCellRate>" + crossCellRate
                + "</crossCellRate><AdInterstitialShowLogic>{1,0,1,10,1,20}</AdInterstitialShowLogic>"
                + "<InReviewAppVersionsAndroid>{6.9, 17.0}</InReviewAppVersionsAndroid></RemoteConfig>";
        }

        [Fact]
        public void A_newer_remote_config_replaces_the_config_makes_cross_sell_fetch_again_and_is_kept_for_the_next_start()
        {
            // Reading the current version means the served config is always newer than whatever
            // config is built in or kept.
            int version = Remote.Config.ConfigVersion;
            string remote = RemoteConfig(version + 1, 55);
            using LocalServer server = new LocalServer(request => request.Path == "/api/v4/Config/icepop" ? (200, remote) : (404, ""));
            LocalServer.Map(("game-server.example", server));
            // Null means the refresh event has not fired. The handler is attached only after the
            // start-up fetch, so only the explicit refreshes below can set it.
            bool? raised = null;
            GameMgr gameMgr = StartScene.Build();
            // Ten frames let the start-up fetch finish and apply version + 1 with rate 55.
            Host.Frame(10);
            Remote.onRemoteConfigRefreshedDelegate += isNew => raised = isNew;
            Assert.Equal(55, Remote.Config.crossCellRate);
            Assert.Equal("{1,0,1,10,1,20}", Remote.Config.AdInterstitialShowLogic);
            // The built-in list holds this build's 7.0; the server's {6.9, 17.0} does not.
            Assert.True(new RemoteConfig().InReview);
            // The served in-review list replaces the built-in one, so the current build no longer
            // counts as in review.
            Assert.False(Remote.Config.InReview);

            remote = RemoteConfig(version + 2, 60);
            // Counted before the refresh, so a newer config must add exactly one cross-sell
            // request.
            int crossSellFetches = server.Requests.Count(r => r.Path.EndsWith("cross_sell"));
            Bootstrap start = UnityEngine.Object.FindObjectOfType<Bootstrap>();
            // Refresh is a coroutine and needs a live MonoBehaviour to run on, so the scene's
            // Bootstrap runs it.
            start.StartCoroutine(Remote.Refresh());
            Host.Frame(10);
            Assert.True(raised);
            Assert.Equal(60, Remote.Config.crossCellRate);
            Assert.Equal(crossSellFetches + 1, server.Requests.Count(r => r.Path.EndsWith("cross_sell")));

            raised = null;
            // This serves the same version (version + 2) with a different rate. Because it is not
            // newer, the event fires with false and the rate stays 60.
            remote = RemoteConfig(version + 2, 70);
            start.StartCoroutine(Remote.Refresh());
            Host.Frame(3);
            Assert.False(raised);
            Assert.Equal(60, Remote.Config.crossCellRate);

            // The next start, with no server: the kept config and its ad rule.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
            // With the host map cleared, this start cannot reach the server, so rate 60 and the ad
            // rule can only come from the config kept earlier.
            NewRun();
            StartScene.Build();
            Host.Frame(3);
            Assert.Equal(60, Remote.Config.crossCellRate);
            // The kept brace list {1,0,1,10,1,20} is parsed into six integers.
            Assert.Equal(new[] { 1, 0, 1, 10, 1, 20 }, Tuner.interstitialShowLogic);
        }

        [Fact]
        public void A_won_level_uploads_its_analytics_and_a_disabled_switch_sends_nothing()
        {
            using LocalServer analytics = new LocalServer(request => (200, "ok"));
            LocalServer.Map(("game-analytics.example", analytics));
            GameMgr gameMgr = StartScene.Build();
            Host.Frame(2);
            GameDb db = Datastore.GameDb;
            // The win below is recorded for GameLevel 3, and the upload reports UnlockedLevel 4 as
            // highestLevel.
            db.BuildAnalyticsList();
            db.GameLevel = 3;
            db.UnlockedLevel = 4;

            gameMgr.TheGameScene.GetComponent<GameScene>().saveWinData();
            // The test waits up to 5000 ms with SpinUntil instead of advancing frames, and exactly
            // one upload must arrive.
            Assert.True(SpinWait.SpinUntil(() => analytics.Requests.Count == 1, 5000));
            LocalServer.Request upload = analytics.Requests.Single();
            Assert.Equal(OGKey.OGAnalyticsApiKey, upload.Headers["api_key"]);
            // Carriage returns are stripped so the indented XML matches whichever line ending it
            // was written with. This level expects one first-pass retry and one pass.
            Assert.Contains("<levelNumber>3</levelNumber>\n      <retryFirstPass>1</retryFirstPass>\n      <retrySubsequentPass>0</retrySubsequentPass>\n      <passedCount>1</passedCount>", upload.Body.Replace("\r", ""));
            Assert.Contains("<highestLevel>4</highestLevel>", upload.Body);

            // The switch lives on the shared Remote.Config, so the finally restores it. After 300
            // ms only the first request may still exist.
            Remote.Config.OGAnalyticsEnable = false;
            try
            {
                gameMgr.TheGameScene.GetComponent<GameScene>().saveWinData();
                System.Threading.Thread.Sleep(300);
                Assert.Single(analytics.Requests);
            }
            finally
            {
                Remote.Config.OGAnalyticsEnable = true;
            }
        }

        [Fact]
        public void A_cloud_data_request_posts_its_fields_calls_back_and_is_gone()
        {
            using LocalServer server = new LocalServer(request => request.Path == "/api/v4/x" ? (200, "saved") : (500, "broken"));
            LocalServer.Map(("game-server.example", server));
            (string error, string text) answer = (null, null);
            // The key/value form is sent form-encoded as key=k&value=v.
            NOGCloudData.Request request = NOGCloudData.Request.Create("k", "v");
            request.Post("/x", (error, text) => answer = (error, text));
            // Until advances the host for up to 5 seconds until the callback sets text. One more
            // frame follows before the request object is checked.
            Host.Until(() => answer.text != null, 5f);
            Host.Frame();

            LocalServer.Request received = server.Requests.Single();
            Assert.Equal("POST", received.Method);
            Assert.Equal(OGKey.OGServerApiKey, received.Headers["api_key"]);
            Assert.Equal("key=k&value=v", received.Body);
            Assert.Null(answer.error);
            Assert.Equal("saved", answer.text);
            // The reference is never reassigned, so this passes only through an overloaded
            // equality that reports the request as gone after its callback.
            Assert.True(request == null);

            answer = (null, null);
            // Any path other than /api/v4/x gets 500, and the error string passed to the callback
            // starts with that status.
            NOGCloudData.Request.Create("{\"a\":1}").Post("/y", (error, text) => answer = (error, text));
            Host.Until(() => answer.text != null, 5f);
            Assert.StartsWith("500", answer.error);
        }

        [Fact]
        public void The_debug_panel_shows_each_parts_buttons_once_authorized()
        {
            GameMgr gameMgr = StartScene.Build();
            Host.Frame(2);
            // The group is created inactive, so the Enable and Disable buttons below show a real
            // change in activeSelf.
            GameScene.instance.CheatButtonGroup = Host.Create("CheatButtonGroup", null, false);
            // Nothing is listed until Authorize is called.
            Assert.Empty(Backdoor.Items);

            Backdoor.Authorize();
            // Group headers are the items starting with "[", one per part, compared in this exact
            // order.
            Assert.Equal(new[] { "[ OGGeoip ]", "[ OGCrossSell ]", "[ OGCrashlytics ]", "[ GameMgr ]" }, Backdoor.Items.Where(item => item.StartsWith("[")));
            Backdoor.Press("[ GameMgr ]", "EnableButton");
            Assert.True(GameScene.instance.CheatButtonGroup.activeSelf);
            Backdoor.Press("[ GameMgr ]", "DisableButton");
            Assert.False(GameScene.instance.CheatButtonGroup.activeSelf);
            // The crash button throws InvalidOperationException and still leaves its crash line in
            // the host log.
            Assert.Throws<InvalidOperationException>(() => Backdoor.Press("[ OGCrashlytics ]", "Test Crash"));
            Assert.Contains("[Crashlytics] Crash", Host.Logs);

            // Status keeps only the last value set.
            Backdoor.SetStatus("one");
            Backdoor.SetStatus("two");
            Assert.Equal("two", Backdoor.Status);
            Backdoor.DisableKnob();
            Assert.False(Backdoor.IsKnobEnabled);
            Backdoor.EnableKnob();
            Assert.True(Backdoor.IsKnobEnabled);
        }
    }
}
