/*
 * Drives the main MultiTaskForm through its menus, buttons, private handlers and hot keys.
 * Ui.WithWindow opens the window, and a second callback answers each form raised during the run,
 * telling them apart by type. The tests cover system options, proxy settings, the template list,
 * sign-in and password change, copying URLs, and posts to the configured official domain. They
 * also cover hidden debug keys, the shutdown checkbox and a language file. Values written to the
 * static Global.config are put back afterwards because every test shares it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Util;
using Obremex.Download;
using Obremex.Download.Core;
using Obremex.Framework.Cloud;
using Obremex.Framework.UI.WinForm;
using Xunit;

namespace Backend.Tests
{
    public class MenuTests
    {
        private static ToolStripMenuItem Menu(MultiTaskForm form, string name)
        {
            // all starts as null so the lambda can call itself. It flattens each ToolStripMenuItem
            // and its drop-down children depth first, and Single requires exactly one item with
            // the name.
            Func<ToolStripItemCollection, IEnumerable<ToolStripMenuItem>> all = null;
            all = items => items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(all(i.DropDownItems)));
            return all(((MenuStrip)form.c("msMain")).Items).Single(i => i.Name == name);
        }

        [Fact]
        public void SystemOptionsTakeEffect()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                Ui.NewFolder();
                List<string> asked = new List<string>();
                try
                {
                Ui.WithWindow(form =>
                {
                    // The settings form is answered below by ticking both boxes and pressing OK,
                    // which is expected to store 1 for each key.
                    Menu(form, "tsmiSetting").PerformClick();
                    Assert.Equal("1", Global.config.getValue("MinisizeAsHide"));
                    Assert.Equal("1", Global.config.getValue("ShowFailReason"));

                    // With MinisizeAsHide on, the show/hide item hides the window, and a left
                    // click on the tray icon shows it again.
                    Ui.Call(form, "tsmiShowOrHide_Click", null, EventArgs.Empty);
                    Assert.False(form.Visible);
                    Ui.Call(form, "notifyIcon1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    Assert.True(form.Visible);

                    ((ComboBox)form.c("cbxTemplate")).SelectedValue = "images";
                    form.c("cbxUrl").Text = server.Url + "links";
                    form.c("cbxSaveFolder").Text = Global.config.getValue("ResourceSaveFolder");
                    // This run is expected to end with one particular message box, whose text the
                    // answer callback records before replying No.
                    Ui.Run(form);
                    Ui.WaitFor(() => asked.Contains("是否需要到官网查阅教程?"));

                    ((ContextMenuStrip)form.GetType().GetField("menuNotify", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form)).Items["tsmiExit"].PerformClick();
                    Assert.True(form.IsDisposed);
                }, f =>
                {
                    if (f is SettingForm)
                    {
                        Ui.Find<CheckBox>(f, "MinisizeAsHide").Checked = true;
                        Ui.Find<CheckBox>(f, "ShowFailReason").Checked = true;
                        Ui.Click(f, "btnOK");
                    }
                    else
                    {
                        asked.Add(Ui.MessageText(f));
                        f.DialogResult = DialogResult.No;
                    }
                });
                }
                finally
                {
                    // Both options go back to 0 even when an assertion above failed.
                    Global.config.setValue("MinisizeAsHide", "0", true);
                    Global.config.setValue("ShowFailReason", "0", true);
                }

            }
        }

        [Fact]
        public void ProxySettingRoutesTheRunThroughTheProxy()
        {
            // anyHost lets the server answer requests addressed to gather.invalid, as a proxy
            // receives them, with Pages.Serve supplying the pages.
            using (LocalServer proxy = new LocalServer(Pages.Serve, true))
            {
                string folder = Ui.NewFolder();
                Global.config.setValue("IsDownloadAll", "1", false);
                Ui.WithWindow(form =>
                {
                    Menu(form, "tsmiProxy").PerformClick();
                    ((ComboBox)form.c("cbxTemplate")).SelectedValue = "images";
                    form.c("cbxUrl").Text = "http://gather.invalid/gallery";
                    form.c("cbxSaveFolder").Text = folder;
                    Ui.Run(form);
                }, f =>
                {
                    if (f is ProxySettingForm)
                    {
                        // Index 2 must select a setting that sends requests to ProxyAddress,
                        // because gather.invalid can only be reached through the server.
                        Ui.Find<ComboBox>(f, "ProxyType").SelectedIndex = 2;
                        Ui.Find<TextBox>(f, "ProxyAddress").Text = new Uri(proxy.Url).Authority;
                        Ui.Click(f, "btnOK");
                    }
                    else
                        Ui.Yes(f);
                });
                Global.config.setValue("ProxyType", "", false);
                // Six png files under Gallery show that the whole run went through the proxy.
                Assert.Equal(6, Directory.GetFiles(Path.Combine(folder, "Gallery"), "*.png", SearchOption.AllDirectories).Length);
            }
        }

        [Fact]
        public void UncheckedSitesLeaveTheTemplateList()
        {
            bool keepLinks = false;
            Action<Form> answer = f =>
            {
                // keepLinks decides whether item 1 of the site list is checked, and OK then
                // rebuilds the template combo box.
                Ui.Find<CheckedListBox>(f, "list").SetItemChecked(1, keepLinks);
                Ui.Click(f, "btnOK");
            };
            Ui.WithWindow(form =>
            {
                Menu(form, "tsmiSiteList").PerformClick();
                // With the second site unchecked, only images is left; checking it again restores
                // two templates.
                Assert.Equal(new[] { "images" }, ((ComboBox)form.c("cbxTemplate")).Items.Cast<Template>().Select(t => t.Number));
                keepLinks = true;
                Menu(form, "tsmiSiteList").PerformClick();
                Assert.Equal(2, ((ComboBox)form.c("cbxTemplate")).Items.Count);
            }, answer);
        }

        [Fact]
        public void SignInIsRefusedALicenceThenSignsOffAndChangesPassword()
        {
            List<string> messages = new List<string>();
            // The first password change gives a wrong old password and must leave pw in place; the
            // second gives pw and sets pw2.
            string[] oldPasswords = { "wrong", "pw" };
            int attempt = 0;
            bool trial = false;
            Ui.WithWindow(form =>
            {
                // Signing in as bob with pw succeeds, and the refused licence request shows the
                // trial message recorded from the message box.
                Ui.Call(form, "llLogin_LinkClicked", null, null);
                Assert.Contains("您尚未订购本软件，现在可以体验试用", messages);
                Assert.Contains("bob", form.c("lblUserInfo").Text);
                Assert.Equal("注销", form.c("llLogin").Text);

                Menu(form, "tsmiModifyPassword").PerformClick();
                Assert.Equal("pw", Global.Password);
                Menu(form, "tsmiModifyPassword").PerformClick();
                Assert.Equal("pw2", Global.Password);

                // A second click signs out: the token is cleared and the link returns to its login
                // text.
                Ui.Call(form, "llLogin_LinkClicked", null, null);
                Assert.Equal("", Global.Token);
                Assert.Equal("登录", form.c("llLogin").Text);

                // In trial mode the login form presses btnTrial, which leaves no token and marks
                // the user info as a limited trial.
                trial = true;
                Ui.Call(form, "llLogin_LinkClicked", null, null);
                Assert.Equal("", Global.Token);
                Assert.Contains("试用功能受限", form.c("lblUserInfo").Text);
            }, f =>
            {
                if (f is LoginFormV1)
                {
                    Ui.Find<TextBox>(f, "tbxLoginName").Text = "bob";
                    Ui.Find<TextBox>(f, "tbxPassword").Text = "pw";
                    Ui.Click(f, trial ? "btnTrial" : "btnOK");
                }
                else if (f is UserModifyPasswordFormV1)
                {
                    Ui.Find<TextBox>(f, "tbxOldPassword").Text = oldPasswords[attempt++];
                    Ui.Find<TextBox>(f, "tbxNewPassword").Text = "pw2";
                    Ui.Find<TextBox>(f, "tbxConfirmPassword").Text = "pw2";
                    // The extra action cancels the password form if it is still open after OK, so
                    // a rejected old password does not leave the dialog blocking the test.
                    Ui.Click(f, "btnOK", () => { if (f.Visible) f.DialogResult = DialogResult.Cancel; });
                }
                else
                {
                    messages.Add(Ui.MessageText(f));
                    Ui.Yes(f);
                }
            });
        }

        [Fact]
        public void CopyUrlPutsTheSelectedRowsOnTheClipboard()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                Ui.NewFolder();
                Global.config.setValue("IsDownloadAll", "1", false);
                Ui.WithWindow(form =>
                {
                    ((ComboBox)form.c("cbxTemplate")).SelectedValue = "images";
                    form.c("cbxUrl").Text = server.Url + "gallery";
                    form.c("cbxSaveFolder").Text = Global.config.getValue("ResourceSaveFolder");
                    Ui.Run(form);
                    DataGridView grid = (DataGridView)form.c("dgvTask");
                    // The test waits for four grid rows before selecting. Rows 0 and 2 both carry
                    // the gallery URL, so the clipboard holds it twice, one per line.
                    Ui.WaitFor(() => grid.RowCount == 4);
                    grid.ClearSelection();
                    grid.Rows[0].Selected = true;
                    grid.Rows[2].Selected = true;
                    ((ContextMenuStrip)grid.ContextMenuStrip).Items["tsmiCopyUrl"].PerformClick();
                    Assert.Equal(new[] { server.Url + "gallery", server.Url + "gallery" }, Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
                });
            }
        }

        [Fact]
        public void FeedbackAndTemplateRemovalArePostedToTheConfiguredSite()
        {
            List<string> posts = new List<string>();
            using (LocalServer site = new LocalServer(ctx =>
            {
                // Each post is recorded under a lock because the handler runs on the server's
                // thread while the test reads the list afterwards.
                lock (posts) posts.Add(ctx.Request.Url.PathAndQuery + " " + new StreamReader(ctx.Request.InputStream).ReadToEnd());
                LocalServer.Write(ctx, "ok");
            }))
            {
                // Setting OfficalDomain to the server's host:port points both feedback and
                // template removal at this server.
                Global.config.setValue("OfficalDomain", new Uri(site.Url).Authority, false);
                Global.LoginName = "carol";
                try
                {
                    Ui.WithWindow(form =>
                    {
                        ((Button)form.c("btnFeedback")).PerformClick();
                        ((ComboBox)form.c("cbxTemplate")).SelectedValue = "images";
                        Ui.Call(form, "remove_template");
                    }, f =>
                    {
                        if (f is FeedbackForm)
                        {
                            Ui.Find<TextBox>(f, "tbxContent").Text = "slow";
                            Ui.Find<TextBox>(f, "tbxContent").ForeColor = System.Drawing.SystemColors.WindowText;
                            Ui.Click(f, "btnOK");
                        }
                        else
                            Ui.Yes(f);
                    });
                }
                finally
                {
                    Global.config.setValue("OfficalDomain", "", false);
                    Global.LoginName = "";
                }
                // Feedback is posted first, with the login name, the typed text and a Data2 that
                // begins with a fixed prefix. Removing the template then posts a UserFav action
                // with its number and name.
                Assert.StartsWith("/WebService/WSCall.ashx?Cmd=Feedback BizCode:Feedback,LoginName:carol,Data1:slow,Data2:iVBOR", posts[0]);
                Assert.Equal("/WebService/WSCall.ashx?Cmd=UserData&Action=UserFav BizCode:Rule,LoginName:carol,Data1:images,Data2:网页图片,", posts[1]);
            }
        }

        [Fact]
        public void HiddenKeysOpenTheirSettings()
        {
            List<Type> opened = new List<Type>();
            // IsDebugMode is set to 1 before the window opens, which the hidden keys below are
            // expected to need.
            Global.config.setValue("IsDebugMode", "1", false);
            try
            {
                Ui.WithWindow(form =>
                {
                    // Ctrl+Shift+U opens the global settings grid, where the answer adds
                    // AutoRunDelay=edited; Ctrl+L opens the language form.
                    Ui.Call(form, "MultiTaskForm_KeyDown", form, new KeyEventArgs(Keys.U | Keys.Control | Keys.Shift));
                    Assert.Equal("edited", Global.config.getValue("AutoRunDelay"));
                    Ui.Call(form, "MultiTaskForm_KeyDown", form, new KeyEventArgs(Keys.L | Keys.Control));
                    Assert.Contains(typeof(MultiLanguageForm), opened);

                    TextBox logs = (TextBox)form.c("tbxLogs");
                    Global.logs.AddInfo("line one");
                    Ui.WaitFor(() => logs.Text.Contains("line one"));
                    Ui.Call(form, "btnClearLog_Click", null, EventArgs.Empty);
                    Assert.Equal("", logs.Text);
                    // btnTest_Click is expected to open no further form, since the count stays at
                    // the two forms opened by the keys.
                    Ui.Call(form, "btnTest_Click", null, EventArgs.Empty);
                    Assert.Equal(2, opened.Count);

                    // Ctrl+Alt+S opens the OEM settings, and OK stores the typed OEMNumber.
                    Ui.Call(form, "MultiTaskForm_KeyDown", form, new KeyEventArgs(Keys.S | Keys.Control | Keys.Alt));
                    Assert.Equal("OEM1", Global.config.getValue("OEMNumber"));
                }, f =>
                {
                    opened.Add(f.GetType());
                    if (f is GlobalSettingForm)
                    {
                        Ui.Find<DataGridView>(f, "grid").Rows.Add("AutoRunDelay", "edited");
                        Ui.Click(f, "btnOK");
                    }
                    else if (f is OEMSettingForm)
                    {
                        Ui.Find<TextBox>(f, "OEMNumber").Text = "OEM1";
                        Ui.Click(f, "btnOK");
                    }
                    else
                        Ui.Yes(f);
                });
            }
            finally
            {
                Global.config.setValue("OEMNumber", "", false);
                Global.config.setValue("IsDebugMode", "0", false);
                Global.config.setValue("AutoRunDelay", "", false);
            }
        }

        [Fact]
        public void AutoShutdownChoiceIsStored()
        {
            Ui.WithWindow(form =>
            {
                CheckBox shutdown = (CheckBox)form.c("cbxFinishAutoShutDown");
                // Each change of the checkbox is expected to write AutoShutDown at once: 1 when
                // checked and 0 when cleared.
                shutdown.Checked = true;
                Assert.Equal("1", Global.config.getValue("AutoShutDown"));
                shutdown.Checked = false;
                Assert.Equal("0", Global.config.getValue("AutoShutDown"));
            });
        }

        [Fact]
        public void LanguageFileRenamesTheWindow()
        {
            Directory.CreateDirectory(MultiLanguage.Folder);
            Config en = new Config();
            // Keys name a window and a control joined by a dot, and LanguageName gives the text of
            // the language menu entry.
            en.setFilename(Path.Combine(MultiLanguage.Folder, "en.xml"));
            en.setValue("LanguageName", "English", false);
            en.setValue("MultiTaskForm.btnBegin", "Start", false);
            en.setValue("MultiTaskForm.tsmiTools", "Options", true);
            Global.config.setValue("CurrentLanguage", "en", false);
            // The result of load turns translation on, so the window opened next is expected to
            // show the translated texts and a checked English entry.
            MultiLanguage.IsEnableMultiLanguage = MultiLanguage.load("en");
            try
            {
                Ui.WithWindow(form =>
                {
                    Assert.Equal("Start", form.c("btnBegin").Text);
                    Assert.Equal("Options", Menu(form, "tsmiTools").Text);
                    ToolStripMenuItem english = (ToolStripMenuItem)Menu(form, "tsmiLanguage").DropDownItems[0];
                    Assert.Equal("English", english.Text);
                    Assert.True(english.Checked);
                });
            }
            finally
            {
                // The language state, the CurrentLanguage setting and the folder are all reset, so
                // later windows open untranslated.
                MultiLanguage.IsEnableMultiLanguage = false;
                MultiLanguage.Current = new Config();
                Global.config.setValue("CurrentLanguage", "", false);
                Directory.Delete(MultiLanguage.Folder, true);
            }
        }
    }
}
