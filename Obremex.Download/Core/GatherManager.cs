/*
 * Runs a scraping job on one background thread. Sites are queued with AddSite, and Begin starts
 * run, which passes each site in turn to gather. gather fetches the start page, uses the site's
 * Rule to split it into sets of file URLs and plain data rows, asks the UI to choose sets through
 * a callback marshalled to the context captured in Begin, and then downloads each chosen set.
 * Pause, Resume and Cancel reach the worker only through volatile flags it polls. Unlicensed
 * templates share a budget of TrialSetCount sets across the whole run. RequestHelper fetches pages
 * through a local TCP service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using Obremex.Download.Album;
using Obremex.Download.MultiTask;
using Obremex.Gather.Model;
using Renretec.Net.Web;

namespace Obremex.Download.Core
{
    public enum GatherStatus
    {
        None,
        Downloading,
        Finished,
        Aborted
    }

    /// <summary>
    /// y starts at 1 and is kept one past the row count, so after three rows it is 4.
    /// </summary>
    public class CellPosition
    {
        public int x = 0;
        public int y = 1;
    }

    /// <summary>
    /// 采集到的数据行: Columns为列名，Cells每行一个数组，CurrentPosition.y为下一行(从1开始)
    /// </summary>
    public class DataPackage
    {
        public List<string> Columns = new List<string>();
        public List<string[]> Cells = new List<string[]>();
        public CellPosition CurrentPosition = new CellPosition();

        public void AddRow(List<string> columns, string[] values)
        {
            lock (Cells)
            {
                // Column names are taken from the first row only, and later column lists are
                // ignored.
                if (Columns.Count == 0)
                {
                    Columns.AddRange(columns);
                }
                Cells.Add(values);
                CurrentPosition.y = Cells.Count + 1;
            }
        }
    }

    /// <summary>
    /// 采集任务管理: 在一个后台线程中逐个站点解析、选择、下载
    /// </summary>
    public class GatherManager
    {
        /// <summary>
        /// 未授权时一次最多下载的组数
        /// </summary>
        public const int TrialSetCount = 5;

        public static GatherManager Instance = new GatherManager();

        public delegate bool ExecuteCallbackSelectForm(Site site);

        /// <summary>
        /// select invokes this to let the user choose sets. A false result, or no callback at all,
        /// finishes the site without downloading anything.
        /// </summary>
        public ExecuteCallbackSelectForm _ExecuteCallbackSelectForm;
        public volatile GatherStatus Status = GatherStatus.None;
        /// <summary>
        /// Set when the trial budget runs out. run then stops processing further sites and reports
        /// Aborted.
        /// </summary>
        public bool AbortCauseTrial = false;
        /// <summary>
        /// Begin and ClearSite replace this object rather than clearing it, so a reference taken
        /// earlier keeps the old rows.
        /// </summary>
        public DataPackage DataPackages = new DataPackage();

        private readonly List<Site> sites = new List<Site>();
        private volatile bool cancelled = false;
        private volatile bool paused = false;
        private Thread worker;
        /// <summary>
        /// Captured by Begin on the calling thread, which is the WinForms UI thread when Begin is
        /// called from a form, so that the selection callback runs there. It is null when the
        /// calling thread has no context.
        /// </summary>
        private SynchronizationContext context;

        public int PlanCount
        {
            // Counts the files of selected sets across all sites, taking a copy of each set list
            // first. For example, sets of 10 and 5 files give 15.
            get { return GetAllSites().Sum(s => s.SelectedSets.ToList().Sum(set => set.PlanCount)); }
        }

        public int FinishedCount
        {
            get { return GetAllSites().Sum(s => s.SelectedSets.ToList().Sum(set => set.FinishedCount)); }
        }

        public List<Site> GetAllSites()
        {
            lock (sites) return new List<Site>(sites);
        }

        public void AddSite(Site site)
        {
            site.Parent = this;
            lock (sites) sites.Add(site);
        }

        public bool IsIn(Site site)
        {
            // A site counts as already queued only when both its start URL and its template
            // compare equal with ==.
            return GetAllSites().Any(s => s.StartUrl == site.StartUrl && s.CurrentTemplate == site.CurrentTemplate);
        }

        public void ClearSite()
        {
            lock (sites) sites.Clear();
            DataPackages = new DataPackage();
        }

        public bool IsRunning
        {
            get { return worker != null && worker.IsAlive; }
        }

        public bool Begin()
        {
            // Refuses to start a second worker and refuses a run with no sites. The caller sees
            // false in both cases.
            if (IsRunning || GetAllSites().Count == 0)
            {
                return false;
            }
            // The context and the flags must be set before the thread starts, because the worker
            // reads them right away.
            context = SynchronizationContext.Current;
            cancelled = false;
            paused = false;
            AbortCauseTrial = false;
            DataPackages = new DataPackage();
            Status = GatherStatus.Downloading;
            // A background thread does not keep the process alive once the last foreground thread
            // ends.
            worker = new Thread(run) { IsBackground = true };
            worker.Start();
            return true;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Resume()
        {
            paused = false;
        }

        public void Cancel(bool wait)
        {
            // Clearing paused releases a worker waiting in the pause loop so it can see the cancel
            // flag. With wait true, Join blocks until the current file or request returns.
            cancelled = true;
            paused = false;
            if (wait && worker != null)
            {
                worker.Join();
            }
        }

        public void Close()
        {
            cancelled = true;
            paused = false;
            if (worker != null)
            {
                // Waits at most three seconds and then returns, whether or not the worker has
                // stopped.
                worker.Join(3000);
            }
        }

        private void run()
        {
            int trialLeft = TrialSetCount;
            foreach (Site site in GetAllSites())
            {
                // gather returns false only when the trial budget runs out. That stops the
                // remaining sites, just as a cancel does.
                if (cancelled || !gather(site, ref trialLeft))
                {
                    break;
                }
            }
            // Both a cancel and trial exhaustion are reported as Aborted. Only a run through every
            // site gives Finished.
            Status = cancelled || AbortCauseTrial ? GatherStatus.Aborted : GatherStatus.Finished;
        }

        private static string resolve(string baseUrl, string url)
        {
            Uri uri;
            // A relative link such as img/1.jpg is resolved against the start URL's folder. If
            // resolving fails, the raw string is kept.
            return Uri.TryCreate(new Uri(baseUrl), url, out uri) ? uri.AbsoluteUri : url;
        }

        private static string clean(string name)
        {
            // Every character that cannot appear in a file name becomes an underscore, so "a/b:c"
            // becomes "a_b_c". Surrounding spaces are trimmed afterwards.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name.Trim();
        }

        /// <summary>
        /// 采集一个站点；达到试用上限时返回false
        /// </summary>
        private bool gather(Site site, ref int trialLeft)
        {
            // Reset empties the preview and selected sets from any earlier run, so the site's
            // counters start from zero.
            site.Reset();
            Rule rule = site.Rule;
            bool licensed = site.CurrentTemplate != null && site.CurrentTemplate.hasLicense;
            // vip is 2 for a licensed template and 0 otherwise, and is passed to
            // detach_data_groups as given.
            int vip = licensed ? 2 : 0;

            site.Status = SiteStatus.解析中;
            Global.logs.AddInfo("解析 " + site.StartUrl);
            RequestHeader header = rule.getRequestHeaderFromCache();
            DMHttpRequest request = new DMHttpRequest();
            string page = request.getStringData(site.StartUrl, header.Charset, header.Cookie);
            // When the direct request reports the code NoSupportSP, the page is fetched again
            // through the local helper service.
            if (request.LastestRR.code == "NoSupportSP")
            {
                page = RequestHelper.Instance.request(site.StartUrl, header.Charset, header.Cookie);
            }
            // An empty page finishes the site with the request's error message but returns true,
            // so the run moves on to the next site.
            if (string.IsNullOrEmpty(page))
            {
                site.LastMessage = request.LastestRR.error;
                finish(site);
                return true;
            }

            RegexPattern namePattern = rule.getPatternFromCache("SiteName", "", "");
            if (namePattern != null)
            {
                site.Name = clean(namePattern.Match(namePattern.getRangeContent(site.StartUrl, page, page)).FirstOrDefault() ?? "");
            }

            // Column names are the Number of each detach-value pattern, in order. DataPackage
            // keeps the list from the first row only.
            List<string> columns = rule.cacheListRegexPatternDetachValue.Select(p => p.Number).ToList();
            Hashtable groups = rule.detach_data_groups(vip, site.StartUrl, page, page, "");
            foreach (RegexPattern groupPattern in rule.cacheListRegexPatternDataGroup)
            {
                // A group's value may be a List<string>, a JArray or absent. Anything else is
                // treated as having no blocks.
                IEnumerable blocks = groups[groupPattern.Number] as List<string> ?? (IEnumerable)(groups[groupPattern.Number] as JArray) ?? new string[0];
                foreach (object block in blocks)
                {
                    Entity entity = rule.detach_value(block.ToString());
                    if (entity == null)
                    {
                        continue;
                    }
                    // DownloadKey lists entity keys separated by commas, and every non-empty value
                    // of those keys becomes an absolute file URL. For example, "Image,Video" with
                    // 3 and 1 values gives 4 files.
                    List<string> files = entity.DownloadKey.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .SelectMany(k => entity.GetValues(k)).Where(v => !string.IsNullOrEmpty(v)).Select(v => resolve(site.StartUrl, v)).ToList();
                    if (files.Count > 0)
                    {
                        string name = entity.GetValues("Name").FirstOrDefault();
                        string url = entity.GetValues("Url").FirstOrDefault();
                        // An unnamed set gets its position as its name, so the third set found is
                        // called "3". A set without its own Url uses the start URL.
                        site.PreviewSets.Add(new Set
                        {
                            Parent = site,
                            Name = string.IsNullOrEmpty(name) ? (site.PreviewSets.Count + 1).ToString() : name,
                            Url = string.IsNullOrEmpty(url) ? site.StartUrl : resolve(site.StartUrl, url),
                            Files = files
                        });
                    }
                    else
                    {
                        // An entity with no files becomes a data row instead. Several values for
                        // one column are joined with commas.
                        DataPackages.AddRow(columns, columns.Select(c => string.Join(",", entity.GetValues(c))).ToArray());
                    }
                }
            }

            site.Status = SiteStatus.提取中;
            // The selection step runs only when preview sets exist. Otherwise SelectedSets stays
            // empty and the download loop below does nothing.
            if (site.PreviewSets.Count > 0)
            {
                if (!select(site))
                {
                    finish(site);
                    return true;
                }
            }

            site.Status = SiteStatus.下载中;
            foreach (Set set in site.SelectedSets.ToList())
            {
                if (cancelled)
                {
                    break;
                }
                if (!licensed)
                {
                    // The budget is shared across sites through the ref argument. For example,
                    // with 5, an unlicensed site with 3 selected sets leaves 2 for the next one.
                    // Licensed sets do not use the budget.
                    if (trialLeft <= 0)
                    {
                        AbortCauseTrial = true;
                        site.LastMessage = "试用功能受限，如需采集更多请购买此模板";
                        break;
                    }
                    trialLeft--;
                }
                download(site, set);
            }
            finish(site);
            return !AbortCauseTrial;
        }

        private bool select(Site site)
        {
            // The field is copied to a local first, so the null check and the call use the same
            // delegate.
            ExecuteCallbackSelectForm callback = _ExecuteCallbackSelectForm;
            bool ok = false;
            if (callback == null)
            {
                return false;
            }
            if (context != null)
            {
                // Send blocks the worker until the callback has run on the captured context, so ok
                // is set before it is returned.
                context.Send(state => ok = callback(site), null);
            }
            else
            {
                ok = callback(site);
            }
            return ok;
        }

        private void finish(Site site)
        {
            site.Status = SiteStatus.下载完毕;
            site.FinishedTime = DateTime.Now;
            Global.logs.AddInfo(string.Format("完成 {0}: 成功{1} 失败{2} 过滤{3} {4}", site.StartUrl, site.FinishedCount, site.FailedCount, site.FilterCount, site.LastMessage));
        }

        private void download(Site site, Set set)
        {
            set.Status = SetStatus.分配地址;
            string folder = Global.config.getValue("ResourceSaveFolder");
            // Files go into save folder, then site name, then set name. The site level is left out
            // when the name is empty or NoWebSiteName is "1".
            if (!string.IsNullOrEmpty(site.Name) && Global.config.getValue("NoWebSiteName") != "1")
            {
                folder = Path.Combine(folder, site.Name);
            }
            folder = Path.Combine(folder, clean(set.Name));
            Directory.CreateDirectory(folder);

            set.Status = SetStatus.下载中;
            PIWebRequest request = new PIWebRequest();
            for (int i = 0; i < set.Files.Count; i++)
            {
                // Pause is checked only between files, so a file already downloading finishes
                // first. The loop polls every 100 ms.
                while (paused && !cancelled)
                {
                    Thread.Sleep(100);
                }
                if (cancelled)
                {
                    break;
                }
                string file = set.Files[i];
                // The name comes from the URL's last path segment, since LocalPath leaves out the
                // query string. An empty name falls back to the 1-based index, so the fourth file
                // is saved as "4".
                string name = clean(Path.GetFileName(new Uri(file).LocalPath));
                string path = Path.Combine(folder, string.IsNullOrEmpty(name) ? (i + 1).ToString() : name);
                // An existing file is counted as filtered and not downloaded again, so a rerun
                // skips files that are already saved.
                if (File.Exists(path))
                {
                    set.FilterCount++;
                }
                else if (request.Download2File(file, path, 2))
                {
                    set.FinishedCount++;
                    Global.logs.AddResult(path);
                }
                else
                {
                    set.FailedCount++;
                    // Only the most recent failure's message is kept for the set.
                    set.LastMessage = request.LastestRR.error;
                }
            }
            set.Status = SetStatus.下载完毕;
            set.FinishedTime = DateTime.Now;
        }
    }

    /// <summary>
    /// 与Tls12Request服务(127.0.0.1:54321)通讯，抓取本机不支持安全协议的页面
    /// </summary>
    public class RequestHelper
    {
        public static readonly RequestHelper Instance = new RequestHelper();

        public const string Host = "127.0.0.1";
        public const int Port = 54321;

        public bool IsRunning()
        {
            // A successful connection means the service is listening. The connection is closed
            // again immediately.
            try
            {
                using (TcpClient client = new TcpClient(Host, Port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// 服务未运行时启动程序目录下的Tls12Request.exe
        /// </summary>
        public void LaunchTask()
        {
            string exe = Path.Combine(Application.StartupPath, "Tls12Request.exe");
            // Nothing is started when the service already answers or the executable is missing, so
            // a running service is not launched twice.
            if (IsRunning() || !File.Exists(exe))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(exe) { UseShellExecute = false, CreateNoWindow = true });
        }

        public void close()
        {
            try
            {
                // Sends "exit" without waiting for a reply. A SocketException, such as when the
                // service is not running, is ignored.
                send("exit", false);
            }
            catch (SocketException)
            {
            }
        }

        public string request(string url, string charset, string cookie)
        {
            try
            {
                // The message is three tagged fields followed by a fixed trailing string, with the
                // values inserted as given.
                return send(string.Format("<url>{0}</url><charset>{1}</charset><cookie>{2}</cookie>ppdrequest.data.transfer.over", url, charset, cookie), true);
            }
            catch (Exception e)
            {
                // Any failure is written to the debug log and gives "", which gather treats as an
                // empty page.
                Global.logs.AddDebug(e.Message, true);
                return "";
            }
        }

        private string send(string data, bool read)
        {
            using (TcpClient client = new TcpClient(Host, Port))
            {
                NetworkStream stream = client.GetStream();
                byte[] bytes = Encoding.UTF8.GetBytes(data);
                stream.Write(bytes, 0, bytes.Length);
                if (!read)
                {
                    return "";
                }
                MemoryStream ms = new MemoryStream();
                // CopyTo reads until the service closes the connection, so the reply is complete
                // only once the other side closes.
                stream.CopyTo(ms);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
