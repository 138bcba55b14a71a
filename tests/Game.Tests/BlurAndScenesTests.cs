/*
 * Drives two camera-side components through the host and checks what it recorded: the Bland blur's
 * blits in a frame, and the Scenes manager building a scene from a registered prefab, closing it
 * and showing it hidden. Each test creates objects with Host, advances frames, then reads the
 * host's records or the scene graph.
 */
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BlurAndScenesTests : World
    {
        [Fact]
        public void The_blur_runs_its_passes_with_the_current_settings_when_the_shader_is_supported()
        {
            GameObject camera = Host.Create("MainCamera");
            camera.AddComponent<Camera>();
            Bland blur = camera.AddComponent<Bland>();
            blur.shader = new Shader();
            Bland.BlurRadius = 2;
            Bland.downSample = 3;
            Bland.iteration = 2;
            Host.Frame();
            // Traced: one copy of the 1080x1920 screen, then at 135x240 (an eighth each way for
            // downSample 3) a vertical and a horizontal pass with offset BlurRadius 2 for each of
            // the 2 iterations, then a closing copy, six blits in all.
            Assert.Equal(new[] { "1080x1920 copy", "135x240 _offsets=(0,2,0,0)", "135x240 _offsets=(2,0,0,0)", "135x240 _offsets=(0,2,0,0)", "135x240 _offsets=(2,0,0,0)", "135x240 copy" }, Host.Blits);

            blur.enabled = false;
            Host.Frame();
            // Disabling the blur adds no blits on the next frame, so the count stays at six.
            Assert.Equal(6, Host.Blits.Count);

            NewRun();
            camera = Host.Create("MainCamera");
            camera.AddComponent<Camera>();
            // A Shader built with false counts as unsupported, so the blur blits nothing.
            camera.AddComponent<Bland>().shader = new Shader(false);
            Host.Frame();
            Assert.Empty(Host.Blits);
        }

        [Fact]
        public void The_scene_manager_shows_a_scene_from_its_prefab_and_removes_the_others()
        {
            GameObject camera = Host.Create("MainCamera");
            // Camera.main finds the camera by this tag, and the scene's canvas is expected to get
            // that camera.
            camera.transform.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Scenes scenes = Host.Create("Scenes").AddComponent<Scenes>();
            GameObject other = Host.Create("GameScene");
            other.AddComponent<GameScene>().m_canvas = Host.Create("GameCanvas", other.transform);
            GameObject prefab = Host.Prefab("HomeScene");
            HomeScene home = GameWorld.Fill(prefab.AddComponent<HomeScene>());
            // The canvas starts inactive in the prefab, so the activeSelf check below shows the
            // scene manager switched it on.
            home.m_canvas = Host.Create("HomeCanvas", prefab.transform, false);
            home.m_canvas.AddComponent<Canvas>();
            Host.Register("Prefabs/Scenes/HomeScene", prefab);

            scenes.GoToScene<HomeScene>();
            Host.Frame(5);
            HomeScene shown = Object.FindObjectOfType<HomeScene>();
            Assert.True(shown.m_canvas.activeSelf);
            Assert.Same(Camera.main, shown.m_canvas.GetComponent<Canvas>().worldCamera);
            // Compared with == so Unity's null check applies: the scene that was showing has been
            // destroyed by the switch.
            Assert.True(other == null);

            scenes.CloseScene<HomeScene>();
            Host.Frame();
            Assert.Null(Object.FindObjectOfType<HomeScene>());

            scenes.PopupAndHideScene<HomeScene>();
            Host.Frame(2);
            Assert.False(Object.FindObjectOfType<HomeScene>().m_canvas.activeSelf);
        }
    }
}
