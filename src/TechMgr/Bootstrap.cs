/*
 * Start sets platform values and loads saved models before anything else, so they are in place
 * before Update first adds to Stats.db. After that it adds the plugins that OGKey allows, starts
 * the remote config fetch and initialises GameMgr. AddPlugin fills m_plugins only during Start,
 * and that list is the only place pause events go. A pause is also when the models are written
 * back to disk, including the running time that Update has been adding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TechMgr
{
    /// <summary>
    /// Starts the framework and the game: platform values, saved models, the plugins that OGKey
    /// allows (their backdoor buttons wait for the debug panel), the remote config, then GameMgr.
    /// Forwards app pause and resume to the plugins and counts the app's running time.
    /// </summary>
    public class Bootstrap : MonoBehaviour
    {
        private readonly List<BasePlugin> m_plugins = new List<BasePlugin>();
        private float m_lastTime;

        private void Start()
        {
            OGKey.SetPlatformValues();
            Datastore.LoadModelsFromDisk();
            // The clock is seeded here so the first Update adds only the time since Start; for
            // example, Start at 3.0 and a first frame at 3.02 adds 0.02.
            m_lastTime = Time.time;

            // With EnableAllTech off, no plugin is added and no remote fetch runs, so m_plugins
            // stays empty and a pause only saves the models.
            if (OGKey.EnableAllTech)
            {
                if (OGKey.EnableOGGeoip)
                {
                    Geoip.plugin = AddPlugin<OGGeoip>();
                }
                if (OGKey.EnableOGCrossSell)
                {
                    CrossSell.plugin = AddPlugin<OGCrossSell>();
                }
                if (OGKey.EnableOGCrashlytics)
                {
                    // The Crashlytics and analytics plugins are held only in m_plugins; no static
                    // field is set for them.
                    AddPlugin<OGCrashlytics>();
                }
                if (OGKey.EnableOGGoogleAnalytics)
                {
                    AddPlugin<OGGoogleAnalytics>();
                }
                StartCoroutine(Remote.Refresh());
            }

            // GameMgr is initialised whether or not any plugin was added.
            Singleton<GameMgr>.Instance.Init();
        }

        private T AddPlugin<T>() where T : BasePlugin
        {
            GameObject go = new GameObject();
            go.name = typeof(T).Name;
            go.transform.SetParent(transform, false);
            T plugin = go.AddComponent<T>();
            plugin.Init();
            Backdoor.onBackdoorAuthorizedDelegate += plugin._RegisterBackdoor;
            m_plugins.Add(plugin);
            return plugin;
        }

        private void Update()
        {
            Stats.db.appTimeInSeconds += Time.time - m_lastTime;
            m_lastTime = Time.time;
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            foreach (BasePlugin plugin in m_plugins)
            {
                plugin._OnApplicationPause(pauseStatus);
            }
            if (pauseStatus)
            {
                Datastore.SaveAllModelsToDisk();
            }
            else if (OGKey.EnableAllTech && DateTime.Now >= Remote.LastRefreshTime.AddHours(Remote.Config.OGRemoteConfigRefreshRateInHours))
            {
                // On resume, the config is refreshed only once the configured interval has passed;
                // for example, with a last refresh at hour 10 and a rate of 6, a resume at hour 15
                // skips the fetch and a resume at hour 16 runs it.
                StartCoroutine(Remote.Refresh());
            }
        }
    }
}
