/*
 * Holds the values split out of one data block, keyed by a rule pattern's Number: SetValue appends
 * under a key and creates its list on first use, and GetValues reads them back.
 */
using System;
using System.Collections.Generic;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// 从一个数据块中分离出的值，按规则表达式的Number存放
    /// </summary>
    [Serializable]
    public class Entity
    {
        public Dictionary<string, List<string>> Values = new Dictionary<string, List<string>>();

        /// <summary>
        /// 要下载的值的Number，逗号分隔
        /// </summary>
        public string DownloadKey = "";

        public void SetValue(string number, string value)
        {
            if (!Values.ContainsKey(number))
            {
                Values.Add(number, new List<string>());
            }
            Values[number].Add(value);
        }

        /// <summary>
        /// 这个Number下的全部值，没有时为空列表
        /// </summary>
        public List<string> GetValues(string number)
        {
            List<string> list;
            // A missing key returns a new empty list that is not stored, so adding to it leaves
            // Values unchanged.
            return Values.TryGetValue(number, out list) ? list : new List<string>();
        }
    }
}
