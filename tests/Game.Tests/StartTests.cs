/*
 * Starts the game through StartScene.Build and checks the setup: 16 audio channels, active
 * canvases, the ad rule table, the analytics start line with the saved level, and the country
 * lookup. In the first test the lookup host is mapped to a LocalServer that answers with Country.
 * In the second no server is mapped.
 */
using System;
using System.Linq;
using System.Text;
using Example;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : World
    {
        /// <summary>
        /// This is the JSON body the local server returns for every request. The game is expected
        /// to log its code, JP.
        /// </summary>
        public const string Country = "{\"country\":{\"iso_code\":\"JP\",\"geoname_id\":\"1861060\",\"names\":{\"en\":\"Japan\",\"ja\":\"日本\",\"zh-CN\":\"日本\",\"pt-BR\":\"Japão\"}}}";

        [Fact]
        public void Starting_the_game_sets_up_sound_scene_ad_rule_analytics_and_country()
        {
            using LocalServer geoip = new LocalServer(request => (200, Country));
            // Level 12 is saved before the build, so the analytics start line reports Unlock_Level
            // 12.
            LocalServer.Map(("geoip.maxmind.com", geoip));
            TechMgr.Datastore.GameDb.UnlockedLevel = 12;
            TechMgr.Datastore.SaveModelToDisk<GameDb>();

            GameMgr gameMgr = StartScene.Build();
            Host.Until(() => Host.Logs.Contains("Country Code JP"), 5f);

            Assert.Equal(16, gameMgr.Audios.GetComponentsInChildren<AudioSource>().Length);
            GameScene gameScene = gameMgr.TheGameScene.GetComponent<GameScene>();
            Assert.All(gameScene.gameCanvas, canvas => Assert.True(canvas.activeSelf));
            Assert.True(gameScene.LevelMenuBoard.activeSelf);
            Assert.Equal(new[] { 4, 0, 3, 60, 2, 100 }, Tuner.interstitialShowLogic);
            Assert.Contains("[GameAnalytics] Progression Start App_Open GameMgr_Init Unlock_Level 12", Host.Logs);
            Assert.Contains("Country Code JP", Host.Logs);
            // Single() also requires exactly one lookup request. The header is HTTP Basic: the
            // base64 of id:key built from the OGKey values.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(OGKey.OGGeoipUserID + ":" + OGKey.OGGeoipLicenseKey)),
                geoip.Requests.Single().Headers["Authorization"]);
        }

        [Fact]
        public void With_no_service_reachable_the_start_completes_and_logs_no_country()
        {
            // With nothing mapped the lookup gets no answer. The start still finishes within a
            // second, reports level 0 from the fresh store, logs no country and loads 90 levels.
            GameMgr gameMgr = StartScene.Build();
            Host.Seconds(1f);

            Assert.True(gameMgr.TheGameScene.GetComponent<GameScene>().LevelMenuBoard.activeSelf);
            Assert.Contains("[GameAnalytics] Progression Start App_Open GameMgr_Init Unlock_Level 0", Host.Logs);
            Assert.DoesNotContain(Host.Logs, line => line.StartsWith("Country Code"));
            Assert.Equal(90, Tuner.instance.LevelList.Count);
        }
    }
}
