/*
 * Sends one form POST to the cloud data server for each short-lived GameObject. A private factory
 * makes a child object under the cloud data manager and fills a WWWForm with either key and value
 * fields or one JSON string. Post starts a coroutine that adds the API key header, waits for the
 * response, and passes error and text to the callback. The coroutine then logs if enabled,
 * disposes the request and destroys its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NOGCloudData {
    public class Request : MonoBehaviour {

        static int idx;

        WWWForm form;
#pragma warning disable
        OnRequestComplete onRequestComplete;
#pragma warning restore

        static Request Create() {
            GameObject go = new GameObject();
            // Objects are named Request00001, Request00002 and so on, since D5 pads the counter to
            // five digits.
            go.name = typeof(Request).Name + string.Format("{0:D5}", ++idx);
            go.transform.parent = TechMgr.CloudData.gameObject.transform;
            Request request = go.AddComponent<Request>();
            request.form = new WWWForm();
            return request;
        }

        public static Request Create(string key, string value) {
            Request s = Create();
            s.form.AddField("key", key);
            s.form.AddField("value", value);
            return s;
        }

        public static Request Create(string jsonStr) {
            Request s = Create();
            s.form.AddField("json_str", jsonStr);
            return s;
        }

        public void Post(string api, OnRequestComplete onRequestComplete) {
            this.onRequestComplete = onRequestComplete;
            StartCoroutine("ServerCoroutine", api);
        }

        IEnumerator ServerCoroutine(string api) {
            // Copies the form headers so the api_key entry can be added.
            Dictionary<string, string> headers = new Dictionary<string, string>(form.headers);
            headers.Add("api_key", OGKey.OGServerApiKey);
            WWW www = new WWW(OGKey.OGServerApiPath + api, form.data, headers);
            yield return www;
            onRequestComplete?.Invoke(www.error, www.text);
            if (TechMgr.CloudData.LogEnabled) {
                Debug.LogFormat("[OGCloudData] {0}: error:{1} text:{2}", gameObject.name, www.error, www.text);
            }
            www.Dispose();
            Destroy(gameObject);
        }
    }
}
