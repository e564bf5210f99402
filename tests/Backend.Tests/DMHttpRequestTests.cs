/*
 * Tests the DMHttpRequest client against a loopback LocalServer that answers by path, and against
 * a raw TCP proxy. They check which headers reach the server, charset and gzip decoding,
 * unfollowed redirects, and how errors land in LastestRR, Global.Tip and the debug log. They also
 * cover aborted requests and proxy routing read from Global.config. Global.config is shared static
 * state, so the proxy test resets ProxyType in a finally block.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Obremex.CommonLib.App;
using Renretec.Net.Web;
using Xunit;

namespace Backend.Tests
{
    public class DMHttpRequestTests
    {
        /// <summary>
        /// /echo replies with the method, Cookie, X-Token, Accept, content type and body joined by
        /// '|', so a missing header shows as an empty field. /gb returns GB2312 bytes, /gzip
        /// returns a gzip body with its Content-Encoding header, /moved returns a 302 to /echo, and
        /// any other path returns a 500.
        /// </summary>
        private static void Serve(HttpListenerContext ctx)
        {
            switch (ctx.Request.Url.AbsolutePath)
            {
                case "/echo":
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    LocalServer.Write(ctx, string.Format("{0}|{1}|{2}|{3}|{4}|{5}", ctx.Request.HttpMethod, ctx.Request.Headers["Cookie"], ctx.Request.Headers["X-Token"], ctx.Request.Headers["Accept"], ctx.Request.ContentType, body));
                    break;
                case "/gb":
                    LocalServer.Write(ctx, Encoding.GetEncoding("gb2312").GetBytes("中文页面"));
                    break;
                case "/gzip":
                    MemoryStream ms = new MemoryStream();
                    // leaveOpen true keeps ms readable after the gzip stream is disposed, and that
                    // disposal flushes the gzip footer before ToArray reads the bytes.
                    using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress, true))
                        gz.Write(Encoding.UTF8.GetBytes("压缩的"), 0, Encoding.UTF8.GetBytes("压缩的").Length);
                    ctx.Response.AddHeader("Content-Encoding", "gzip");
                    LocalServer.Write(ctx, ms.ToArray());
                    break;
                case "/moved":
                    ctx.Response.StatusCode = 302;
                    ctx.Response.RedirectLocation = "/echo";
                    break;
                default:
                    ctx.Response.StatusCode = 500;
                    break;
            }
        }

        [Fact]
        public void GetAndPostSendCookieHeadersAndDecodeBodies()
        {
            using (LocalServer server = new LocalServer(Serve))
            {
                DMHttpRequest request = new DMHttpRequest { _connection = "close" };
                request.SetHeaderValue("X-Token", "t1");
                request.SetHeaderValue("Accept", "text/html");
                request.SetHeaderValue("Content-Type", "text/plain");
                // The third argument arrives as the Cookie header, so the echo has a=1 in its
                // second field and an empty body field.
                Assert.Equal("GET|a=1|t1|text/html|text/plain|", request.getStringData(server.Url + "echo", "utf-8", "a=1"));
                Assert.Equal("OK", request.LastestRR.code);
                // The POST echo has an empty Cookie field, and the form body comes back decoded
                // exactly as it was sent.
                Assert.Equal("POST||t1|text/html|text/plain|名=值", request.postData(server.Url + "echo", "名=值", "utf-8"));
                Assert.Equal("中文页面", request.getStringData(server.Url + "gb", "gb2312"));
                Assert.Equal("压缩的", request.getStringData(server.Url + "gzip", "utf-8"));
            }
        }

        [Fact]
        public void RedirectWithoutFollowingIsMarked302()
        {
            using (LocalServer server = new LocalServer(Serve))
            {
                DMHttpRequest request = new DMHttpRequest { _is_allow_auro_redirect = false };
                // With redirects off, the 302 yields an empty string and LastestRR.error holds the
                // status code.
                Assert.Equal("", request.getStringData(server.Url + "moved", "utf-8"));
                Assert.Equal("302", request.LastestRR.error);
            }
        }

        [Fact]
        public void ServerErrorAndBadCharsetAreRecordedAndLogged()
        {
            using (LocalServer server = new LocalServer(Serve))
            {
                // This first getDebug result is discarded, so the later call is expected to return
                // exactly the two entries from this test's failing requests.
                Global.logs.getDebug(999);
                DMHttpRequest request = new DMHttpRequest();
                Assert.Equal("", request.postData(server.Url + "fail", "x", "utf-8"));
                Assert.Contains("500", request.LastestRR.error);
                Assert.Equal("", request.getStringData(server.Url + "echo", "no-such-charset"));
                Assert.NotEqual("", request.LastestRR.error);
                Assert.Equal(request.LastestRR.error, Global.Tip);
                var logged = Global.logs.getDebug(999);
                Assert.Equal(2, logged.Count);
                Assert.Contains(server.Url + "fail", logged[0]);
            }
        }

        [Fact]
        public void AbortedRequestReadsNothing()
        {
            using (LocalServer server = new LocalServer(Serve))
            {
                DMHttpRequest request = new DMHttpRequest { IsAbortRequest = true };
                // An aborted request is expected to return no text while LastestRR.code still
                // reads OK.
                Assert.Equal("", request.getStringData(server.Url + "echo", "utf-8"));
                Assert.Equal("OK", request.LastestRR.code);
            }
        }

        /// <summary>
        /// A proxy: answers with the request line it was sent.
        /// </summary>
        private static Thread Proxy(TcpListener listener)
        {
            // Accepts one connection at a time and reads the request line. It skips headers up to
            // the blank line, then answers 200 with a body of proxy: plus that line. listener.Stop
            // makes AcceptTcpClient throw a SocketException, which ends the loop.
            Thread t = new Thread(() =>
            {
                try
                {
                while (true)
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    StreamReader reader = new StreamReader(c.GetStream());
                    string first = reader.ReadLine();
                    while (reader.ReadLine() != "") { }
                    byte[] body = Encoding.UTF8.GetBytes("proxy:" + first);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n");
                    c.GetStream().Write(head.Concat(body).ToArray(), 0, head.Length + body.Length);
                }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true };
            t.Start();
            return t;
        }

        [Fact]
        public void ProxyTypeFromConfigRoutesRequests()
        {
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            try
            {
                {
                    // Port 0 let the OS choose a free port, and that port becomes the configured
                    // proxy address.
                    Global.config.setValue("ProxyAddress", "127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port, false);
                    Global.config.setValue("ProxyType", "Custom", false);
                    Proxy(proxy);
                    // The host is resolved by the proxy only: a direct request cannot reach it.
                    string url = "http://gather.invalid/page";
                    // A request sent through a proxy names the absolute URL in its request line,
                    // and the proxy echoes that line back.
                    Assert.Equal("proxy:GET " + url + " HTTP/1.1", new DMHttpRequest().getStringData(url, "utf-8"));

                    // Listing the host among the comma-separated ProxyExceptDomain entries is
                    // expected to bypass the proxy, so the direct request fails with an error.
                    Global.config.setValue("ProxyExceptDomain", "example.org,gather.invalid", false);
                    DMHttpRequest direct = new DMHttpRequest();
                    Assert.Equal("", direct.getStringData(url, "utf-8"));
                    Assert.NotEqual("", direct.LastestRR.error);

                    Global.config.setValue("ProxyExceptDomain", "", false);
                    Global.config.setValue("ProxyType", "None", false);
                    Assert.Equal("", new DMHttpRequest().getStringData(url, "utf-8"));
                }
            }
            finally
            {
                // Resetting ProxyType keeps the shared config from routing later tests through the
                // stopped proxy.
                Global.config.setValue("ProxyType", "", false);
                proxy.Stop();
            }
        }
    }
}
