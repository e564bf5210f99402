/*
 * Serializable record of a rule's basic data, which the derived Gather.Model Rule extends with
 * cached patterns and value extraction.
 */
using System;

namespace Obremex.Gather.Model.Dummy
{
    /// <summary>
    /// 采集规则的基本信息
    /// </summary>
    [Serializable]
    public class Rule
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// 脚本语言: CSharp, Python
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// These strings default to null here, while the derived Rule's constructor sets
        /// SettingPattern, Summary and Description to empty.
        /// </summary>
        public string SettingPattern { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
    }
}
