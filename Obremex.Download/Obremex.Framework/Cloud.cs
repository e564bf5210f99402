/*
 * Turns rule files into selectable website templates. GetUsableTemplate reads each JSON file in
 * the Rules folder in file-name order. It skips files that fail to parse and, in OEM mode, rules
 * missing from ProductEntity.Instance.Rules, then sets each rule's license flag and wraps it with
 * Template.FromRule. A Template can then create a Site, optionally from a fresh copy of its rule
 * file. It can also run Python scripts cached on its rule, choosing the script set by its license
 * flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Download.Engine;
using Obremex.Download.MultiTask;
using Obremex.Framework.UI.WinForm;
using Obremex.Gather;
using Obremex.Gather.Model;

namespace Obremex.Framework.Cloud
{
    public enum TemplateType
    {
        Python,
        JavaScript,
        Lua,
        CSharp,
        Dll,
        Rule
    }

    /// <summary>
    /// 可选的网站模板，由一个规则文件而来
    /// </summary>
    public class Template
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public TemplateType Type { get; set; }
        public bool hasLicense { get; set; }
        public string TrialText { get; set; }
        public string SettingShowName { get; set; }
        public string UserInputText { get; set; }
        public Rule Rule { get; set; }

        public static Template FromRule(Rule rule)
        {
            return new Template
            {
                Id = rule.Id,
                Number = rule.Number,
                Name = rule.Caption,
                Type = TemplateType.Rule,
                hasLicense = rule.HasLicense,
                TrialText = rule.TrialText,
                SettingShowName = RegexHelper.MatchOnceMultiLine(rule.SettingPattern, "(?<=<SettingShowName>).*?(?=</SettingShowName>)"),
                UserInputText = RegexHelper.MatchOnceMultiLine(rule.SettingPattern, "(?<=<UserInputText>).*?(?=</UserInputText>)"),
                Rule = rule
            };
        }

        /// <summary>
        /// 新的采集站点；rulePath给出时从 {rulePath}\{Number}.json 重新读入规则
        /// </summary>
        public Site CreateSiteInstance(string rulePath = null)
        {
            Rule rule = Rule;
            // Without rulePath the Site shares this template's Rule object; with it, a new rule is
            // read from disk so later edits to the file take effect.
            if (!string.IsNullOrEmpty(rulePath))
            {
                rule = TemplateManager.LoadRule(Path.Combine(rulePath, Number + ".json"));
                if (rule == null)
                {
                    return null;
                }
                // The reloaded rule is given the template's license flag and trial text instead of
                // the values in the file.
                rule.HasLicense = hasLicense;
                rule.TrialText = TrialText;
            }
            return new Site { CurrentTemplate = this, Rule = rule };
        }

        public void CallSetting()
        {
            new SettingForm().ShowDialog();
        }

        private PythonScript python(string module)
        {
            // Licensed templates ask for script set 2 and others for set 0; only the first
            // matching script is used.
            Script script = Rule.getScriptsFromCache(hasLicense ? 2 : 0, module).FirstOrDefault();
            return script == null ? null : new PythonScript(script.SourceCode);
        }

        public bool pyMethodExist(string module, string method)
        {
            PythonScript script = python(module);
            // Returns false both when the module has no script and when the script lacks the
            // method.
            return script != null && script.HasMethod(method);
        }

        public T pyGet<T>(string module, string method, params object[] args)
        {
            return (T)python(module).Call(method, args);
        }
    }

    public static class TemplateManager
    {
        public static Rule LoadRule(string path)
        {
            try
            {
                // Any read or parse error is logged and turned into null, so one bad file does not
                // stop the whole listing.
                return JsonConvert.DeserializeObject<Rule>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Global.logs.AddDebug(path + ": " + e.Message, true);
                return null;
            }
        }

        /// <summary>
        /// Rules\*.json 中的每个规则一个模板；OEM版只取产品包含的规则
        /// </summary>
        public static List<Template> GetUsableTemplate(string appVersion, bool isCheckLicense)
        {
            List<Template> list = new List<Template>();
            string folder = Path.Combine(Application.StartupPath, "Rules");
            if (!Directory.Exists(folder))
            {
                return list;
            }
            // OrderBy gives a name-sorted template list, because GetFiles does not guarantee an
            // order.
            foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
            {
                Rule rule = LoadRule(file);
                if (rule == null)
                {
                    continue;
                }
                // In OEM mode a rule is kept only if its Number appears in the product's rule
                // list.
                if (OEMManager.Instance.isOEM && !ProductEntity.Instance.Rules.Any(r => r.Number == rule.Number))
                {
                    continue;
                }
                // A rule is licensed only when checking is requested and a licensed serial exists;
                // the same value applies to every rule in the list.
                rule.HasLicense = isCheckLicense && !string.IsNullOrEmpty(Global.GetLicensedSerial());
                list.Add(Template.FromRule(rule));
            }
            return list;
        }
    }
}
