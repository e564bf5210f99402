/*
 * Keeps string key/value pairs in memory and stores them as an XML file of item elements with key
 * and value attributes. Call setFilename before loadConfig or save so they use the right path.
 * loadConfig replaces the whole dictionary from the file, and setValue changes memory and writes
 * the file only when asked. Every read or write of the dictionary locks on it, and getValues hands
 * back a copy so callers can enumerate it without holding the lock.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Obremex.CommonLib.App
{
    /// <summary>
    /// 键值配置文件: &lt;config&gt;&lt;item key="" value="" /&gt;&lt;/config&gt;
    /// </summary>
    public class Config
    {
        private string filename = "";
        private bool loaded = false;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void setFilename(string filename)
        {
            this.filename = filename;
        }

        public void loadConfig()
        {
            lock (values)
            {
                // Clearing first means keys removed from the file are gone after a reload. A
                // missing file leaves the dictionary empty but still marks it as loaded.
                values.Clear();
                if (File.Exists(filename))
                {
                    foreach (XElement item in XDocument.Load(filename).Root.Elements("item"))
                    {
                        // When the same key appears twice, the later item wins. A missing value
                        // attribute is stored as an empty string.
                        values[(string)item.Attribute("key")] = (string)item.Attribute("value") ?? "";
                    }
                }
                loaded = true;
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public Dictionary<string, string> getValues()
        {
            lock (values) return new Dictionary<string, string>(values);
        }

        /// <summary>
        /// 没有这个键时返回空串
        /// </summary>
        public string getValue(string key)
        {
            return getStringValue(key, "");
        }

        public string getStringValue(string key, string defaultValue)
        {
            string value;
            lock (values)
            {
                return values.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public bool getBoolValue(string key, bool defaultValue)
        {
            string value = getValue(key);
            // An empty or missing value falls back to the default. Otherwise "1" or "true" in any
            // letter case gives true, and anything else, such as "yes" or "0", gives false.
            return value == "" ? defaultValue : value == "1" || value.ToLower() == "true";
        }

        /// <summary>
        /// save为true时立即写入文件
        /// </summary>
        public void setValue(string key, string value, bool save)
        {
            // A null value is stored as "", so readers never get null back for a key that was set.
            lock (values) values[key] = value ?? "";
            this.save(save);
        }

        public void setBoolValue(string key, bool value, bool save)
        {
            setValue(key, value ? "1" : "0", save);
        }

        public void save(bool save)
        {
            // Nothing is written when saving was not requested or no filename was set, so a Config
            // without a filename stays in memory only.
            if (!save || string.IsNullOrEmpty(filename))
                return;
            string folder = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            lock (values)
            {
                // The whole file is rebuilt from the dictionary while the lock is held, so a
                // setValue on another thread cannot change the collection during the enumeration.
                new XDocument(new XElement("config", values.Select(kv => new XElement("item", new XAttribute("key", kv.Key), new XAttribute("value", kv.Value))))).Save(filename);
            }
        }
    }
}
