/*
 * Drives the main window through the Ui helper against the local test pages. Each test writes
 * configuration values before the window opens, so the window picks them up. Dialogs are answered
 * by the callback given to WithWindow. After each run the test checks the shared GatherManager
 * state and the files saved to disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Download;
using Obremex.Download.Album;
using Obremex.Download.Core;
using Obremex.Framework.Cloud;
using Renretec.Net.Web;
using Xunit;

namespace Backend.Tests
{
    public class WindowTests
    {
        private static ComboBox Combo(MultiTaskForm form, string name)
        {
            return (ComboBox)form.c(name);
        }

        /// <summary>
        /// The save folder comes from the configuration, so a test's NewFolder choice reaches the
        /// window. Run returns only after the gather has ended.
        /// </summary>
        private static void Start(MultiTaskForm form, string template, string url)
        {
            Combo(form, "cbxTemplate").SelectedValue = template;
            Combo(form, "cbxUrl").Text = url;
            Combo(form, "cbxSaveFolder").Text = Global.config.getValue("ResourceSaveFolder");
            Ui.Run(form);
        }

        [Fact]
        public void StartsWithTemplatesAndServiceThenStopsIt()
        {
            // This is set before the window opens, so the URL box shows it on load.
            Global.config.setValue("LastInput", "http://last.example/", false);
            Ui.WithWindow(form =>
            {
                Assert.Equal(new[] { "images", "links" }, Combo(form, "cbxTemplate").Items.Cast<Template>().Select(t => t.Number));
                Assert.Equal("http://last.example/", Combo(form, "cbxUrl").Text);
                Assert.StartsWith("剩余空间:", form.c("lblFreeDiskSpace").Text);
                // The request service runs while the window is open, and the next line requires it
                // to stop within ten seconds after the window closes.
                Ui.WaitFor(() => RequestHelper.Instance.IsRunning());
            });
            Ui.WaitFor(() => !RequestHelper.Instance.IsRunning(), 10);
        }

        [Fact]
        public void GathersImagesIntoSiteAndSetFoldersShowingTheTrial()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                // The "new" subfolder does not exist yet, so the run has to create it.
                string folder = Path.Combine(Ui.NewFolder(), "new");
                Global.config.setValue("ResourceSaveFolder", folder, false);
                // With "0" an album selection dialog opens; the callback clicks its OK button and
                // answers every other dialog with Yes.
                Global.config.setValue("IsDownloadAll", "0", false);
                Ui.WithWindow(form =>
                {
                    Start(form, "images", server.Url + "gallery");
                    Assert.Equal("试用版每次最多下载5组图片，如需解除限制请购买此模板", form.c("lblProgress").Text);
                    // Three albums of two images each make 6 finished downloads.
                    Assert.Equal(6, GatherManager.Instance.FinishedCount);
                }, f => { if (f is AlbumSelectForm) Ui.Click(f, "btnOK"); else Ui.Yes(f); });
                // The site folder is named after the page title and the set folder after the album
                // heading. The file holds what Pages.Serve writes for that image path.
                Assert.Equal("PNG/img/3.png", File.ReadAllText(Path.Combine(folder, "Gallery", "Album 2", "3.png")));
                Assert.Equal(6, Directory.GetFiles(folder, "*.png", SearchOption.AllDirectories).Length);
            }
        }

        [Fact]
        public void MoreSetsThanTheTrialAllowsEndsAborted()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                string folder = Ui.NewFolder();
                // With "1" no album selection opens, and the seven albums of /big go past the
                // trial limit.
                Global.config.setValue("IsDownloadAll", "1", false);
                Ui.WithWindow(form =>
                {
                    Start(form, "images", server.Url + "big");
                    Assert.Equal("试用功能受限，如需采集更多请购买此模板", form.c("lblProgress").Text);
                });
                Assert.True(GatherManager.Instance.AbortCauseTrial);
                // The site name is read back instead of being written out, since the page title
                // cannot be used as a folder name as it is.
                Assert.Equal(GatherManager.TrialSetCount, Directory.GetDirectories(Path.Combine(folder, GatherManager.Instance.GetAllSites().Single().Name)).Length);
            }
        }

        [Fact]
        public void BatchAddRunsEveryUrl()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                string folder = Ui.NewFolder();
                // This second call changes the configured folder, so only the combo text sends
                // both runs into the first folder.
                Ui.NewFolder();
                Global.config.setValue("IsDownloadAll", "1", false);
                Ui.WithWindow(form =>
                {
                    Combo(form, "cbxTemplate").SelectedValue = "images";
                    Combo(form, "cbxSaveFolder").Text = folder;
                    ((Button)form.c("btnBatchAdd")).PerformClick();
                    Assert.Equal(2, GatherManager.Instance.GetAllSites().Count);
                    Ui.Run(form);
                }, f =>
                {
                    TextBox urls = f.Controls.OfType<TextBox>().FirstOrDefault();
                    if (urls != null)
                        urls.Text = server.Url + "gallery\r\n\r\nnot a url\r\n" + server.Url + "big";
                    Ui.Yes(f);
                    f.DialogResult = DialogResult.OK;
                });
                // One directory per added site.
                Assert.Equal(2, Directory.GetDirectories(folder).Length);
            }
        }

        [Fact]
        public void LinksBecomeDataRowsThatExportAndClearAndEnterTheHistory()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                string folder = Ui.NewFolder();
                Ui.WithWindow(form =>
                {
                    Start(form, "links", server.Url + "links");
                    // Each of the two links becomes one data cell.
                    Assert.Equal(2, GatherManager.Instance.DataPackages.Cells.Count);

                    ((Button)form.c("btnExport")).PerformClick();
                    // Export writes exactly one CSV into the save folder and puts its path in
                    // Global.Tip.
                    string csv = Directory.GetFiles(folder, "*.csv").Single();
                    Assert.Equal(csv, Global.Tip);
                    // Every value is quoted, and the second href stays relative as written in the
                    // page.
                    Assert.Equal(new[] { "\"Text\",\"Href\"", "\"First\",\"http://a.example/1\"", "\"Second\",\"/b\"" }, File.ReadAllLines(csv));

                    // The history loaders are private handlers, so they are called by reflection;
                    // the most recent entry comes first.
                    Ui.Call(form, "load_request_history");
                    Assert.Equal(server.Url + "links", Combo(form, "cbxUrl").Items[0]);
                    Ui.Call(form, "load_save_history");
                    Assert.Equal(folder, Combo(form, "cbxSaveFolder").Items[0]);

                    ((Button)form.c("btnClear")).PerformClick();
                    Assert.Empty(GatherManager.Instance.GetAllSites());
                    Assert.Equal(0, ((DataGridView)form.c("dgvTask")).RowCount);
                });
            }
        }

        [Fact]
        public void ServiceAnswersWithTheSameBodyAsTheClient()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                // The service is started without a window, so the test itself must close it.
                RequestHelper.Instance.LaunchTask();
                Ui.WaitFor(() => RequestHelper.Instance.IsRunning(), 10);
                try
                {
                    string direct = new DMHttpRequest().getStringData(server.Url + "gallery", "utf-8");
                    Assert.Contains("Album 3", direct);
                    // Going through the service must return the same text as a direct fetch.
                    Assert.Equal(direct, RequestHelper.Instance.request(server.Url + "gallery", "utf-8", ""));
                }
                finally
                {
                    // Closing in finally stops the service even when an assertion fails, so it is
                    // not left running for the tests that follow.
                    RequestHelper.Instance.close();
                }
            }
        }
    }
}
