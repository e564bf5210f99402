/*
 * Keeps two most-recent-first history lists, requested URLs and save folders, each serialized with
 * XmlSerializer to its own file in the program directory. HistoryFile<T> does all the file work:
 * Add reads the whole list, drops entries that match the new one by the supplied test, puts the
 * new one first and rewrites the file. The model classes have public get/set properties so the
 * serializer can read and fill them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Obremex.Download.Model
{
    public class RequestHistory
    {
        public string SiteName { get; set; }
        public string SiteNumber { get; set; }
        public string Url { get; set; }
    }

    public class SaveHistory
    {
        public string Folder { get; set; }
    }
}

namespace Obremex.Download.BLL
{
    /// <summary>
    /// 历史记录，最新的在前，存放在程序目录下的XML文件
    /// </summary>
    internal static class HistoryFile<T>
    {
        public static List<T> Load(string name)
        {
            string path = Path.Combine(Application.StartupPath, name);
            if (!File.Exists(path))
            {
                // A missing file gives an empty list, so the first Add creates the file.
                return new List<T>();
            }
            using (FileStream fs = File.OpenRead(path))
            {
                return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(fs);
            }
        }

        public static void Add(string name, T item, System.Func<T, bool> same)
        {
            List<T> list = Load(name);
            // Removing matches before inserting moves a repeated entry to the front instead of
            // adding a second copy. For example, adding A to [B, A] gives [A, B].
            list.RemoveAll(x => same(x));
            list.Insert(0, item);
            // File.Create truncates any existing file, so the file holds exactly the new list.
            using (FileStream fs = File.Create(Path.Combine(Application.StartupPath, name)))
            {
                new XmlSerializer(typeof(List<T>)).Serialize(fs, list);
            }
        }
    }

    public static class RequestHistory
    {
        private const string File = "request_history.xml";

        public static void add_request_history(Model.RequestHistory history)
        {
            // Two requests count as the same when both SiteNumber and Url match. SiteName is not
            // compared, so the newer name replaces the older entry.
            HistoryFile<Model.RequestHistory>.Add(File, history, h => h.SiteNumber == history.SiteNumber && h.Url == history.Url);
        }

        public static List<Model.RequestHistory> get_request_history(string siteNumber, int count)
        {
            // Filtering happens before Take, so the result is the newest count entries for that
            // site.
            return HistoryFile<Model.RequestHistory>.Load(File).Where(h => h.SiteNumber == siteNumber).Take(count).ToList();
        }
    }

    public static class SaveHistory
    {
        private const string File = "save_history.xml";

        public static void add_save_history(Model.SaveHistory history)
        {
            HistoryFile<Model.SaveHistory>.Add(File, history, h => h.Folder == history.Folder);
        }

        public static List<Model.SaveHistory> get_save_history(int count)
        {
            return HistoryFile<Model.SaveHistory>.Load(File).Take(count).ToList();
        }
    }
}
