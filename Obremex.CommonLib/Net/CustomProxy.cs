/*
 * Builds a WebProxy from the ProxyAddress, ProxyUser and ProxyPassword settings in the global
 * config.
 */
using System.Net;
using Obremex.CommonLib.App;

namespace Obremex.CommonLib.Net
{
    /// <summary>
    /// 自定义代理: 配置ProxyAddress(host:port)，ProxyUser/ProxyPassword
    /// </summary>
    public static class CustomProxy
    {
        public static WebProxy CreateInstance()
        {
            WebProxy proxy = new WebProxy(Global.config.getValue("ProxyAddress"));
            string user = Global.config.getValue("ProxyUser");
            // Credentials are attached only when a user name is set. The password is then passed
            // as stored, even if it is empty.
            if (!string.IsNullOrEmpty(user))
            {
                proxy.Credentials = new NetworkCredential(user, Global.config.getValue("ProxyPassword"));
            }
            return proxy;
        }
    }
}
