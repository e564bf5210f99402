using System;
using System.Net.Sockets;
using System.Reflection;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Backend.Tests
{
    public class Tls12RequestTests
    {
        public static string Send(string data)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", 54321))
            {
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                stream.Write(bytes, 0, bytes.Length);
                if (data == "exit")
                    return "";
                MemoryStream ms = new MemoryStream();
                stream.CopyTo(ms);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        [Fact]
        public void ServesEachClientThenExits()
        {
            using (LocalServer server = new LocalServer(ctx => LocalServer.Write(ctx, "page " + ctx.Request.Headers["Cookie"])))
            {
                MethodInfo main = Type.GetType("Tls12Request.Program, Tls12Request").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                Thread service = new Thread(() => main.Invoke(null, new object[] { new string[0] })) { IsBackground = true };
                service.Start();
                Thread.Sleep(500);

                Assert.Equal("page k=v", Send("<url>" + server.Url + "a</url><charset>utf-8</charset><cookie>k=v</cookie>ppdrequest.data.transfer.over"));
                Assert.Equal("", Send("<charset>utf-8</charset>ppdrequest.data.transfer.over"));
                Assert.Equal("page ", Send("<url>" + server.Url + "b</url><charset>utf-8</charset>ppdrequest.data.transfer.over"));
                Assert.Equal("", Send("exit"));
                Assert.True(service.Join(5000));
            }
        }
    }
}
