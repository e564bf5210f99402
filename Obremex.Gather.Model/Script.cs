/*
 * Serializable data classes for a rule: its attached script, branch and loop page markers, and the
 * charset and cookie used when fetching pages.
 */
using System;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// 规则附带的脚本，vip1/vip2段按会员等级去除
    /// </summary>
    [Serializable]
    public class Script
    {
        public string BizCode { get; set; }
        public int VIPLevel { get; set; }
        public string SourceCode { get; set; }

        public Script Clone()
        {
            // This is a shallow copy, but every property is an int or a string, so the copy shares
            // no mutable state.
            return (Script)MemberwiseClone();
        }
    }

    [Serializable]
    public class BranchPage
    {
        public string Number { get; set; }
    }

    [Serializable]
    public class LoopPage
    {
    }

    /// <summary>
    /// 抓取页面时用的编码和Cookie
    /// </summary>
    [Serializable]
    public class RequestHeader
    {
        public string Charset { get; set; } = "utf-8";
        public string Cookie { get; set; } = "";
    }
}
