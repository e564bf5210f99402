/*
 * Keeps a rule's patterns, branch pages, scripts and request header in public cache fields and
 * uses them to cut scraped content into data groups and field values. The lookup methods filter
 * those caches by business type, range type, number and VIP level, and nothing in this class fills
 * them, so they must be set before the lookups are used. detach_data_groups turns page content
 * into a table keyed by pattern number, holding a JSON array, a count or a list of regex matches.
 * detach_value pulls each field from one entity block into an Entity, passing every match through
 * the pattern's script, then its replace list, then its default value.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;
using Obremex.CommonLib.Util;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Obremex.Gather.Model
{
    [Serializable]
    public class Rule : Dummy.Rule
    {
        /// <summary>
        /// Gives the inherited text settings empty strings instead of null and sets Price to zero.
        /// </summary>
        public Rule()
        {
            SettingPattern = "";
            Summary = "";
            Description = "";
            Price = 0;
        }

        public bool HasLicense { get; set; }
        public string TrialText { get; set; }
        /// <summary>
        /// Holds the script engine that do_script creates on first use and keeps for every later
        /// call on this rule.
        /// </summary>
        public global::MSScriptControl.ScriptControl MSScriptControl { get; set; }

        /// <summary>
        /// Returns param unchanged when there is no script, otherwise whatever the script's run
        /// function returns as text; a null result becomes an empty string, which detach_value then
        /// replaces with the pattern's default value.
        /// </summary>
        private string do_script(string script, string param)
        {
            if (string.IsNullOrEmpty(script))
            {
                return param;
            }
            // The engine is created only on the first call and reused after that. Each call adds
            // its own pattern's code, which redefines the "run" function that is then called.
            if (this.MSScriptControl == null)
            {
                this.MSScriptControl = new global::MSScriptControl.ScriptControlClass();
                this.MSScriptControl.UseSafeSubset = true;
                this.MSScriptControl.Language = "JavaScript";
            }
            this.MSScriptControl.AddCode(script);
            // Run takes its arguments as an object array passed by reference, so the single value
            // is wrapped in one.
            object[] parameters = new object[] { param };
            object o = this.MSScriptControl.Run("run", ref parameters);
            if (o == null)
            {
                return "";
            }
            else
            {
                return o.ToString();
            }
        }

        /// <summary>
        /// Example: input "abc" with replace "a b\r\nc" becomes "bbc" after the first line and "bb"
        /// after the second. Because lines are split on single spaces, neither the old nor the new
        /// text can contain a space.
        /// </summary>
        private string replace_value(string input, string replace)
        {
            if (string.IsNullOrEmpty(replace))
                return input;
            // Each line of the replace list is either "old new" or just "old", which deletes that
            // text. Lines are applied in order, so a later line sees the output of earlier ones. A
            // line with more than one space, or with nothing before its space, is skipped.
            string[] input_lines = replace.Split('\n');
            foreach (string input_line in input_lines)
            {
                // Dropping \r lets lists with Windows line endings work; otherwise the \r would
                // end up inside the replacement text.
                string[] bits = input_line.Replace("\r", "").Split(' ');
                if (bits.Length == 0 || bits.Length > 2 || bits[0] == "")
                {
                    continue;
                }
                if (bits.Length == 1)
                {
                    input = input.Replace(bits[0], "");
                }
                else
                {
                    input = input.Replace(bits[0], bits[1]);
                }
            }
            return input;
        }

        /// <summary>
        /// These caches start empty, so until they are filled the lookups below return empty lists
        /// or null and detach_value returns null.
        /// </summary>
        public DateTime cacheGenerateTime = DateTime.Now;
        public LoopPage cacheLoopPage = new LoopPage();
        public RequestHeader cacheRequestHeader = new RequestHeader();
        public List<RegexPattern> cacheListRegexPattern = new List<RegexPattern>();
        public List<RegexPattern> cacheListRegexPatternDataGroup = new List<RegexPattern>();
        public List<RegexPattern> cacheListRegexPatternDetachValue = new List<RegexPattern>();
        public List<BranchPage> cacheListBranchPage = new List<BranchPage>();
        public List<Script> cacheListScript = new List<Script>();

        /// <summary>
        /// An empty bizType or rangeType means no filter on that field. A pattern is kept when its
        /// VIP level is at or below the caller's: with VIPLevel 1, patterns at levels 0 and 1 are
        /// kept and level 2 is dropped. Cache order is kept.
        /// </summary>
        public List<RegexPattern> getPatternsFromCache(int VIPLevel, string bizType = "", string rangeType = "")
        {
            List<RegexPattern> list = new List<RegexPattern>();
            foreach (RegexPattern pattern in cacheListRegexPattern)
            {
                if (!string.IsNullOrEmpty(bizType) && bizType != pattern.BizType)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(rangeType) && rangeType != pattern.RangeType)
                {
                    continue;
                }
                if (pattern.VIPLevel > VIPLevel)
                {
                    continue;
                }
                list.Add(pattern);
            }
            return list;
        }

        public RequestHeader getRequestHeaderFromCache()
        {
            return this.cacheRequestHeader;
        }

        /// <summary>
        /// Deletes every block wrapped in begin/end marker comments for one VIP level. For a Python
        /// rule at level 2 the pattern is "#vip2_begin.*?#vip2_end"; the lazy .*? ends each block
        /// at the nearest end marker, so two blocks of the same level are removed separately and
        /// the code between them is kept.
        /// </summary>
        private string remove_vipcode(string code, int vip_level)
        {
            string prefix = "";
            // Only "Python" uses "#"; every other Type, including an unknown one, uses "//".
            switch (this.Type)
            {
                case "CSharp":
                    prefix = "//";
                    break;
                case "Python":
                    prefix = "#";
                    break;
                default:
                    prefix = "//";
                    break;
            }
            string pattern = prefix + "vip" + vip_level + "_begin.*?" + prefix + "vip" + vip_level + "_end";
            MatchCollection ms = RegexHelper.MatchSingleLine(code, pattern);
            foreach (Match m in ms)
            {
                string value = m.Value;
                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }
                // Replace deletes every occurrence of the matched text, including any identical
                // copy elsewhere in the code.
                code = code.Replace(value, "");
            }
            return code;
        }

        /// <summary>
        /// Filters scripts by bizCode (empty means any) and VIP level, then strips the marked
        /// blocks for levels above the caller's from a clone, and that clone is what goes into the
        /// list.
        /// </summary>
        public List<Script> getScriptsFromCache(int VIPLevel, string bizCode = "")
        {
            List<Script> list = new List<Script>();
            foreach (Script script in cacheListScript)
            {
                if (!string.IsNullOrEmpty(bizCode) && bizCode != script.BizCode)
                {
                    continue;
                }
                if (script.VIPLevel > VIPLevel)
                {
                    continue;
                }
                Script newscript = script.Clone();
                // Levels run from VIPLevel + 1 up to 2: VIPLevel 0 strips vip1 and vip2 blocks, 1
                // strips only vip2, and 2 or higher strips nothing.
                for (int i = VIPLevel + 1; i <= 2; i++)
                {
                    newscript.SourceCode = remove_vipcode(newscript.SourceCode, i);
                }
                list.Add(newscript);
            }
            return list;
        }

        /// <summary>
        /// Returns the first branch page with an equal Number, or null.
        /// </summary>
        public BranchPage getBranchPageFromCache(string number)
        {
            foreach (BranchPage bp in this.cacheListBranchPage)
            {
                if (bp.Number == number)
                {
                    return bp;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first pattern that passes all three filters, with each empty argument
        /// matching anything; with all three empty it returns the first cached pattern. Returns
        /// null when nothing matches.
        /// </summary>
        public RegexPattern getPatternFromCache(string bizType, string rangeType, string number)
        {
            foreach (RegexPattern p in this.cacheListRegexPattern)
            {
                if (!string.IsNullOrEmpty(bizType) && bizType != p.BizType)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(rangeType) && rangeType != p.RangeType)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(number) && number != p.Number)
                {
                    continue;
                }
                return p;
            }
            return null;
        }

        /// <summary>
        /// Compares Number exactly, with no wildcard, and returns null when nothing matches.
        /// </summary>
        public RegexPattern getPattern(string number)
        {
            foreach (RegexPattern p in this.cacheListRegexPattern)
            {
                if (p.Number == number)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Later patterns with the same Number overwrite earlier entries. detachCount caps JSON
        /// arrays and counts but not regex match lists.
        /// </summary>
        public Hashtable detach_data_groups(int VIPLevel, string startUrl, string main_content, string page_content, string filter, int detachCount = 9999999)
        {
            Hashtable ht = new Hashtable();
            foreach (RegexPattern pattern in this.cacheListRegexPatternDataGroup)
            {
                if (pattern.VIPLevel > VIPLevel)
                {
                    continue;
                }
                string mypattern = pattern.Pattern;
                // filter is searched as text, so it must not be null, and a pattern is skipped
                // when its Number appears anywhere in it: filter "12" skips patterns "1", "2" and
                // "12".
                if (filter.Contains(pattern.Number))
                {
                    continue;
                }
                if (mypattern.StartsWith("json:"))
                {
                    //json格式的字符串
                    try
                    {
                        // If the content does not parse as JSON, the exception is swallowed and
                        // this pattern adds no entry. Nor does a key that is missing or not an array.
                        JObject jo = JObject.Parse(main_content);
                        if (jo != null)
                        {
                            string key = mypattern.Replace("json:", "");
                            JArray ja = jo[key] as JArray;
                            JArray ja_new = new JArray();
                            if (ja != null)
                            {
                                // Example: detachCount 3 with a 5-item array copies the first 3.
                                // An empty array stores an empty JArray; with detachCount 0 or
                                // less the first item is still copied before the check breaks the
                                // loop.
                                int maxCount = Math.Min(detachCount, ja.Count);
                                int i = 1;
                                foreach (JToken jt in ja)
                                {
                                    ja_new.Add(jt);
                                    if (i >= maxCount)
                                    {
                                        break;
                                    }
                                    i++;
                                }
                                if (ht.ContainsKey(pattern.Number))
                                {
                                    ht[pattern.Number] = ja_new;
                                }
                                else
                                {
                                    ht.Add(pattern.Number, ja_new);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (mypattern.StartsWith("count:"))
                {
                    try
                    {
                        int count = 0;
                        string countPattern = mypattern.Replace("count:", "");
                        string entity_count = RegexHelper.MatchOnceMultiLine(main_content, countPattern);
                        // On a missing or non-numeric match TryParse leaves count at 0, so the
                        // entry is still recorded as 0.
                        int.TryParse(entity_count, out count);
                        // Example: a matched "42" with detachCount 10 stores 10.
                        count = Math.Min(detachCount, count);
                        if (ht.ContainsKey(pattern.Number))
                        {
                            ht[pattern.Number] = count;
                        }
                        else
                        {
                            ht.Add(pattern.Number, count);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    //正则表达式
                    List<string> list = new List<string>();
                    // The content is first narrowed to the pattern's range, and empty matches are
                    // dropped; the list is stored even when it ends up empty.
                    string entity_block = pattern.getRangeContent(startUrl, main_content, page_content);
                    List<string> entity_list = pattern.Match(entity_block);
                    foreach (string one in entity_list)
                    {
                        if (string.IsNullOrEmpty(one))
                        {
                            continue;
                        }
                        list.Add(one);
                    }
                    if (ht.ContainsKey(pattern.Number))
                    {
                        ht[pattern.Number] = list;
                    }
                    else
                    {
                        ht.Add(pattern.Number, list);
                    }
                }
            }
            return ht;
        }

        /// <summary>
        /// A pattern with no match sets no value for its Number.
        /// </summary>
        public Entity detach_value(string entity_block)
        {
            if (this.cacheListRegexPatternDetachValue.Count <= 0)
            {
                return null;
            }
            Entity e = new Entity();
            foreach (RegexPattern pattern_detach in this.cacheListRegexPatternDetachValue)
            {
                List<string> list = pattern_detach.Match(entity_block);
                foreach (string value in list)
                {
                    string v = value;
                    v = do_script(pattern_detach.JSCode, v);
                    v = replace_value(v, pattern_detach.Replace);
                    // The default also applies when the script or the replace list empties a real
                    // match, for example replace "N/A" applied to the value "N/A".
                    if (string.IsNullOrEmpty(v))
                    {
                        v = pattern_detach.DefaultValue;
                    }
                    e.SetValue(pattern_detach.Number, v);
                    // Any ResultSelect other than "All" keeps only the first match; "All" calls
                    // SetValue once for each match, in order.
                    if (pattern_detach.ResultSelect != "All")
                    {
                        break;
                    }
                }
                // The key is added whether or not the pattern matched. Example: patterns "3" and
                // "7" needing download build "3,7,", which is trimmed below to "3,7".
                if (pattern_detach.IsNeedDownload == 1)
                {
                    e.DownloadKey = e.DownloadKey + pattern_detach.Number + ",";
                }
            }
            if (e.DownloadKey.Length > 0)
            {
                e.DownloadKey = e.DownloadKey.Substring(0, e.DownloadKey.Length - 1);
            }
            return e;
        }
    }
}
