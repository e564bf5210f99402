/*
 * Dialog forms assembled with BaseForm's AddRow and AddOkCancel. Most read their initial values
 * from Global.config or another Config and write them back only when OK is pressed, so Cancel
 * leaves the stored values untouched. Settings are stored as strings, with booleans stored as "1"
 * or "0". Other forms submit feedback to the official website, log in with a trial exit, change
 * the password, and show a web page in an embedded browser.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Image;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.UI.WinForm;
using Obremex.CommonLib.Util;
using Obremex.Framework.Cloud;
using Obremex.Framework.WebServiceCaller;

namespace Obremex.Framework.UI.WinForm
{
    /// <summary>
    /// 系统选项
    /// </summary>
    public class SettingForm : BaseForm
    {
        /// <summary>
        /// Each entry is {config key, checkbox text}; the key also becomes the checkbox Name, which
        /// is how the OK handler writes each value back.
        /// </summary>
        public static readonly string[][] Options =
        {
            new[] { "IsDownloadAll", "下载全部，不弹出选择窗口" },
            new[] { "PlayMedia", "下载完毕播放提示音" },
            new[] { "MinisizeAsHide", "最小化时隐藏到托盘" },
            new[] { "NoWebSiteName", "保存时不建网站名目录" },
            new[] { "ShowFailReason", "没有下载到文件时提示查阅教程" }
        };

        public SettingForm()
        {
            Text = "系统选项";
            Size = new Size(360, 260);
            // Empty labels put each checkbox in the right column with its own text as the caption.
            List<CheckBox> boxes = Options.Select(o => AddRow("", new CheckBox
            {
                Name = o[0],
                Text = o[1],
                Checked = Global.config.getStringValue(o[0], o[0] == "PlayMedia" ? "1" : "0") == "1"
            })).ToList();
            AddOkCancel(() =>
            {
                // All values are set first and then saved together by the save call that follows.
                boxes.ForEach(b => Global.config.setValue(b.Name, b.Checked ? "1" : "0", false));
                Global.config.save(true);
                return true;
            });
        }
    }

    /// <summary>
    /// 代理设置
    /// </summary>
    public class ProxySettingForm : BaseForm
    {
        public ProxySettingForm()
        {
            Text = "设置代理";
            Size = new Size(380, 260);
            // Index-aligned with the combo items: a stored "" means system default, "None" means
            // no proxy and "Custom" means a custom proxy.
            string[] types = { "", "None", "Custom" };
            ComboBox type = AddRow("代理", new ComboBox { Name = "ProxyType", DropDownStyle = ComboBoxStyle.DropDownList });
            type.Items.AddRange(new object[] { "系统默认", "不使用代理", "自定义" });
            // An unknown or missing stored value gives IndexOf -1, which Math.Max turns into 0,
            // the system default.
            type.SelectedIndex = Math.Max(0, Array.IndexOf(types, Global.config.getValue("ProxyType")));
            TextBox[] fields =
            {
                AddRow("地址(host:port)", new TextBox { Name = "ProxyAddress" }),
                AddRow("用户名", new TextBox { Name = "ProxyUser" }),
                AddRow("密码", new TextBox { Name = "ProxyPassword", UseSystemPasswordChar = true }),
                AddRow("不使用代理的域名(逗号分隔)", new TextBox { Name = "ProxyExceptDomain" })
            };
            // Each text box's Name is its config key, so loading and saving use the same loop.
            foreach (TextBox field in fields)
            {
                field.Text = Global.config.getValue(field.Name);
            }
            AddOkCancel(() =>
            {
                Global.config.setValue("ProxyType", types[type.SelectedIndex], false);
                foreach (TextBox field in fields)
                {
                    Global.config.setValue(field.Name, field.Text.Trim(), false);
                }
                Global.config.save(true);
                return true;
            });
        }
    }

    /// <summary>
    /// 键值表格，确定时写回
    /// </summary>
    public class KeyValueForm : BaseForm
    {
        /// <summary>
        /// AllowUserToAddRows shows an empty row at the bottom where the user can add new keys.
        /// </summary>
        protected readonly DataGridView grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, AllowUserToAddRows = true };

        protected KeyValueForm(string title, Config config)
        {
            Text = title;
            Size = new Size(520, 420);
            grid.Columns.Add("Key", "键");
            grid.Columns.Add("Value", "值");
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (KeyValuePair<string, string> kv in config.getValues())
            {
                grid.Rows.Add(kv.Key, kv.Value);
            }
            Controls.Add(grid);
            AddOkCancel(() =>
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    string key = Convert.ToString(row.Cells[0].Value);
                    // The placeholder new row and rows with empty keys are skipped. Only rows
                    // still present are written, so a row removed from the grid leaves its key in
                    // the config.
                    if (!row.IsNewRow && !string.IsNullOrEmpty(key))
                    {
                        config.setValue(key, Convert.ToString(row.Cells[1].Value), false);
                    }
                }
                config.save(true);
                return true;
            });
        }
    }

    public class GlobalSettingForm : KeyValueForm
    {
        public GlobalSettingForm() : base("全局设置", Global.config)
        {
        }
    }

    public class MultiLanguageForm : KeyValueForm
    {
        /// <summary>
        /// Edits MultiLanguage.Current, which is whichever table is loaded when the form is
        /// created.
        /// </summary>
        public MultiLanguageForm() : base("多语言", MultiLanguage.Current)
        {
        }
    }

    public class OEMSettingForm : BaseForm
    {
        public OEMSettingForm()
        {
            Text = "OEM设置";
            Size = new Size(320, 140);
            TextBox number = AddRow("OEM编号", new TextBox { Name = "OEMNumber", Text = Global.config.getValue("OEMNumber") });
            AddOkCancel(() =>
            {
                // Here setValue is called with true and no separate save follows, unlike the other
                // forms.
                Global.config.setValue("OEMNumber", number.Text.Trim(), true);
                return true;
            });
        }
    }

    /// <summary>
    /// 网站列表管理: 未勾选的模板写入 filter_website.xml，不在模板列表中显示
    /// </summary>
    public class WebsiteFilterForm : BaseForm
    {
        public List<Template> templates = new List<Template>();
        /// <summary>
        /// DisplayMember "Name" makes the list show each Template by its Name property.
        /// </summary>
        private readonly CheckedListBox list = new CheckedListBox { Name = "list", Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "Name" };
        private readonly Config filter = new Config();

        public WebsiteFilterForm()
        {
            Text = "网站列表管理";
            Size = new Size(360, 400);
            filter.setFilename(Path.Combine(Application.StartupPath, "filter_website.xml"));
            filter.loadConfig();
            Controls.Add(list);
            AddOkCancel(() =>
            {
                for (int i = 0; i < list.Items.Count; i++)
                {
                    // The stored value is inverted: a checked (shown) template stores "0" and an
                    // unchecked one stores "1".
                    filter.setValue(((Template)list.Items[i]).Number, list.GetItemChecked(i) ? "0" : "1", false);
                }
                filter.save(true);
                return true;
            });
        }

        /// <summary>
        /// templates must be assigned before the form loads, because the list is filled here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            foreach (Template t in templates)
            {
                // Any value other than "1", including a missing key, shows the template checked.
                list.Items.Add(t, filter.getValue(t.Number) != "1");
            }
            base.OnLoad(e);
        }
    }

    /// <summary>
    /// 问题反馈: 文字和截图提交到官网
    /// </summary>
    public class FeedbackForm : BaseForm
    {
        public string Category = "Feedback";
        public string Tip = "";
        public string InputTip = "";
        /// <summary>
        /// Optional screenshot; when set, it is PNG-encoded and sent in Base64 as Data2.
        /// </summary>
        public System.Drawing.Image _img;
        private readonly TextBox tbxContent = new TextBox { Name = "tbxContent", Multiline = true, Dock = DockStyle.Fill };
        private readonly Label lblTip = new Label { Name = "lblTip", Dock = DockStyle.Top, Height = 36, ForeColor = Color.Gray };

        public FeedbackForm()
        {
            Text = "问题反馈";
            Size = new Size(460, 320);
            Controls.Add(tbxContent);
            Controls.Add(lblTip);
            tbxContent.Enter += (s, e) =>
            {
                // Gray text marks the InputTip placeholder; the first focus clears it and switches
                // to the normal text colour.
                if (tbxContent.ForeColor == Color.Gray)
                {
                    tbxContent.Text = "";
                    tbxContent.ForeColor = SystemColors.WindowText;
                }
            };
            AddOkCancel(submit, "提交");
        }

        protected override void OnLoad(EventArgs e)
        {
            lblTip.Text = Tip;
            tbxContent.Text = InputTip;
            tbxContent.ForeColor = Color.Gray;
            base.OnLoad(e);
        }

        private bool submit()
        {
            // If the user never entered the box, the gray placeholder counts as empty content.
            string content = tbxContent.ForeColor == Color.Gray ? "" : tbxContent.Text.Trim();
            string image = "";
            if (_img != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    _img.Save(ms, ImageFormat.Png);
                    image = Convert.ToBase64String(ms.ToArray());
                }
            }
            string url = String.Format("{0}/WebService/WSCall.ashx?Cmd=Feedback", Global.OfficalWebsite);
            // Fields are sent as "Name:value," pairs in one comma-separated string.
            string data = "BizCode:" + Category + ",LoginName:" + Global.LoginName + ",Data1:" + content + ",Data2:" + image + ",";
            // An empty reply counts as failure and keeps the dialog open, and Global.Tip supplies
            // the message shown.
            if (string.IsNullOrEmpty(new PIWebRequest().PostData(url, data)))
            {
                MessageBox.Show("提交失败：" + Global.Tip);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 登录；试用按钮返回Ignore
    /// </summary>
    public class LoginFormV1 : BaseForm
    {
        public string LogoPath = "";
        public string ForgetPasswordUrl = "";
        /// <summary>
        /// Height 0 hides the logo until OnLoad finds an image.
        /// </summary>
        private readonly PictureBox logo = new PictureBox { Name = "logo", Dock = DockStyle.Top, Height = 0, SizeMode = PictureBoxSizeMode.Zoom };

        public LoginFormV1()
        {
            Text = "登录";
            Size = new Size(340, 220);
            TextBox name = AddRow("用户名", new TextBox { Name = "tbxLoginName" });
            TextBox password = AddRow("密码", new TextBox { Name = "tbxPassword", UseSystemPasswordChar = true });
            LinkLabel forget = AddRow("", new LinkLabel { Name = "llForgetPassword", Text = "忘记密码" });
            // ForgetPasswordUrl is read at click time, so it may be set after construction.
            forget.LinkClicked += (s, e) => Process.Start(ForgetPasswordUrl);
            Controls.Add(logo);
            Button ok = AddOkCancel(() =>
            {
                if (User.Instance.Login(name.Text.Trim(), password.Text))
                {
                    return true;
                }
                MessageBox.Show("用户名或密码错误");
                return false;
            }, "登录");
            // Trial closes the dialog with DialogResult.Ignore without trying to log in, so
            // callers can tell it apart from OK and Cancel.
            Button trial = new Button { Name = "btnTrial", Text = "试用", DialogResult = DialogResult.Ignore };
            // Added to the same bottom bar as OK and Cancel; with right-to-left flow it appears to
            // the left of OK.
            ok.Parent.Controls.Add(trial);
        }

        protected override void OnLoad(EventArgs e)
        {
            logo.Image = ImageHelper.LoadFromFile(LogoPath);
            // An empty or missing LogoPath gives null, which collapses the logo area.
            logo.Height = logo.Image == null ? 0 : 60;
            base.OnLoad(e);
        }
    }

    public class LoginFormOEM : LoginFormV1
    {
    }

    public class UserModifyPasswordFormV1 : BaseForm
    {
        public bool IsSendMail = false;
        public string LoginTipText = "";

        public UserModifyPasswordFormV1()
        {
            Text = "修改密码";
            Size = new Size(340, 200);
            TextBox old = AddRow("原密码", new TextBox { Name = "tbxOldPassword", UseSystemPasswordChar = true });
            TextBox password = AddRow("新密码", new TextBox { Name = "tbxNewPassword", UseSystemPasswordChar = true });
            TextBox confirm = AddRow("确认新密码", new TextBox { Name = "tbxConfirmPassword", UseSystemPasswordChar = true });
            AddOkCancel(() =>
            {
                // A missing token is treated as not logged in; LoginTipText replaces the default
                // message when it is set.
                if (string.IsNullOrEmpty(Global.Token))
                {
                    MessageBox.Show(string.IsNullOrEmpty(LoginTipText) ? "请先登录" : LoginTipText);
                    return false;
                }
                // The confirmation check runs first, so ModifyPassword is not called when the two
                // new passwords differ.
                if (password.Text != confirm.Text || !User.Instance.ModifyPassword(old.Text, password.Text))
                {
                    MessageBox.Show("原密码错误或两次输入的新密码不一致");
                    return false;
                }
                MessageBox.Show("密码已修改");
                return true;
            });
        }
    }

    /// <summary>
    /// 显示网页，按钮以OK关闭
    /// </summary>
    public class WebFormShow : BaseForm
    {
        public string Url = "";
        public string CloseButtonText = "关闭";
        private readonly IEBrowser browser = new IEBrowser("") { Name = "browser", Dock = DockStyle.Fill };
        /// <summary>
        /// DialogResult OK makes this button close the modal form without a click handler.
        /// </summary>
        private readonly Button close = new Button { Name = "btnClose", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };

        public WebFormShow(int width, int height)
        {
            Size = new Size(width, height);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(browser);
            Controls.Add(close);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Url and CloseButtonText are public fields read at load time, so set them between
            // construction and ShowDialog.
            close.Text = CloseButtonText;
            if (!string.IsNullOrEmpty(Url))
            {
                browser.Navigate(Url);
            }
            base.OnLoad(e);
        }
    }

    public class WebLoginForm : BaseForm
    {
        public WebLoginForm(string url, string loginName, string password)
        {
            Text = url;
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            // Navigation starts at once in the IEBrowser constructor, and the form title shows the
            // URL.
            Controls.Add(new IEBrowser(url) { Name = "browser", Dock = DockStyle.Fill });
        }
    }
}
