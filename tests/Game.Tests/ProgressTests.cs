/*
 * Checks how GameDb is kept through Datastore. Values saved and then reloaded come back in a new
 * instance. A fresh store holds the constructor defaults. Saving one model type does not write
 * another model's unsaved changes.
 */
using TechMgr;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests : World
    {
        [Fact]
        public void Progress_saved_in_one_run_is_there_in_the_next()
        {
            GameDb db = Datastore.GameDb;
            db.UnlockedLevel = 12;
            db.LiqueurOpen[1] = 2;
            db.levelList.Add(new GameDb.gameData { levelNumber = 4, passedCount = 1 });
            Datastore.SaveModelToDisk<GameDb>();

            Datastore.LoadModelsFromDisk();
            GameDb next = Datastore.GameDb;
            // The reload builds a new GameDb, so each value below is read from disk. The 20 and 3
            // list sizes are constructor defaults that survive the round trip.
            Assert.NotSame(db, next);
            Assert.Equal(12, next.UnlockedLevel);
            Assert.Equal(2, next.LiqueurOpen[1]);
            Assert.Equal(1, next.levelList[0].passedCount);
            Assert.Equal(20, next.createBossCount.Count);
            Assert.Equal(3, next.LevelUpPoint.Count);
        }

        [Fact]
        public void A_fresh_install_starts_from_the_constructor_values()
        {
            GameDb db = Datastore.GameDb;
            Assert.True(db.isVirginDb);
            Assert.True(db.preGame);
            Assert.Equal(0, db.UnlockedLevel);
            Assert.Equal(new[] { 2, 9, 19, 29, 39, 49, 59, 74, 89 }, db.BossPlace);
            Assert.Equal(0.7f, db.endlessGiftRate);
            Assert.Empty(db.levelList);
        }

        [Fact]
        public void A_model_saved_by_one_plugin_leaves_the_others_as_saved()
        {
            Datastore.GameDb.UnlockedLevel = 7;
            Datastore.SaveModelToDisk<GameDb>();
            Datastore.GetModel<GeoipDb>().isDetectSuccess = true;
            // Level 8 is set, but only GeoipDb is saved after it. The reload therefore shows the
            // level 7 that was saved with GameDb, together with the GeoipDb flag.
            Datastore.GameDb.UnlockedLevel = 8;
            Datastore.SaveModelToDisk<GeoipDb>();

            Datastore.LoadModelsFromDisk();
            Assert.Equal(7, Datastore.GameDb.UnlockedLevel);
            Assert.True(Datastore.GetModel<GeoipDb>().isDetectSuccess);
        }
    }
}
