/*
 * Thin wrappers over System.IO, DriveInfo, System.Drawing and the WinForms WebBrowser that turn
 * failures into quiet defaults instead of exceptions. Folder creation ignores errors. Root lookup
 * returns an empty string and free-space lookup returns 0 on any exception, so callers must read
 * those values as "unknown". Image loading returns null for a missing file and otherwise returns a
 * Bitmap copied from an in-memory stream, so the file itself is not held open. The browser classes
 * suppress script error dialogs and can start navigating from the constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Obremex.CommonLib.IO
{
    public static class Path
    {
        public static void createFolder(string path)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and does nothing if the
                // folder already exists; any failure is swallowed, so check Directory.Exists
                // afterwards if the result matters.
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 路径所在的根
        /// </summary>
        public static string getDriver(string path)
        {
            try
            {
                // GetFullPath first resolves a relative path against the current directory, so
                // "data\x" in a process running from C:\app yields "C:\".
                return System.IO.Path.GetPathRoot(System.IO.Path.GetFullPath(path));
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}

namespace Obremex.CommonLib.Hardware
{
    public static class AtapiDevice
    {
        /// <summary>
        /// 剩余字节数
        /// </summary>
        public static ulong GetFreeSpace(string root)
        {
            try
            {
                return (ulong)new DriveInfo(root).AvailableFreeSpace;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}

namespace Obremex.CommonLib.Image
{
    public static class ImageHelper
    {
        /// <summary>
        /// 文件不存在时返回null
        /// </summary>
        public static System.Drawing.Image LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            // The whole file is read into memory first, so the file is released before decoding
            // starts.
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
            {
                // The Bitmap copy is needed because an image from FromStream depends on its
                // stream, which the using block disposes right after the return.
                return new System.Drawing.Bitmap(System.Drawing.Image.FromStream(ms));
            }
        }
    }
}

namespace Obremex.CommonLib.UI.WinForm
{
    public class IEBrowser : WebBrowser
    {
        public IEBrowser(string url)
        {
            // Set before Navigate so that script errors on the first page already produce no
            // dialogs.
            ScriptErrorsSuppressed = true;
            if (!string.IsNullOrEmpty(url))
            {
                Navigate(url);
            }
        }
    }

    /// <summary>
    /// 不显示在界面上的浏览器
    /// </summary>
    public class AsyncBrowser : IEBrowser
    {
        public AsyncBrowser(string url) : base(url)
        {
            Visible = false;
        }
    }
}
