/*
 * Drives GatherManager.Instance end to end with the images template against the Pages handler on a
 * LocalServer. Add builds one site from the template, replaces any earlier site, and installs a
 * selection callback that by default keeps every preview set. Run starts the manager and waits
 * until it stops. Each test then checks the status, per-site counters and the files written under
 * the folder from Ui.NewFolder.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Download.Core;
using Obremex.Download.MultiTask;
using Obremex.Framework.Cloud;
using Xunit;

namespace Backend.Tests
{
    public class GatherManagerTests
    {
        private static GatherManager Manager
        {
            get { return GatherManager.Instance; }
        }

        /// <summary>
        /// A site of the template, as the window adds it.
        /// </summary>
        private static Site Add(string template, string url, GatherManager.ExecuteCallbackSelectForm select = null)
        {
            // Single throws unless exactly one usable template has that Number, so a missing or
            // duplicated template fails the test here.
            Template t = TemplateManager.GetUsableTemplate(Global.Instance.AppVersion, false).Single(x => x.Number == template);
            Site site = t.CreateSiteInstance(Application.StartupPath + "\\Rules");
            site.StartUrl = site.UserArgs = url;
            Manager.ClearSite();
            Manager.AddSite(site);
            // The callback decides, per site, which preview sets to download, and returning false
            // refuses the site.
            Manager._ExecuteCallbackSelectForm = select ?? (s => { s.SelectedSets.AddRange(s.PreviewSets); return true; });
            return site;
        }

        private static void Run()
        {
            Assert.True(Manager.Begin());
            Ui.WaitFor(() => !Manager.IsRunning);
        }

        [Fact]
        public void RefusedSelectionSkipsTheSite()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                string folder = Ui.NewFolder();
                // When the callback returns false, the three preview sets are still found, but
                // none is downloaded and no folder is created.
                Site site = Add("images", server.Url + "gallery", s => false);
                Run();
                Assert.Equal(GatherStatus.Finished, Manager.Status);
                Assert.Equal(3, site.PreviewSets.Count);
                Assert.Empty(site.SelectedSets);
                Assert.Equal(SiteStatus.下载完毕, site.Status);
                Assert.Empty(Directory.GetDirectories(folder));
            }
        }

        [Fact]
        public void FailedAndAlreadySavedFilesAreCounted()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                string folder = Ui.NewFolder();
                // NoWebSiteName 1 is expected to drop the site folder level, so Album 1 sits
                // directly in the save folder. The pre-made 1.png makes one file count as filtered
                // instead of being rewritten.
                Global.config.setValue("NoWebSiteName", "1", false);
                Directory.CreateDirectory(Path.Combine(folder, "Album 1"));
                File.WriteAllText(Path.Combine(folder, "Album 1", "1.png"), "old");
                Site site = Add("images", server.Url + "mixed");
                Global.logs.getResult(999);
                try
                {
                    Run();
                }
                finally
                {
                    Global.config.setValue("NoWebSiteName", "0", false);
                }
                // Finished, failed and filtered each come to one: 2.png is saved, one selected
                // file fails with a 404, and the existing 1.png is kept.
                Assert.Equal(new[] { 1, 1, 1 }, new[] { site.FinishedCount, site.FailedCount, site.FilterCount });
                Assert.Contains("404", site.SelectedSets[0].LastMessage);
                Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "Album 1", "1.png")));
                Assert.EndsWith(Path.Combine(folder, "Album 1", "2.png"), Global.logs.getResult(999).Single());
            }
        }

        [Fact]
        public void EmptyPageEndsTheSiteWithTheError()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                Ui.NewFolder();
                Site site = Add("images", server.Url + "nothing");
                Run();
                Assert.Equal(GatherStatus.Finished, Manager.Status);
                Assert.Contains("404", site.LastMessage);
                Assert.Empty(site.PreviewSets);
                Assert.NotNull(site.FinishedTime);
            }
        }

        [Fact]
        public void PauseHoldsTheDownloadsAndCancelStopsThem()
        {
            using (LocalServer server = new LocalServer(Pages.Serve))
            {
                string folder = Ui.NewFolder();
                // Pausing inside the selection callback holds the downloads, so after half a
                // second the run is still going with nothing finished. Resume then lets all six
                // files complete.
                Add("images", server.Url + "gallery", s => { Manager.Pause(); s.SelectedSets.AddRange(s.PreviewSets); return true; });
                Assert.True(Manager.Begin());
                Thread.Sleep(500);
                Assert.True(Manager.IsRunning);
                Assert.Equal(0, Manager.FinishedCount);
                Manager.Resume();
                Ui.WaitFor(() => !Manager.IsRunning);
                Assert.Equal(6, Manager.FinishedCount);

                // Cancel(false) inside the callback aborts before any file of the big page
                // completes, and AbortCauseTrial stays false. Only the Gallery folder from the
                // earlier run remains.
                Add("images", server.Url + "big", s => { Manager.Cancel(false); s.SelectedSets.AddRange(s.PreviewSets); return true; });
                Run();
                Assert.Equal(GatherStatus.Aborted, Manager.Status);
                Assert.False(Manager.AbortCauseTrial);
                Assert.Equal(0, Manager.FinishedCount);
                Assert.Equal(new[] { "Gallery" }, Directory.GetDirectories(folder).Select(Path.GetFileName));
            }
        }
    }
}
