using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace TechMgr
{
    public delegate void OnRemoteConfigRefreshed(bool isNewVersion);

    /// <summary>
    /// The remote config: RemoteConfig's own values until the server's copy replaces them. A newer
    /// copy is kept under Application.persistentDataPath, and the next start begins from it.
    /// </summary>
    public static class Remote
    {
        private static RemoteConfig s_config = LoadKeptConfig();

        public static OnRemoteConfigRefreshed onRemoteConfigRefreshedDelegate;

        /// <summary>
        /// When the last refresh was asked for; a resume refreshes once
        /// OGRemoteConfigRefreshRateInHours have passed since.
        /// </summary>
        internal static DateTime LastRefreshTime { get; private set; }

        public static RemoteConfig Config
        {
            get { return s_config; }
        }

        /// <summary>
        /// Fetches this sku's config from OGServer as XML, keeps it, and raises
        /// onRemoteConfigRefreshedDelegate: true when its ConfigVersion is higher than the one kept.
        /// </summary>
        public static IEnumerator Refresh()
        {
            LastRefreshTime = DateTime.Now;
            List<string> tokenValues = new List<string>();
            tokenValues.Add(OGKey.OGRemoteSku);
            Dictionary<string, string> headers = OGServerRESTUtils.GetServerRestHeaderWithAuth("GET", OGCrossSell.EnvironmentLive, tokenValues);
            WWW downloader = new WWW(OGKey.OGRemoteServerPath + "/Config/" + OGKey.OGRemoteSku, new WWWForm().data, headers);
            yield return downloader;
            if (!string.IsNullOrEmpty(downloader.error) || string.IsNullOrEmpty(downloader.text))
            {
                Debug.LogWarning("[Remote] Refresh failed: " + downloader.error);
                yield break;
            }
            RemoteConfig serverConfig;
            try
            {
                serverConfig = (RemoteConfig)new XmlSerializer(typeof(RemoteConfig)).Deserialize(new StringReader(downloader.text));
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Remote] Unable to read the server's config: " + e.Message);
                yield break;
            }
            bool isNewVersion = serverConfig.ConfigVersion > s_config.ConfigVersion;
            if (isNewVersion)
            {
                s_config = serverConfig;
                File.WriteAllText(KeptConfigPath, downloader.text);
            }
            if (onRemoteConfigRefreshedDelegate != null)
            {
                onRemoteConfigRefreshedDelegate(isNewVersion);
            }
        }

        private static string KeptConfigPath
        {
            get { return Path.Combine(Application.persistentDataPath, "RemoteConfig.xml"); }
        }

        private static RemoteConfig LoadKeptConfig()
        {
            if (!File.Exists(KeptConfigPath))
            {
                return new RemoteConfig();
            }
            try
            {
                return (RemoteConfig)new XmlSerializer(typeof(RemoteConfig)).Deserialize(new StringReader(File.ReadAllText(KeptConfigPath)));
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Remote] Unable to read the kept config: " + e.Message);
                return new RemoteConfig();
            }
        }
    }
}
