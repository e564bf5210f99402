/*
 * Describes one regular expression of a gathering rule and applies it. getRangeContent uses
 * RangeType to pick which text the pattern runs over, and Match returns the text of every match in
 * order. The other properties are carried as data for other code.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obremex.CommonLib.Util;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// 规则中的一个正则表达式
    /// </summary>
    [Serializable]
    public class RegexPattern
    {
        public string Number { get; set; }
        public string Pattern { get; set; }
        public string BizType { get; set; }
        /// <summary>
        /// 匹配范围: Url, Page, 其余为主页面内容
        /// </summary>
        public string RangeType { get; set; }
        public int VIPLevel { get; set; }
        public string JSCode { get; set; }
        public string Replace { get; set; }
        public string DefaultValue { get; set; }
        /// <summary>
        /// All 取全部匹配，其余只取第一个
        /// </summary>
        public string ResultSelect { get; set; }
        public int IsNeedDownload { get; set; }

        public string getRangeContent(string startUrl, string mainContent, string pageContent)
        {
            // Only the exact, case-sensitive values Url and Page select those texts. Null, empty
            // or any other value falls through to the main page content.
            switch (RangeType)
            {
                case "Url":
                    return startUrl;
                case "Page":
                    return pageContent;
                default:
                    return mainContent;
            }
        }

        /// <summary>
        /// 按顺序返回每个匹配的值
        /// </summary>
        public List<string> Match(string text)
        {
            List<string> list = new List<string>();
            foreach (Match m in RegexHelper.MatchSingleLine(text, Pattern))
            {
                list.Add(m.Value);
            }
            return list;
        }
    }
}
