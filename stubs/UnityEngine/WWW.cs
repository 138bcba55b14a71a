// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm, doing real HTTP through HttpClient.
// The game's addresses are fixed, so UNITY_HOST_MAP ("host=http://127.0.0.1:port;...") points a host
// at this machine: a request to a mapped host goes to the mapped address instead. A request to any
// other host than this machine fails at once, as on a device with no network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task request;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri target = new Uri(MapHost(url));
            if (!target.IsLoopback)
            {
                m_error = "Cannot resolve destination host: " + target.Host;
                request = Task.CompletedTask;
                return;
            }
            HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (postData != null) message.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (message.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    else
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            request = Send(message);
        }

        async Task Send(HttpRequestMessage message)
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(message);
                m_bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        internal static string MapHost(string url)
        {
            Uri uri = new Uri(url);
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
            foreach (string entry in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=', 2);
                if (pair.Length == 2 && pair[0].Trim().Equals(uri.Host, StringComparison.OrdinalIgnoreCase))
                    return pair[1].Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        public void Dispose() { }

        /// <summary>A coroutine that yields this resumes once the answer is in.</summary>
        internal void Wait() { request.Wait(); }

        public string error { get { Wait(); return m_error; } }
        public byte[] bytes { get { Wait(); return m_bytes; } }
        public string text { get { Wait(); return Encoding.UTF8.GetString(m_bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
                texture.LoadImage(bytes);
                return texture;
            }
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public WWWForm() { }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
