/*
 * Holds process-wide state in static members: the config loaded on first use, the shared Log,
 * login fields and an offline flag. OfficalDomain and IsDebugMode read the config on every access,
 * so a setValue made elsewhere shows up at once without a reload.
 */
using System;
using System.IO;
using System.Reflection;

namespace Obremex.CommonLib.App
{
    /// <summary>
    /// 全局: 配置、日志、登录信息、官网地址
    /// </summary>
    public class Global
    {
        public static readonly Global Instance = new Global();

        public static string StartupPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        private static Config _config;

        /// <summary>
        /// 程序目录下的 config.xml，首次使用时读入
        /// </summary>
        public static Config config
        {
            get
            {
                // The config is created from config.xml in the application base directory on first
                // access, and later calls return that same instance.
                if (_config == null)
                {
                    Config c = new Config();
                    c.setFilename(Path.Combine(StartupPath, "config.xml"));
                    c.loadConfig();
                    _config = c;
                }
                return _config;
            }
        }

        public static Log logs = new Log();
        public static string Tip = "";
        public static string Token = "";
        public static string LoginName = "";
        public static string Password = "";
        public static string ProductCode = "ObremexDownload";
        public static bool? IsOffLine = null;

        public static string OfficalDomain
        {
            get { return config.getStringValue("OfficalDomain", "localhost"); }
            // This changes memory only (save is false). The domain reaches config.xml only when a
            // later setValue or save call passes true.
            set { config.setValue("OfficalDomain", value, false); }
        }

        public static string OfficalWebsite
        {
            get { return "http://" + OfficalDomain; }
        }

        public static bool IsDebugMode
        {
            // Only the exact string "1" turns debug mode on, unlike getBoolValue, which also
            // accepts "true".
            get { return config.getValue("IsDebugMode") == "1"; }
        }

        public string AppVersion
        {
            // GetEntryAssembly can return null when there is no managed entry point, so the
            // executing assembly's version is used instead.
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString(); }
        }

        /// <summary>
        /// 授权服务给出的序列号；授权服务不可用，没有授权
        /// </summary>
        public static string GetLicensedSerial()
        {
            return "";
        }

        /// <summary>
        /// 授权到期日；没有授权时为null
        /// </summary>
        public static DateTime? GetExpireDate()
        {
            return null;
        }
    }
}
