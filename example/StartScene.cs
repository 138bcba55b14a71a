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
            Host.Register("OGCrossSellAdPrefab", Prefab<OGCrossSellPrefabScript>("OGCrossSellAdPrefab"));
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

        private static GameObject Prefab<T>(string name) where T : Component
        {
            GameObject prefab = Host.Prefab(name);
            Host.Create("View", prefab.transform).AddComponent<T>();
            return prefab;
        }
    }
}
