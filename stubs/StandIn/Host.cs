// The host's side of the stand-in engine (not Unity's API): what Unity's player and editor do
// around the game. The example and the tests use it to build objects, run frames, give input and
// read what the engine recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        public const float FrameStep = 1f / 60f;

        internal static int screenWidth = 1080;
        internal static int screenHeight = 1920;

        /// <summary>Every line written through Debug.Log*.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions thrown by messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> Blits = new List<string>();
        public static bool QuitRequested;
        /// <summary>Apps that the device stand-in (TechMgr.NativeHelper) reports installed.</summary>
        public static List<string> InstalledApps { get { return TechMgr.NativeHelper.installedApps; } }
        /// <summary>Image paths handed to the device's share sheet.</summary>
        public static List<string> Shares { get { return TechMgr.NativeHelper.shares; } }

        /// <summary>Clears the world, the clock, input, records and the random sequence, for a new run or test.</summary>
        public static void Reset()
        {
            Engine.Reset();
            LeanTween.cancelAll();
            Input.pendingKeys.Clear();
            Input.pendingTouches.Clear();
            Input.EndFrame();
            PlayerPrefs.strings.Clear();
            Logs.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            Blits.Clear();
            QuitRequested = false;
            // A fixed seed, so a run plays the same way each time.
            UnityEngine.Random.generator = new System.Random(1);
            TechMgr.Ad.Reset();
            InstalledApps.Clear();
            Shares.Clear();
            screenWidth = 1080;
            screenHeight = 1920;
        }

        public static float Now { get { return Time.time; } }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        /// <summary>Runs frames for this much game time, or until Application.Quit.</summary>
        public static void Seconds(float seconds)
        {
            double end = Engine.time + seconds - FrameStep / 2;
            while (Engine.time < end && !QuitRequested) Engine.Frame();
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the time given.</summary>
        public static bool Until(Func<bool> condition, float maxSeconds = 30f)
        {
            double end = Engine.time + maxSeconds;
            while (!condition())
            {
                if (Engine.time >= end) return false;
                Engine.Frame();
            }
            return true;
        }

        /// <summary>A game object in the scene, under a parent or at the root.</summary>
        public static GameObject Create(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.m_activeSelf = active;
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A prefab: an object kept out of the scene, for Instantiate and Resources.Load.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        public static void Register(string path, UnityEngine.Object resource)
        {
            Engine.resources[path] = resource;
        }

        public static void SetScreen(int width, int height)
        {
            screenWidth = width;
            screenHeight = height;
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        /// <summary>One touch during the next frame.</summary>
        public static void Touch(TouchPhase phase, Vector2 position)
        {
            Input.pendingTouches.Add(new UnityEngine.Touch { m_phase = phase, m_position = position });
        }

        /// <summary>A tap on a button, as the event system delivers it.</summary>
        public static void Click(Button button)
        {
            if (button.interactable) button.onClick.Invoke();
        }

        /// <summary>A pointer going down on an object with an EventTrigger.</summary>
        public static void PointerDown(EventTrigger trigger)
        {
            foreach (EventTrigger.Entry entry in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerDown).ToArray())
            {
                entry.callback.Invoke(new BaseEventData());
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause to every script.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.isLive) go.SendMessage("OnApplicationPause", paused);
            }
        }
    }
}
