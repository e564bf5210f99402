/*
 * Models one scraping job per start URL. Site holds the sets found on its page (PreviewSets) and
 * the sets chosen for download (SelectedSets). Each Set is a named list of file URLs with its own
 * counters. GatherManager fills PreviewSets, AlbumSelectForm copies the checked sets into
 * SelectedSets, and the download step updates Set counters that Site sums up. NewTaskForm collects
 * several start URLs from one text box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obremex.Download.Album;
using Obremex.Download.Core;
using Obremex.Framework.Cloud;
using Obremex.Gather.Model;

namespace Obremex.Download.MultiTask
{
    public enum SiteStatus
    {
        就绪,
        解析中,
        提取中,
        下载中,
        下载完毕
    }

    /// <summary>
    /// 一个起始地址的采集任务
    /// </summary>
    public class Site
    {
        /// <summary>
        /// "N" formats the GUID as 32 hex digits without dashes, giving each instance its own key.
        /// </summary>
        public string Key = Guid.NewGuid().ToString("N");
        public string Name = "";
        public string StartUrl = "";
        public string UserArgs = "";
        public string LastMessage = "";
        public Template CurrentTemplate;
        public Rule Rule;
        public GatherManager Parent;
        public SiteStatus Status = SiteStatus.就绪;
        public DateTime? FinishedTime;
        public List<Set> PreviewSets = new List<Set>();
        public List<Set> SelectedSets = new List<Set>();

        public int SelectSetCount
        {
            get { return SelectedSets.Count; }
        }

        public int FinishedCount
        {
            // These totals sum SelectedSets only, so sets that were previewed but not chosen are
            // never counted.
            get { return SelectedSets.Sum(s => s.FinishedCount); }
        }

        public int FailedCount
        {
            get { return SelectedSets.Sum(s => s.FailedCount); }
        }

        public int FilterCount
        {
            get { return SelectedSets.Sum(s => s.FilterCount); }
        }

        /// <summary>
        /// ok: 可以采集；empty: 空；其余为不支持的原因
        /// </summary>
        public string check_input(string url)
        {
            // Null, empty and whitespace-only input all give "empty".
            if (string.IsNullOrWhiteSpace(url))
            {
                return "empty";
            }
            Uri uri;
            // The URL is trimmed before parsing, so surrounding spaces are accepted. A relative
            // path fails the absolute parse. An ftp address parses but fails the scheme test, so
            // both return the message below.
            if (Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return "ok";
            }
            return "不是http或https网址";
        }

        public void Reset()
        {
            // gather calls this at the start of every pass, so a site can be run again with empty
            // set lists and fresh counters.
            Status = SiteStatus.就绪;
            LastMessage = "";
            FinishedTime = null;
            PreviewSets.Clear();
            SelectedSets.Clear();
        }
    }
}

namespace Obremex.Download.Album
{
    public enum SetStatus
    {
        就绪,
        分配地址,
        下载中,
        下载完毕
    }

    /// <summary>
    /// 一组要下载的文件
    /// </summary>
    public class Set
    {
        public string Key = Guid.NewGuid().ToString("N");
        public string Name = "";
        public string Url = "";
        public string LastMessage = "";
        public MultiTask.Site Parent;
        public SetStatus Status = SetStatus.就绪;
        public DateTime? FinishedTime;
        public List<string> Files = new List<string>();
        public int FinishedCount;
        public int FailedCount;
        public int FilterCount;

        public int PlanCount
        {
            // Each download attempt increments exactly one of FinishedCount, FailedCount or
            // FilterCount. Their sum therefore reaches PlanCount when a set runs to the end
            // without a cancel.
            get { return Files.Count; }
        }

        public override string ToString()
        {
            // This is the text shown in the selection list: the set name followed by its file
            // count, for example "Gallery (12)".
            return string.Format("{0} ({1})", Name, Files.Count);
        }
    }

    /// <summary>
    /// 勾选要下载的组
    /// </summary>
    public class AlbumSelectForm : Form
    {
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, Name = "list" };
        private readonly MultiTask.Site site;

        public AlbumSelectForm(MultiTask.Site site)
        {
            this.site = site;
            Text = "选择要下载的内容";
            Size = new System.Drawing.Size(420, 360);
            StartPosition = FormStartPosition.CenterParent;
            foreach (Set set in site.PreviewSets)
            {
                // Every preview set starts checked, so pressing OK without changes selects all of
                // them.
                list.Items.Add(set, true);
            }
            Button ok = new Button { Text = "确定", Name = "btnOK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // Checked sets are appended in list order. Closing the window without pressing OK adds
            // nothing, which leaves SelectedSets empty after Reset.
            ok.Click += (s, e) => site.SelectedSets.AddRange(list.CheckedItems.Cast<Set>());
            // Docking is laid out starting from the last-added control, so the button takes the
            // bottom edge before the list fills the remaining space.
            Controls.Add(list);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

namespace Obremex.Download.UI
{
    /// <summary>
    /// 批量添加: 每行一个地址
    /// </summary>
    public class NewTaskForm : Form
    {
        private readonly TextBox tbxUrls = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Name = "tbxUrls" };

        public NewTaskForm()
        {
            Text = "批量添加";
            Size = new System.Drawing.Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "确定", Name = "btnOK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(tbxUrls);
            Controls.Add(ok);
        }

        public List<string> site_urls
        {
            // Each line is trimmed and blank lines are dropped, so three lines with one blank give
            // two URLs. The lines are not validated here.
            get { return tbxUrls.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToList(); }
        }
    }
}
