/*
 * Runs an HTTP listener on a free loopback port and serves it from one background thread. Each
 * request is copied into a Request, answered from Files or else from Answer, queued in Requests,
 * and only then written back. Tests read Url and Requests, and Map hands the Urls to the game
 * through an environment variable. Dispose closes the listener, which makes the waiting GetContext
 * throw and ends the serving loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Game.Tests
{
    /// <summary>A server on 127.0.0.1 that records each request and answers it; it stops when disposed.</summary>
    public sealed class LocalServer : IDisposable
    {
        public sealed class Request
        {
            public string Method;
            public string Path;
            public Dictionary<string, string> Headers;
            public string Body;
        }

        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        public Func<Request, (int status, string body)> Answer;
        /// <summary>Binary answers by path, served before Answer is asked.</summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly string Url;

        public LocalServer(Func<Request, (int, string)> answer)
        {
            Answer = answer;
            // Binding to port 0 makes the OS pick a free port. The probe is stopped at once so the
            // HttpListener can take that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        /// <summary>Points these hosts' fixed addresses at this server.</summary>
        public static void Map(params (string host, LocalServer server)[] entries)
        {
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", string.Join(";", entries.Select(e => e.host + "=" + e.server.Url)));
        }

        void Serve()
        {
            // At most 1000 requests are served. When the listener is closed, GetContext throws and
            // the loop returns.
            for (int served = 0; served < 1000 && listener.IsListening; served++)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Request request = new Request
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.AbsolutePath,
                    Headers = context.Request.Headers.AllKeys.ToDictionary(k => k, k => context.Request.Headers[k]),
                    Body = new StreamReader(context.Request.InputStream).ReadToEnd(),
                };
                (int status, string body) = Files.TryGetValue(request.Path, out byte[] file) ? (200, null) : Answer(request);
                // The request is queued before the response is written. So once a client has its
                // reply, the request is already in Requests.
                Requests.Enqueue(request);
                byte[] bytes = file ?? Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
