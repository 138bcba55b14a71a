using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace TechMgr
{
    /// <summary>
    /// Uploads the game's analytics record (AnalyticsDB) to OGAnalytics.
    /// </summary>
    public static class Analytics
    {
        private static DateTime s_lastUpload = DateTime.MinValue;

        /// <summary>
        /// Posts a fresh AnalyticsDB as XML when the switches allow it and
        /// OGAnalyticsUploadIntervalInSeconds have passed since the last upload.
        /// </summary>
        public static void PostDataToServerIfOk()
        {
            if (!OGKey.EnableAllTech || !OGKey.EnableOGAnalytics || !Remote.Config.OGAnalyticsEnable)
            {
                return;
            }
            if (DateTime.Now < s_lastUpload.AddSeconds(Remote.Config.OGAnalyticsUploadIntervalInSeconds))
            {
                return;
            }
            s_lastUpload = DateTime.Now;
            AnalyticsDB analyticsDb = new AnalyticsDB();
            analyticsDb.__UpdateCustomFieldsBeforeUploading();
            StringWriter body = new StringWriter();
            new XmlSerializer(typeof(AnalyticsDB)).Serialize(body, analyticsDb);
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/xml");
            headers.Add("api_key", OGKey.OGAnalyticsApiKey);
            headers.Add("sku", OGKey.Sku);
            // The request goes on by itself; nothing waits for the answer.
            new WWW(OGKey.OGAnalyticsUrl, Encoding.UTF8.GetBytes(body.ToString()), headers);
        }
    }
}
