/*
 * Sends HTTP requests through HttpWebRequest and returns the response body decoded with a
 * caller-chosen charset. Failures are recorded in a shared result object instead of being thrown.
 * Callers set the public fields and extra headers (SetHeaderValue) and then call postData or
 * getStringData. Each of those builds a request, runs set_params (which also changes process-wide
 * ServicePointManager settings and picks a proxy through DoProxy), reads the body in 10 KB chunks,
 * decompressing gzip when the server reports it, and closes its streams in finally. On failure the
 * error is logged, copied to Global.Tip and stored in LastestRR, and the method returns an empty
 * string.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Obremex.CommonLib;
using Obremex.CommonLib.App;
using System.Collections;
using System.Reflection;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;

namespace Renretec.Net.Web
{
    /// <summary>
    /// DMHttpRequest请求过程中的结果
    /// </summary>
    public class DMRequestResult
    {
        /// <summary>
        /// Neither request method below writes content; they return the body directly.
        /// </summary>
        public string content = "";
        /// <summary>
        /// Nothing in this class clears error, so a value from an earlier call stays until
        /// overwritten.
        /// </summary>
        public string error = "";
        /// <summary>
        /// Holds the HttpStatusCode name such as "OK" or "Found", or "SendFailure" or "NoSupportSP"
        /// set from exception text.
        /// </summary>
        public string code = ""; //Http返回常量
    }

    /// <summary>
    /// Http请求类
    /// </summary>
    public class DMHttpRequest
    {
        /// <summary>
        /// Accepts a server certificate only when the platform reported no SSL policy errors.
        /// set_params installs it process-wide.
        /// </summary>
        private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 请求过程中的结果
        /// </summary>
        public DMRequestResult LastestRR = new DMRequestResult();

        /// <summary>
        /// 是否已经取消当前请求
        /// </summary>
        public bool IsAbortRequest = false;       
        /// <summary>
        /// UserAgent
        /// </summary>
        public string _ua = "";

        /// <summary>
        /// SecurityProtocolType可用协议
        /// </summary>
        public SecurityProtocolType? _spt = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        /// <summary>
        /// Method动作 GET or POST
        /// </summary>
        public string _method = "GET";
        /// <summary>
        /// ContentType类型
        /// </summary>
        public string _content_type = "";
        /// <summary>
        /// Accept类型
        /// </summary>
        public string _accept = "";
        /// <summary>
        /// Referer引导URI
        /// </summary>
        public string _refer = "";

        /// <summary>
        /// HTTPVersion版本
        /// </summary>
        public Version _version = HttpVersion.Version11;
        /// <summary>
        /// 获取或设置超时毫秒数
        /// </summary>
        public int _timeout = 1000 * 10;
        /// <summary>
        /// 获取或设置写入或读取请求超时的毫秒数
        /// </summary>

        public int _io_timeout = 1000 * 10;

        /// <summary>
        /// 获取或设置一个值，该值指示“重定向”过程中是否自动跟随 HTTP 重定向
        /// </summary>
        public bool _is_allow_auro_redirect = true;
        /// <summary>
        /// 设置KeepAlive头
        /// </summary>
        public string _connection = "";

        /// <summary>
        /// 获取或设置一个值，该值指示是否与互联网资源建立持久性连接。
        /// </summary>
        public bool _keepalive = true;

        /// <summary>
        /// 设置Header
        /// </summary>
        /// <param name="k"></param>
        /// <param name="v"></param>
        public void SetHeaderValue(string k, string v)
        {
            // A null or empty key is ignored.
            if (string.IsNullOrEmpty(k))
                return;
            // Hashtable compares keys case-sensitively, so "Accept" and "accept" become separate
            // entries. Both map to _accept in set_params, and the one enumerated last wins.
            if (Headers.ContainsKey(k))
            {
                Headers[k] = v;
            }
            else
            {
                Headers.Add(k, v);
            }
        }

        /// <summary>
        /// Entries persist for every later request on this instance. They can be overwritten but
        /// are not removed here.
        /// </summary>
        private Hashtable Headers = new Hashtable();

        /// <summary>
        /// 为请求设置参数
        /// </summary>
        /// <param name="hreq"></param>
        /// <param name="cookie"></param>
        private void set_params(HttpWebRequest hreq, string cookie)
        {
            // ServicePointManager settings apply to every HttpWebRequest in the process, not just
            // this one, and are reassigned on each call.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

            // A null _spt leaves the process-wide protocol choice as it is.
            if (_spt.HasValue)
            {
                ServicePointManager.SecurityProtocol = _spt.Value;
            }
            //全局设定
            ServicePointManager.CheckCertificateRevocationList = false;

            ServicePoint sp = hreq.ServicePoint;

            // Allows 10240 concurrent connections to this request's host.
            sp.ConnectionLimit = 1024 * 10;

            // The cookie string is sent verbatim. An empty argument removes any Cookie header.
            if (!string.IsNullOrEmpty(cookie))
            {
                hreq.Headers.Add("Cookie", cookie);
            }
            else
            {
                hreq.Headers.Remove("Cookie");
            }

            DoProxy(hreq);
            // The four special keys are copied into fields, so they also replace those fields for
            // later requests. For example, SetHeaderValue("Referer", "x") leaves _refer as "x".
            foreach (DictionaryEntry de in Headers)
            {
                string k = de.Key.ToString();
                string v = de.Value.ToString();

                switch (k.ToLower())
                {
                    case "user-agent":
                        _ua = v;
                        break;
                    case "accept":
                        _accept = v;
                        break;
                    case "referer":
                        _refer = v;
                        break;
                    // Both spellings match after lowercasing.
                    case "contenttype":
                    case "content-type":
                        _content_type = v;
                        break;
                    default:
                        // Goes through reflection so that names Add would refuse as restricted can
                        // still be set.
                        SetHeaderValue(hreq.Headers, k, v);
                        break;
                }
            }

            // Applied after the loop so header-table values override fields that were set
            // directly.
            hreq.ContentType = _content_type;
            hreq.Accept = _accept;
            hreq.Referer = _refer;
            hreq.UserAgent = _ua;
            hreq.ProtocolVersion = _version;
            hreq.Timeout = _timeout;
            hreq.ReadWriteTimeout = _io_timeout;
            hreq.AllowAutoRedirect = _is_allow_auro_redirect;
            // A non-empty _connection replaces the KeepAlive setting, and _keepalive is then
            // ignored. The Connection property refuses keep-alive and close, so those two go
            // through KeepAlive.
            if ("close".Equals(_connection, StringComparison.OrdinalIgnoreCase) || "keep-alive".Equals(_connection, StringComparison.OrdinalIgnoreCase))
            {
                hreq.KeepAlive = "keep-alive".Equals(_connection, StringComparison.OrdinalIgnoreCase);
            }
            else if (!string.IsNullOrEmpty(_connection))
            {
                hreq.Connection = _connection;
            }
            else
            {
                hreq.KeepAlive = _keepalive;
            }
        }

        /// <summary>
        /// POST数据
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="data">数据</param>
        /// <param name="charset">编码</param>
        /// <returns>string</returns>
        public string postData(string url, string data, string charset, string cookie = "")
        {

            // Stays empty on any failure because it is assigned only after the whole body is read.
            string html = "";
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            Stream stream = null;
            Stream gzipStream = null;
            MemoryStream ms = null;
            try
            {

                // charset decodes only the response. An unknown name throws and is handled by the
                // general catch below.
                Encoding encoding = Encoding.GetEncoding(charset);
                // UriBuilder adds an http scheme when the url has none, so a bare "host/path"
                // still works.
                var uri = new UriBuilder(url).Uri;
                request = (HttpWebRequest)HttpWebRequest.Create(uri);

                request.Method = "POST";

                // The body is always UTF-8 whatever charset says. ContentLength counts bytes, so
                // "é" adds 2.
                byte[] postData = Encoding.UTF8.GetBytes(data);
                request.ContentLength = postData.Length;

                // Headers and ContentLength must be set before GetRequestStream, because
                // HttpWebRequest rejects changes once the stream is open.
                set_params(request, cookie);
                ////POST的数据流
                Stream outData = request.GetRequestStream();
                outData.Write(postData, 0, postData.Length);
                outData.Close();

                // GetResponse throws WebException for 4xx and 5xx statuses, so those go to the
                // catch and code keeps its previous value.
                response = (HttpWebResponse)request.GetResponse();

                LastestRR.code = response.StatusCode.ToString();

                stream = response.GetResponseStream();
                // Only gzip is decompressed; other encodings are returned raw. ContentEncoding is
                // empty when the header is absent.
                if (response.ContentEncoding.ToLower().Contains("gzip"))
                {
                    gzipStream = new GZipStream(stream, CompressionMode.Decompress);
                }


                ms = new MemoryStream();
                int count = 0;
                Byte[] buf = new Byte[1024 * 10];

                // The flag is checked before each read. Setting it from another thread stops
                // reading, and the partial body is decoded and returned. It is not reset here, so
                // once it is true, later calls read nothing.
                while (!IsAbortRequest)
                {
                    if (gzipStream != null)
                    {
                        count = gzipStream.Read(buf, 0, buf.Length);
                    }
                    else
                    {
                        count = stream.Read(buf, 0, buf.Length);
                    }
                    // Writing zero bytes on the final read does no harm before the break.
                    ms.Write(buf, 0, count);

                    if (count <= 0)
                    {
                        break;
                    }
                }

                //读取302响应的标识
                if (ms.Length == 0)
                {
                    // An empty body with status 302 is marked as error "302". With automatic
                    // redirects on, the redirect is followed instead, so this mostly happens when
                    // _is_allow_auro_redirect is false.
                    if (response.StatusCode == HttpStatusCode.Found)
                    {
                        LastestRR.error = "302";
                    }
                }

                html = encoding.GetString(ms.ToArray());


            }
            catch (WebException e)
            {
                // e.Status, such as Timeout or ProtocolError, is added to the log line.
                string strerr = string.Format("{0} - Status:{1} 地址:{2}", e.Message, e.Status, url);
                Global.logs.AddDebug(strerr, true);
                Global.Tip = e.Message;
                this.LastestRR.error = e.Message;
            }
            catch (Exception e)
            {
                string strerr = string.Format("{0} - 地址:{1}", e.Message, url);
                Global.logs.AddDebug(strerr, true);
                Global.Tip = e.Message;
                this.LastestRR.error = e.Message;
                // Exceptions are classed by their message text. "EOF" becomes SendFailure, and the
                // Chinese or English "security protocol not supported" message becomes
                // NoSupportSP. Any other message leaves code unchanged.
                if (e.Message.Contains("EOF"))
                {
                    LastestRR.code = "SendFailure";
                }
                else if (e.Message.Contains("不支持请求的安全协议") || e.Message.Contains("security protocol is not supported"))
                {
                    LastestRR.code = "NoSupportSP";
                }

            }
            finally
            {
                // Streams are closed from the innermost outward. Aborting the request last cancels
                // whatever is still pending on it.
                if (ms != null) { ms.Close(); }
                if (gzipStream != null)
                {
                    gzipStream.Close();
                    gzipStream.Dispose();
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }

            return html;
        }

        /// <summary>
        /// 代理
        /// </summary>
        /// <param name="hreq"></param>
        protected void DoProxy(HttpWebRequest hreq)
        {
            // ProxyExceptDomain is a comma-separated list matched as substrings of the host. For
            // example, "intranet" bypasses the proxy for any host containing it. An empty entry,
            // as from a trailing comma, matches every host.
            string exceptDomains = Global.config.getValue("ProxyExceptDomain");
            if (!string.IsNullOrEmpty(exceptDomains))
            {
                string[] domains = exceptDomains.Split(',');
                foreach (string domain in domains)
                {
                    if (hreq.Host.Contains(domain))
                    {
                        hreq.Proxy = null;
                        return;
                    }
                }
            }

            // "Custom" uses CustomProxy and "None" connects directly. Any other value keeps the
            // request's default proxy.
            string pt = Global.config.getValue("ProxyType");
            switch (pt)
            {
                case "Custom":
                    hreq.Proxy = Obremex.CommonLib.Net.CustomProxy.CreateInstance();
                    break;
                case "None":
                    hreq.Proxy = null;
                    break;
            }
        }

        /// <summary>
        /// Attempts to modify the 'InnerCollection' field of a WebHeaderCollection.
        /// </summary>
        public static void SetHeaderValue(WebHeaderCollection header, string name, string value)
        {
            // Reads the non-public InnerCollection property. If the runtime has no such property,
            // the header is silently not set.
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection", BindingFlags.Instance | BindingFlags.NonPublic);
            if (property != null)
            {
                var collection = property.GetValue(header, null) as NameValueCollection;
                // The indexer replaces any existing value for the name rather than appending to
                // it.
                collection[name] = value;
            }
        }


        /// <summary>
        /// 发送GET请求后，获取返回值
        /// </summary>
        /// <param name="url">页面url</param>
        /// <param name="charset">编码</param>
        /// <returns>页面内容字符串</returns>
        public string getStringData(string url, string charset, string cookie = "")
        {
            // Follows the same flow as postData but sends no body, so a _method of POST here posts
            // nothing.
            string html = "";
            HttpWebResponse response = null;
            HttpWebRequest request = null;
            Stream stream = null;
            Stream gzipStream = null;
            MemoryStream ms = null;
            try
            {
                Encoding encoding = Encoding.GetEncoding(charset);
                var uri = new UriBuilder(url).Uri;

                request = (HttpWebRequest)HttpWebRequest.Create(uri);
                // _method comes from the instance field, default GET.
                request.Method = _method;
                set_params(request, cookie);

                response = (HttpWebResponse)request.GetResponse();
                // Set only on a successful response, as with postData.
                LastestRR.code = response.StatusCode.ToString();
                stream = response.GetResponseStream();

                if (response.ContentEncoding.ToLower().Contains("gzip"))
                {
                    gzipStream = new GZipStream(stream, CompressionMode.Decompress);
                }


                ms = new MemoryStream();
                int count = 0;
                Byte[] buf = new Byte[1024 * 10];

                // Stops early when IsAbortRequest is set, returning what has been read so far.
                while (!IsAbortRequest)
                {
                    if (gzipStream != null)
                    {
                        count = gzipStream.Read(buf, 0, buf.Length);
                    }
                    else
                    {
                        count = stream.Read(buf, 0, buf.Length);
                    }
                    ms.Write(buf, 0, count);

                    if (count <= 0)
                    {
                        break;
                    }
                }

                //读取302响应的标识
                if (ms.Length == 0)
                {
                    // Same 302 marker as in postData.
                    if (response.StatusCode == HttpStatusCode.Found)
                    {
                        LastestRR.error = "302";
                    }
                }

                html = encoding.GetString(ms.ToArray());


            }
            catch (WebException e)
            {
                string strerr = string.Format("{0} - Status:{1} 地址:{2}", e.Message, e.Status, url);
                Global.logs.AddDebug(strerr, true);
                Global.Tip = e.Message;
                LastestRR.error = e.Message;
            }
            catch (Exception e)
            {

                string strerr = string.Format("{0} - 地址:{1}", e.Message, url);
                Global.logs.AddDebug(strerr, true);
                Global.Tip = e.Message;
                LastestRR.error = e.Message;
                // Same message-based classification as in postData.
                if (e.Message.Contains("EOF"))
                {
                    LastestRR.code = "SendFailure";
                }
                else if (e.Message.Contains("不支持请求的安全协议") || e.Message.Contains("security protocol is not supported"))
                {
                    LastestRR.code = "NoSupportSP";
                }
            }
            finally
            {
                if (ms != null) { ms.Close(); }

                if (gzipStream != null)
                {
                    gzipStream.Close();
                    gzipStream.Dispose();
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    // Abort runs even after success, ending any work still pending on the request.
                    request.Abort();
                }
            }

            return html;
        }
    }
}
