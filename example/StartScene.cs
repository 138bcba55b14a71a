using StandIn;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What Unity would load from the game's first scene, as far as the start touches it: the
    /// Tuner, GameMgr with its Audios and Scenes, the game and home scenes, and the TechMgr start.
    /// </summary>
    public static class StartScene
    {
        public static GameMgr Build()
        {
            Host.Register("OGCrossSellAdPrefab", CrossSellAdPrefab());
            GameObject scene = Host.Create("Scene", null, false);

            Host.Create("Tuner", scene.transform).AddComponent<Tuner>();

            GameObject manager = Host.Create("GameMgr", scene.transform);
            GameMgr gameMgr = manager.AddComponent<GameMgr>();
            gameMgr.Audios = manager.AddComponent<Audios>();
            gameMgr.Scenes = manager.AddComponent<Scenes>();

            gameMgr.TheGameScene = Host.Create("GameScene", scene.transform);
            GameScene gameScene = gameMgr.TheGameScene.AddComponent<GameScene>();
            gameScene.m_canvas = Host.Create("GameCanvas", gameMgr.TheGameScene.transform, false);
            gameScene.gameCanvas = new[] { gameScene.m_canvas, Host.Create("UICanvas", gameMgr.TheGameScene.transform, false) };
            gameScene.CreateLevelPoint = Host.Create("CreateLevelPoint", gameMgr.TheGameScene.transform, false);
            gameScene.LevelMenuBoard = Host.Create("LevelMenuBoard", gameMgr.TheGameScene.transform, false);

            gameMgr.TheHomeScene = Host.Create("HomeScene", scene.transform);
            gameMgr.TheHomeScene.AddComponent<HomeScene>().m_canvas = Host.Create("HomeCanvas", gameMgr.TheHomeScene.transform, false);

            Host.Create("TechMgr", scene.transform).AddComponent<TechMgr.Bootstrap>();
            scene.SetActive(true);
            return gameMgr;
        }

        /// <summary>The cross-sell ad view: its script, and the ad's image, hidden until an ad shows.</summary>
        private static GameObject CrossSellAdPrefab()
        {
            GameObject prefab = Host.Prefab("OGCrossSellAdPrefab");
            OGCrossSellPrefabScript view = Host.Create("View", prefab.transform).AddComponent<OGCrossSellPrefabScript>();
            view.adImage = Host.Create("Ad", view.transform, false).AddComponent<UnityEngine.UI.Image>();
            return prefab;
        }
    }
}
