/*
 * Starts the Tls12Request program in the background and sends it requests through RequestHelper.
 * The local server answers with the Cookie header it receives.
 */
using System;
using System.Reflection;
using Obremex.Download.Core;
using System.Threading;
using Xunit;

namespace Backend.Tests
{
    public class Tls12RequestTests
    {
        [Fact]
        public void ServesEachClientThenExits()
        {
            using (LocalServer server = new LocalServer(ctx => LocalServer.Write(ctx, "page " + ctx.Request.Headers["Cookie"])))
            {
                // Main is static and non-public, so it is reached by reflection through the
                // assembly-qualified type name.
                MethodInfo main = Type.GetType("Tls12Request.Program, Tls12Request").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                Thread service = new Thread(() => main.Invoke(null, new object[] { new string[0] })) { IsBackground = true };
                service.Start();
                // A fixed pause gives the service time to start listening.
                Thread.Sleep(500);

                // The window's client speaks the protocol: <url>, <charset>, <cookie>, then the end marker.
                RequestHelper client = RequestHelper.Instance;
                Assert.Equal("page k=v", client.request(server.Url + "a", "utf-8", "k=v"));
                // An empty URL gives an empty answer, and the service keeps serving later
                // requests.
                Assert.Equal("", client.request("", "utf-8", ""));
                Assert.Equal("page ", client.request(server.Url + "b", "utf-8", ""));
                client.close();
                // close must make Main return within five seconds.
                Assert.True(service.Join(5000));
            }
        }
    }
}
