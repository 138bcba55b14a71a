using System;
using StandIn;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty world with its own save folder.</summary>
    public abstract class World : IDisposable
    {
        protected readonly string SaveFolder;

        protected World()
        {
            SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
            NewRun();
        }

        /// <summary>A new start of the app on the same device: the world and the statics as a fresh process has them, the saves kept.</summary>
        protected static void NewRun()
        {
            Host.Reset();
            TechMgr.Datastore.LoadModelsFromDisk();
            TechMgr.Backdoor.Reset();
            // A new start of the app: the remote config is read again as a new process reads it.
            System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            typeof(TechMgr.Remote).GetField("s_config", hidden).SetValue(null, typeof(TechMgr.Remote).GetMethod("LoadKeptConfig", hidden).Invoke(null, null));
            TechMgr.Remote.onRemoteConfigRefreshedDelegate = null;
            GameScene.changing = false;
            GameScene.isInLevelMode = true;
            GameScene.GameOver = true;
            GameScene.oneStageAttempNumber = 0;
            GameScene.oneStageAnyliticsAttempNumber = 0;
            GameScene.straightWinNumber = 0;
            GameScene.addUpAttempNumber = 0;
            CreateLevel.ifLevelUpStall = false;
        }

        public virtual void Dispose()
        {
            Assert.Empty(Host.Errors);
            if (System.IO.Directory.Exists(SaveFolder)) System.IO.Directory.Delete(SaveFolder, true);
        }
    }
}
