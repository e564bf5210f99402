/*
 * Thin wrappers over Regex that treat a null input as an empty string, so the caller gets no match
 * instead of an exception. The method name picks the option: Multiline lets ^ and $ match at every
 * line break, and Singleline lets . match newlines.
 */
using System.Text.RegularExpressions;

namespace Obremex.CommonLib.Util
{
    /// <summary>
    /// 正则表达式帮助类
    /// </summary>
    public static class RegexHelper
    {
        /// <summary>
        /// 第一个匹配的值，没有匹配时返回空串
        /// </summary>
        public static string MatchOnceMultiLine(string input, string pattern)
        {
            // Match.Value is an empty string when nothing matches. For example, the pattern \d+ on
            // "abc" gives "".
            return Regex.Match(input ?? "", pattern, RegexOptions.Multiline).Value;
        }

        public static MatchCollection MatchMultiLine(string input, string pattern)
        {
            return Regex.Matches(input ?? "", pattern, RegexOptions.Multiline);
        }

        public static MatchCollection MatchSingleLine(string input, string pattern)
        {
            return Regex.Matches(input ?? "", pattern, RegexOptions.Singleline);
        }

        public static bool HasMatch(string input, string pattern, RegexOptions options)
        {
            return Regex.IsMatch(input ?? "", pattern, options);
        }
    }
}
