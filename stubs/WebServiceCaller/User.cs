// Stand-in for the account and licence web service: sign-in is local, every licence or OEM request is refused.
using Obremex.CommonLib.App;

namespace Obremex.Framework.WebServiceCaller
{
    public class User
    {
        public static readonly User Instance = new User();

        /// <summary>
        /// Any non-empty name and password signs in.
        /// </summary>
        public bool Login(string loginName, string password)
        {
            if (string.IsNullOrEmpty(loginName) || string.IsNullOrEmpty(password))
            {
                return false;
            }
            Global.Token = System.Guid.NewGuid().ToString("N");
            Global.LoginName = loginName;
            Global.Password = password;
            return true;
        }

        public void Logout(string token)
        {
            Global.Token = "";
            Global.LoginName = "";
            Global.Password = "";
        }

        /// <summary>
        /// The signed-in user's password changes when the old one is right.
        /// </summary>
        public bool ModifyPassword(string oldPassword, string newPassword)
        {
            if (string.IsNullOrEmpty(Global.Token) || oldPassword != Global.Password || string.IsNullOrEmpty(newPassword))
            {
                return false;
            }
            Global.Password = newPassword;
            return true;
        }

        /// <summary>
        /// The licence service: always refuses.
        /// </summary>
        public bool UpdateLicenseCode(string productCode, string type, string oemNumber)
        {
            return false;
        }

        /// <summary>
        /// The OEM product service: always refuses.
        /// </summary>
        public string WSCall(bool isEncrypt, string productCode, string content, string key)
        {
            return "no oem";
        }
    }

    /// <summary>
    /// Stand-in for the update service: says what it would do.
    /// </summary>
    public class UpdateManager
    {
        public static readonly UpdateManager Instance = new UpdateManager();

        public void LiveUpdate()
        {
            Global.Tip = "检测更新: 更新服务不可用 (" + Global.Instance.AppVersion + ")";
            Global.logs.AddInfo(Global.Tip);
        }
    }
}
