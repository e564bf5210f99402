/*
 * HTTP helpers built on DMHttpRequest. PostData forwards to postData with UTF-8 encoding.
 * Download2File issues its own HttpWebRequest with the base class's timeouts and proxy, and
 * buffers the whole response before writing the file. Failed attempts record their message in
 * LastestRR.error. ClearIECookie deletes each file directly inside the user's Cookies special
 * folder and skips files that cannot be deleted.
 */
using System;
using System.IO;
using System.Net;
using Renretec.Net.Web;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// 提交数据和下载文件，代理设置同DMHttpRequest
    /// </summary>
    public class PIWebRequest : DMHttpRequest
    {
        public string PostData(string url, string data)
        {
            return postData(url, data, "utf-8");
        }

        /// <summary>
        /// 保存成功时返回true，失败时重试tries次
        /// </summary>
        public bool Download2File(string url, string path, int tries)
        {
            // Math.Max makes at least one attempt even when tries is 0 or negative; tries = 3
            // allows up to three attempts and stops at the first success.
            for (int i = 0; i < Math.Max(1, tries); i++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = _timeout;
                    request.ReadWriteTimeout = _io_timeout;
                    DoProxy(request);
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The body is read fully into memory, so a failure while reading the
                        // response happens before the file is written.
                        stream.CopyTo(ms);
                        File.WriteAllBytes(path, ms.ToArray());
                    }
                    return true;
                }
                catch (Exception e)
                {
                    // After all attempts fail, only the message of the last failure remains.
                    LastestRR.error = e.Message;
                }
            }
            return false;
        }
    }

    public static class Cookie
    {
        /// <summary>
        /// 删除Cookies目录中的文件
        /// </summary>
        public static void ClearIECookie()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }
            // GetFiles is not recursive, so files inside subfolders of the Cookies folder are left
            // in place.
            foreach (string file in Directory.GetFiles(folder))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
