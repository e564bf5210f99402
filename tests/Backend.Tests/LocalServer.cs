/*
 * Serves HTTP on loopback for the tests and turns off parallel test runs for the whole assembly.
 * This keeps tests that change Global.config and other static state from overlapping.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// A loopback HTTP server for the tests: each request goes to the handler.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        /// <summary>
        /// With anyHost, it answers requests for any host name, as a proxy is asked.
        /// </summary>
        public LocalServer(Action<HttpListenerContext> handler, bool anyHost = false)
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/";
            // The wildcard prefix accepts requests whose Host names another site, as a proxied
            // request does, while the plain prefix matches only 127.0.0.1.
            listener.Prefixes.Add(anyHost ? "http://*:" + port + "/" : Url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once Stop is called, which ends the thread. A handler
                    // exception becomes a 500, and the response is then closed so the client is
                    // not left waiting.
                    try { ctx = listener.GetContext(); } catch { return; }
                    try { handler(ctx); } catch { ctx.Response.StatusCode = 500; }
                    try { ctx.Response.Close(); } catch { }
                }
            }) { IsBackground = true }.Start();
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free port, which is read and released before the
            // HttpListener binds it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static void Write(HttpListenerContext ctx, byte[] body)
        {
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }

        public static void Write(HttpListenerContext ctx, string body)
        {
            Write(ctx, Encoding.UTF8.GetBytes(body));
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
