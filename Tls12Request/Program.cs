/*
 * Runs a loopback TCP server that reads a tagged request from each client, fetches the named URL
 * with TLS 1.2 and writes the response text back. Clients are served one at a time: chunks are
 * decoded as UTF-8 until the text ends with a terminator marker, then url, charset and cookie are
 * cut out of their tags and passed to DMHttpRequest. A failure with one client is printed and the
 * loop moves on to the next.
 */
using Renretec.Net.Web;
using Obremex.CommonLib.Util;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tls12Request
{
    class Program
    {

        static void socket()
        {
            int Port = 54321;

            TcpListener Server =
              new TcpListener(IPAddress.Parse("127.0.0.1"), Port);

            Server.Start();
            Console.WriteLine("Server Started");

            try
            {
                while (true)
                {
                    Socket clientSocket = Server.AcceptSocket();

                    if (clientSocket.Connected)
                    {
                        try
                        {
                            // Ten-second timeouts make a stalled Receive or Send throw, so the
                            // inner catch reports it and the socket is closed before the next
                            // Accept.
                            clientSocket.ReceiveTimeout = 10000;
                            clientSocket.SendTimeout = 10000;

                            Console.WriteLine("Client connected");

                            string data = "";
                            // One decoder for the whole request keeps a character whose bytes
                            // fall across two chunks whole.
                            Decoder decoder = Encoding.UTF8.GetDecoder();
                            do
                            {
                                byte[] temp = new byte[1024];
                                int recv = clientSocket.Receive(temp);
                                // Zero bytes means the client closed its side, so reading stops
                                // with whatever arrived, even without the marker.
                                if (recv == 0)
                                {
                                    break;
                                }
                                char[] chars = new char[recv];
                                data += new string(chars, 0, decoder.GetChars(temp, 0, recv, chars, 0));
                            } while (!data.EndsWith("ppdrequest.data.transfer.over"));

                            

                            Console.WriteLine("recv over");

                            // Only a client that sends exactly "exit" and then closes its side,
                            // with no marker, reaches this test with a match and ends the server
                            // loop.
                            if (data == "exit")
                            {
                                break;
                            }

                            // The marker remains at the end of data but lies outside every tag, so
                            // it does not affect these matches.
                            string url = RegexHelper.MatchOnceMultiLine(data, "(?<=<url>).*?(?=</url>)");
                            Console.WriteLine("url:{0}", url);
                            string charset = RegexHelper.MatchOnceMultiLine(data, "(?<=<charset>).*?(?=</charset>)");
                            string cookie = RegexHelper.MatchOnceMultiLine(data, "(?<=<cookie>).*?(?=</cookie>)");


                            DMHttpRequest request = new DMHttpRequest();
                            // The protocol is set on the request before the fetch so the
                            // connection uses TLS 1.2.
                            request._spt = SecurityProtocolType.Tls12;

                            string resp = request.getStringData(url, charset, cookie);

                            if (string.IsNullOrEmpty(resp))
                                Console.WriteLine(request.LastestRR.error);

                            byte[] response = Encoding.UTF8.GetBytes(resp);
                            clientSocket.Send(response);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }

                    clientSocket.Close();
                }

                Console.WriteLine("Exiting");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
        

        static void Main(string[] args)
        {
            socket();
        }
    }
}
