/*
 * SmartList offers bounds-checked reads by index or by string key that return default(T) instead
 * of throwing. MultiLanguage holds the current translation table as a Config. load replaces
 * Current only after a language file is found and loaded. GetString falls back to the caller's
 * default for missing keys. applay_form walks a form's control tree and its ToolStrip items,
 * replacing each Text with the entry keyed "FormName.ControlName". getSupportLanguageList loads
 * every XML file in the Language folder to build "code:name" entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Obremex.CommonLib.App;

namespace Obremex.CommonLib.Util
{
    /// <summary>
    /// 可按序号或键取值的列表
    /// </summary>
    public class SmartList<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly Dictionary<string, T> keyed = new Dictionary<string, T>();

        public int Count
        {
            get { return items.Count; }
        }

        public T GetValue(int index)
        {
            // Out-of-range indexes, including negative ones, give default(T), for example null for
            // reference types or 0 for int.
            return index >= 0 && index < items.Count ? items[index] : default(T);
        }

        public T GetValue(string key)
        {
            T value;
            // The key is checked for null first because Dictionary lookups throw on a null key.
            return key != null && keyed.TryGetValue(key, out value) ? value : default(T);
        }
    }

    /// <summary>
    /// 多语言: Language\{code}.xml 中的键值 (Config格式)，键为 窗体名.控件名
    /// </summary>
    public static class MultiLanguage
    {
        public static bool IsEnableMultiLanguage = false;
        public static Config Current = new Config();

        public static string Folder
        {
            get { return Path.Combine(Application.StartupPath, "Language"); }
        }

        public static string GetString(string key, string defaultValue)
        {
            return Current.getStringValue(key, defaultValue);
        }

        public static bool load(string code)
        {
            string path = Path.Combine(Folder, code + ".xml");
            // A null or empty code is rejected even if a file named ".xml" exists, and a missing
            // file leaves Current unchanged.
            if (string.IsNullOrEmpty(code) || !File.Exists(path))
            {
                return false;
            }
            Config c = new Config();
            c.setFilename(path);
            c.loadConfig();
            // Current is swapped only after loadConfig returns, so GetString never reads a table
            // that this method has only partly loaded.
            Current = c;
            return true;
        }

        /// <summary>
        /// 每个语言文件一项 "code:名称"，名称取文件中的 LanguageName
        /// </summary>
        public static List<string> getSupportLanguageList()
        {
            List<string> list = new List<string>();
            if (!Directory.Exists(Folder))
            {
                return list;
            }
            foreach (string file in Directory.GetFiles(Folder, "*.xml"))
            {
                Config c = new Config();
                c.setFilename(file);
                c.loadConfig();
                string code = Path.GetFileNameWithoutExtension(file);
                // Falls back to the file name when the file has no LanguageName; "en.xml" without
                // that key gives "en:en".
                list.Add(code + ":" + c.getStringValue("LanguageName", code));
            }
            return list;
        }

        public static void applay_form(Form form)
        {
            // Control texts are applied before the form caption, which uses the key suffix
            // ".Text", as in "MainForm.Text".
            apply_controls(form.Name, form.Controls);
            form.Text = GetString(form.Name + ".Text", form.Text);
        }

        private static void apply_controls(string formName, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                control.Text = GetString(formName + "." + control.Name, control.Text);
                // ToolStrip items are not in Controls, so they need a separate walk.
                ToolStrip strip = control as ToolStrip;
                if (strip != null)
                {
                    apply_items(formName, strip.Items);
                }
                // Recursion reaches nested containers. Keys still use only the form name, so two
                // controls with the same Name anywhere in one form share one translation.
                apply_controls(formName, control.Controls);
            }
        }

        private static void apply_items(string formName, ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.Text = GetString(formName + "." + item.Name, item.Text);
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    // Drop-down items recurse, so menus of any depth are translated.
                    apply_items(formName, dropDown.DropDownItems);
                }
            }
        }
    }
}
