/*
 * Holds product data for OEM builds. ProductEntity.Instance is a replaceable singleton whose
 * setter turns null into a new empty entity, so readers never see a null instance. Its Rules list
 * is what GetUsableTemplate filters against. OEMManager decides OEM mode only from whether the
 * OEMNumber config value is non-empty, and reads the config on every access.
 */
using System.Collections.Generic;
using Obremex.CommonLib.App;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// OEM产品信息
    /// </summary>
    public class OEMProduct
    {
        public string ProductName { get; set; } = "";
        public string UrlBuy { get; set; } = "";
        public string UrlWebSite { get; set; } = "";
        public string SettingPattern { get; set; } = "";
        public string Custom1 { get; set; } = "";
        public string Custom2 { get; set; } = "";
        public string Custom3 { get; set; } = "";
    }
}

namespace Obremex.Gather
{
    public class ProductEntity
    {
        private static ProductEntity instance = new ProductEntity();

        public static ProductEntity Instance
        {
            get { return instance; }
            // A null assignment is replaced by an empty entity, so Instance = null leaves Rules
            // empty.
            set { instance = value ?? new ProductEntity(); }
        }

        public OEMProduct entity = new OEMProduct();

        /// <summary>
        /// OEM版可用的规则
        /// </summary>
        public List<Model.Rule> Rules = new List<Model.Rule>();

        public string UrlBuy
        {
            // entity is a public field and can be set to null, in which case these getters return
            // "".
            get { return entity == null ? "" : entity.UrlBuy; }
        }

        public string UrlWebSite
        {
            get { return entity == null ? "" : entity.UrlWebSite; }
        }
    }
}

namespace Obremex.Framework.UI.WinForm
{
    public class OEMManager
    {
        public static readonly OEMManager Instance = new OEMManager();

        public string Number
        {
            get { return Global.config.getValue("OEMNumber"); }
        }

        public bool isOEM
        {
            // A number made only of spaces still counts as OEM; only null or empty turns OEM mode
            // off.
            get { return !string.IsNullOrEmpty(Number); }
        }
    }
}
