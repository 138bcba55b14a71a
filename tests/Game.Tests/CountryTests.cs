/*
 * Tests the Geoip country detection against a local server that the service's host is mapped to. A
 * first detection queries it and stores the country, a later start answers from the stored record,
 * and failures keep what was stored. The constructor maps the host before any test runs and
 * Dispose stops the server.
 */
using System.Linq;
using Example;
using StandIn;
using TechMgr;
using Xunit;

namespace Game.Tests
{
    public class CountryTests : World
    {
        readonly LocalServer geoip;
        (bool success, string iso, string geonameId, GeoipData.Names names) answer;

        public CountryTests()
        {
            geoip = new LocalServer(request => (200, StartTests.Country));
            LocalServer.Map(("geoip.maxmind.com", geoip));
        }

        public override void Dispose()
        {
            geoip.Dispose();
            base.Dispose();
        }

        void Detect()
        {
            // Cleared first so answer.iso is null until the callback runs; the failure path passes
            // an empty iso rather than null, so the wait ends either way, within 5 seconds.
            answer = default;
            Geoip.DetectCountry((success, iso, id, names) => answer = (success, iso, id, names));
            Host.Until(() => answer.iso != null, 5f);
        }

        void Restart()
        {
            // A fresh run and start scene, so the next detection can only use what the earlier run
            // saved.
            NewRun();
            StartScene.Build();
            Host.Frame(3);
        }

        [Fact]
        public void The_first_detection_asks_the_service_and_saves_the_country_the_next_start_answers_from_it()
        {
            StartScene.Build();
            Host.Frame(3);
            Detect();
            Assert.True(answer.success);
            Assert.Equal("JP", answer.iso);
            Assert.Equal("1861060", answer.geonameId);
            Assert.Equal("日本", answer.names.zh_CN);
            Assert.Equal("Japão", answer.names.pt_BR);

            Restart();
            // Counted after the restart: the same count after the second detection shows it was
            // answered from the saved record, not the service.
            int asked = geoip.Requests.Count;
            Detect();
            Assert.True(answer.success);
            Assert.Equal("Japan", answer.names.en);
            Assert.Equal(asked, geoip.Requests.Count);
        }

        [Fact]
        public void A_network_error_answers_failure_with_the_stored_fields()
        {
            // A 503 makes detection fail; with nothing stored yet the callback still gets an empty
            // iso and non-null names.
            geoip.Answer = request => (503, "busy");
            StartScene.Build();
            Host.Frame(3);
            Detect();
            Assert.False(answer.success);
            Assert.Equal(string.Empty, answer.iso);
            Assert.NotNull(answer.names);
        }

        [Fact]
        public void An_answer_without_iso_code_fails_and_leaves_the_stored_country()
        {
            // FR is saved before the run so the test can show that an answer without iso_code
            // leaves it in place, both in the callback and on disk.
            Datastore.GetModel<GeoipDb>().country.iso_code = "FR";
            Datastore.SaveModelToDisk<GeoipDb>();
            geoip.Answer = request => (200, "{\"country\":{\"names\":{\"en\":\"Nowhere\"}}}");
            Restart();
            Detect();
            Assert.False(answer.success);
            Assert.Equal("FR", answer.iso);
            Datastore.LoadModelsFromDisk();
            Assert.Equal("FR", Datastore.GetModel<GeoipDb>().country.iso_code);
            Assert.False(Datastore.GetModel<GeoipDb>().isDetectSuccess);
        }

        [Fact]
        public void The_debug_panel_buttons_toggle_logs_print_the_record_and_detect()
        {
            StartScene.Build();
            Host.Frame(3);
            Backdoor.Authorize();
            Backdoor.Press("[ OGGeoip ]", "Enable/Disable Logs");
            Assert.Equal("Geoip LogEnabled = True", Backdoor.Status);
            Backdoor.Press("[ OGGeoip ]", "Detect Country");
            Host.Until(() => Backdoor.Status == "Detect Done", 5f);
            Assert.Contains(Host.Logs, line => line.Contains("DetectCountry isDetectSuccess True") && line.Contains("iso_code JP"));
            Backdoor.Press("[ OGGeoip ]", "Print GeoipDb");
            Assert.Equal("Print GeoipDb", Backdoor.Status);
            Assert.Contains(Host.Logs, line => line.Contains("names.pt_BR Japão"));
        }
    }
}
