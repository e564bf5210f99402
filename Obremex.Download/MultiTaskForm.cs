/*
 * Drives the main gathering window. The user picks a template, enters a URL and a save folder.
 * add_site builds a Site from the template and registers it with the shared GatherManager;
 * btnBegin_Click then starts it, or cancels it while it runs. timerMonitor_Tick polls the manager.
 * It rebuilds a flattened snapshot of sites and their selected sets through update_rows, updates
 * the progress labels, and restores the buttons once a run ends. The virtual grid reads that
 * snapshot in dgvSite_CellValueNeeded under lock_site_data. MultiTaskForm_Load must call request()
 * before any other setup, and timerCheckOther_Tick rechecks free disk space, forced-offline state
 * and IsForceExit once a minute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Obremex.Framework.WebServiceCaller;
using Obremex.Gather;
using Obremex.Framework.Cloud;
using Obremex.Framework.Model.Dummy;
using Obremex.Download.Core;
using Obremex.Download.MultiTask;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.UI.WinForm;
using Obremex.CommonLib.Util;
using Obremex.CommonLib.Hardware;
using Obremex.CommonLib.Image;
using Obremex.CommonLib.MultiMedia;
using Obremex.Framework.UI.WinForm;
using Obremex.Download.Model;
using Obremex.Download.BLL;
using Obremex.Download.Album;
using Obremex.Download.Engine;
using System.Linq;
using Obremex.Download.UI;
using System.Security.Cryptography;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Obremex.Download
{
    public partial class MultiTaskForm : BaseForm
    {

        private bool IsTipUpdateMessage = false;
        /// <summary>
        /// Set by timerMonitor_Tick when its scan finds matching files or folders. Only
        /// timerCheckOther_Tick reads it, so the exit can come up to one 60-second interval after
        /// the flag is set.
        /// </summary>
        private bool IsForceExit = false;

        /// <summary>
        /// Embedded browsers for the tutorial, buy and member tab pages. update_ui_controls
        /// disposes and recreates them, and tcPanel_Click navigates them to _url1, _url2 and _url3.
        /// </summary>
        private IEBrowser Browser1 = null;
        private IEBrowser Browser2 = null;
        private IEBrowser Browser3 = null;
        /// <summary>
        /// Created once, at the very end of MultiTaskForm_Load, with an empty address.
        /// </summary>
        private AsyncBrowser asyncWebBrowser = null;

        /// <summary>
        /// Caches icon images by key ("remove" or "buy"), so draw_png reads each png from disk
        /// once. A failed load is not stored, so it is tried again on the next draw.
        /// </summary>
        Hashtable htImages = new Hashtable();
        /// <summary>
        /// Maps "Number_key" strings to the click rectangles that draw_png last computed.
        /// cbxTemplate_SelectionChangeCommitted hit-tests the mouse position against these entries.
        /// </summary>
        Hashtable htRects = new Hashtable();

        /// <summary>
        /// Row source read by getCellValue, getSite and getSet, looked up by row index or by key.
        /// </summary>
        private SmartList<object> listDGVRData = new SmartList<object>();

        private SolidBrush brush_tc_font = new SolidBrush(Color.Black);
        private SolidBrush brush_tc_bg = new SolidBrush(Color.White);

        #region 声明变量
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnBegin;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnOpenFolder;
        private System.Windows.Forms.Timer timerMonitor;
        private ComboBox cbxTemplate;
        private Button btnClear;
        private Label lblProgress;
        private Obremex.ThirdPart.WinForm.Control.TSmartProgressBar tSmartProgressBar1;
        private MenuStrip msMain;
        private ToolStripMenuItem tsmiTools;
        private ToolStripMenuItem tsmiBuy;
        private ToolStripMenuItem tsmiMore;
        private ToolStripMenuItem tsmiOpenAppFolder;
        private ToolStripMenuItem tsmiWebSite;
        private ToolTip toolTipHelp;
        private LinkLabel llLogin;
        private Label lblUserInfo;
        private LinkLabel llSoftwareUpdate;
        private Label lblFreeDiskSpace;
        private Button btnSelectSaveFolder;
        private Label lblSaveTo;
        private System.Windows.Forms.Timer timerCheckOther;
        private LinkLabel llPrivateSetting;
        private ToolStripMenuItem tsmiSetting;
        private ToolStripMenuItem tsmiSiteList;
        private Label lblInput;
        private Label lblWebsite;
        private Button btnBatchAdd;
        private ContextMenuStrip menuNotify;
        private ToolStripMenuItem tsmiShow;
        private ComboBox cbxUrl;
        private ComboBox cbxSaveFolder;
        private NotifyIcon notifyIcon1;
        private ToolStripMenuItem tsmiExit;
        private Button btnExport;
        private ContextMenuStrip menuTask;
        private ToolStripMenuItem tsmiCopyUrl;
        private ToolStripMenuItem tsmiReDownload;
        private CheckBox cbxFinishAutoShutDown;
        private Label lblTip;
        private LRTabControl tcPanel;
        private TabPage tpDownload;
        private TabPage tpLogs;
        private TextBox tbxLogs;
        private Button btnClearLog;
        private Button btnTest;
        private ToolStripMenuItem tsmiLanguage;
        private ToolStripMenuItem tsmiWinINETOption;
        private ToolStripMenuItem tsmiCooperation;
        private ToolStripMenuItem tsmiProxy;
        private TabPage tpMember;
        private ToolStripMenuItem tsmiModifyPassword;
        private Obremex.ThirdPart.WinForm.Control.DataGridViewEx dgvTask;
        private Obremex.ThirdPart.WinForm.Control.DataGridViewGroupColumn Index;
        private DataGridViewTextBoxColumn Url;
        private DataGridViewTextBoxColumn Process;
        private DataGridViewTextBoxColumn FinishedTime;
        private DataGridViewTextBoxColumn Description;
        private TabPage tpTutorial;
        private TabPage tpBuy;
        private ComboBox cbxAutoRunDelay;
        private Label label2;
        private Label label1;
        private Button btnFeedback;
        private Button btnAddTemplate;
        private Label lblAddTemplate;

        /// <summary>
        /// Paired with ReleaseDC in DrawTitleBarPaint. Every window DC obtained here has to be
        /// released again, or the device context is never freed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")] //返回窗体的包含整个窗体的区域（可以用来画个性化窗体用）
        static extern IntPtr GetWindowDC(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        #endregion

        /// <summary>
        /// Guards _htMapSiteSet and _listSiteSetData. update_rows writes them and
        /// dgvSite_CellValueNeeded copies them, both working on a form passed as a parameter, which
        /// is why these three fields are public.
        /// </summary>
        public object lock_site_data = new object();
        /// <summary>
        /// Maps the grid row index of each Set to the row index of the Site that owns it, as built
        /// by update_rows.
        /// </summary>
        public Hashtable _htMapSiteSet = new Hashtable();
        /// <summary>
        /// Flattened grid rows: each Site followed by its selected Sets. Row i of dgvTask shows
        /// element i.
        /// </summary>
        public List<object> _listSiteSetData = new List<object>();

        #region 构造函数
        public MultiTaskForm()
        {
            // Only creates the designer controls and wires their events. All data-dependent setup
            // happens in MultiTaskForm_Load.
            InitializeComponent();


        }
        #endregion

       
        /// <summary>
        /// Batch add from NewTaskForm. Every URL goes through add_site with the current template.
        /// </summary>
        void New()//批量添加
        {
            NewTaskForm form = new NewTaskForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
                int OKCount = 0;
                // silent=true suppresses every message box, and isInsertDB=false writes no request
                // history. Empty, rejected or duplicate URLs are simply skipped.
                foreach (string url in form.site_urls)
                {
                    if (add_site(url, null, true, false))
                    {
                        OKCount++;

                    }
                }
                // Grows the grid only by the number of sites actually added. For example, 5 URLs
                // with 2 rejected adds 3 rows.
                dgvTask.RowCount += OKCount;
                dgvTask.Invalidate(false);
            }
        }

      

        private void cbxTemplate_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Leaves 12 pixels of extra height per item, so the text drawn at Y+3 and the icons
            // drawn by draw_png fit inside the row.
            e.ItemHeight = cbxTemplate.Font.Height + 12;
        }

        /// <summary>
        /// Target addresses for the three web tabs, filled by update_ui_controls from official URLs
        /// or from OEM settings.
        /// </summary>
        private String _url1 = "";
        private String _url2 = "";
        private String _url3 = "";

        //重绘cbxTemplate模板项
        private void cbxTemplate_DrawItem(object sender, DrawItemEventArgs e)
        {

            // Index is -1 when there is nothing to draw, for example with an empty list.
            if (e.Index < 0)
                return;
            e.DrawBackground();
            e.DrawFocusRectangle();



            // Items that are not Template objects are left with only their background drawn.
            Template tt = cbxTemplate.Items[e.Index] as Template;
            if (tt == null) { return; }
            bool IsSecond = false;
            Color fontColor = e.ForeColor;
            // Names starting with "<--" are drawn grey and get no remove or buy icons.
            if (tt.Name.StartsWith("<--"))
            {
                IsSecond = true;
                fontColor = Color.Gray;
            }



            Brush brush = new SolidBrush(fontColor);
            e.Graphics.DrawString(tt.Name, e.Font, brush, e.Bounds.X, e.Bounds.Y + 3);
            brush.Dispose();




            // No icons for an item whose bounds start within the first item height of its drawing
            // surface, which covers the closed box's own text area.
            if (e.Bounds.Y < cbxTemplate.ItemHeight) { return; }
            // The "More" entry opens the add-template page from cbxTemplate_SelectedIndexChanged,
            // so it gets no icons.
            if (tt.Number == "More")
            {
                return;
            }


            if (!IsSecond)
            {
                // The remove icon appears only on templates without a license. The buy icon is
                // drawn for every normal entry, shifted left by one item height plus 10 pixels.
                if (!tt.hasLicense)
                {
                    draw_png(e, "remove", 0);
                }

                draw_png(e, "buy", cbxTemplate.ItemHeight + 10);
            }
        }

        /// <summary>
        /// Draws one icon at the right edge of a template row and records its click rectangle.
        /// x_offset moves the icon left so that several icons can sit side by side.
        /// </summary>
        private void draw_png(DrawItemEventArgs e, String key, int x_offset)
        {
            Image img = null;

            // Loads from Resource\images\<key>.png under the startup path the first time a key is
            // drawn.
            if (htImages.ContainsKey(key))
            {
                img = htImages[key] as Image;
            }
            else
            {
                img = ImageHelper.LoadFromFile(String.Format("{0}\\Resource\\images\\{1}.png", Application.StartupPath, key));
                if (img != null)
                {
                    htImages[key] = img;
                }
            }
            // The click rectangle is square, PreferredHeight wide, and starts one PreferredHeight
            // below the item's top. It is computed separately from the drawn rectangle further
            // down.
            Rectangle rect = new Rectangle(e.Bounds.Right - cbxTemplate.PreferredHeight - x_offset, e.Bounds.Top + cbxTemplate.PreferredHeight, cbxTemplate.PreferredHeight, cbxTemplate.PreferredHeight);


            Template tt = cbxTemplate.Items[e.Index] as Template;
            if (tt != null)
            {
                // Key combines the template number and the icon key, for example "R1" and "buy"
                // give "R1_buy". Redrawing overwrites the earlier rectangle for that key.
                String cont_key = tt.Number + "_" + key;
                if (htRects.ContainsKey(cont_key))
                {
                    htRects[cont_key] = rect;
                }
                else
                {
                    htRects.Add(cont_key, rect);
                }
            }

            int width = cbxTemplate.ItemHeight;
            int height = cbxTemplate.ItemHeight;

            // Drawn square of ItemHeight pixels, 5 pixels from the right edge. With ItemHeight 24
            // and a right edge of 519, the remove icon (offset 0) starts at x 490 and the buy icon
            // (offset 34) at x 456.
            Rectangle _rect = new Rectangle(e.Bounds.Right - width - 5 - x_offset, e.Bounds.Top + 3, width, height);
            if (img != null)
            {
                e.Graphics.DrawImage(img, _rect, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Validates one URL against a template and registers a new Site with GatherManager.
        /// Returns true only when the site was added. The grid is not resized here; callers adjust
        /// RowCount themselves.
        /// </summary>
        private bool add_site(String url, Template template, bool silent = false, bool isInsertDB = true)
        {
            // A null template means the current cbxTemplate selection. With nothing selected it
            // returns false without any message.
            if (template == null)
            {
                template = cbxTemplate.SelectedItem as Template;
                if (template == null) { return false; }
            }

            if (String.IsNullOrEmpty(url))
            {
                if (!silent)
                {
                    MessageBox.Show("请输入网址");
                    cbxUrl.Focus();
                }
                return false;
            }

            Site site = null;
            // Rule templates are built from the Rules folder under the startup path. The script
            // and Dll types use the parameterless overload.
            switch (template.Type)
            {
                case TemplateType.Python:
                case TemplateType.JavaScript:
                case TemplateType.Lua:
                case TemplateType.CSharp:
                case TemplateType.Dll:
                    site = template.CreateSiteInstance();
                    break;
                case TemplateType.Rule:
                    site = template.CreateSiteInstance(Application.StartupPath + "\\Rules");
                    break;
            }

            // Reached when the template type matches no case or the instance could not be created.
            // This message shows even in silent mode.
            if (site == null)
            {
                MessageBox.Show(MultiLanguage.GetString("msg.select.website.must", "必须选择一个可用的模板"));
                return false;
            }

            // The raw input becomes both the start URL and the user arguments. update_rows and
            // tsmiCopyUrl_Click later show and copy UserArgs.
            site.StartUrl = site.UserArgs = url;
            // check_input answers "ok", "error", "empty" or free text giving a reason for
            // rejection, and each answer is handled below.
            String result = site.check_input(url);
            switch (result)
            {
                case "ok":
                    // Request history is stored only for accepted input. load_request_history
                    // later offers it in the cbxUrl drop-down.
                    if (isInsertDB)
                    {
                        BLL.RequestHistory.add_request_history(new Model.RequestHistory
                        {
                            SiteName = site.CurrentTemplate.Name,
                            SiteNumber = site.CurrentTemplate.Number,
                            Url = site.UserArgs
                        });
                    }
                    break;
                // "error" only warns, when not silent, and then continues to the duplicate check,
                // so the site is still added.
                case "error":
                    if (!silent)
                    {
                        MessageBox.Show(String.Format("{0}网站不支持类似：{1} 的输入方式，建议先到官网参考教程", site.CurrentTemplate.Name, url));
                    }
                    break;
                // "empty" rejects with no message. Any other text rejects and shows that text as
                // the reason.
                case "empty":
                    return false;
                default:
                    if (!silent)
                    {
                        MessageBox.Show(String.Format("{0}网站不支持类似：{1} 的输入方式，建议先到官网参考教程。\r\n\r\n原因：{2}", site.CurrentTemplate.Name, url, result));
                    }
                    return false;
            }

            // GatherManager.IsIn decides whether the site counts as a duplicate, which rejects it
            // before it is added.
            if (GatherManager.Instance.IsIn(site))
            {
                if (!silent)
                {
                    MessageBox.Show("该地址已存在待下载列表中");
                }
                return false;
            }

            GatherManager.Instance.AddSite(site);
            return true;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            add_site(cbxUrl.Text, null, false, true);
        }

        /// <summary>
        /// Both helpers cast the listDGVRData entry for the key and return null when it is of the
        /// other type.
        /// </summary>
        private Site getSite(String key)
        {
            return listDGVRData.GetValue(key) as Site;
        }

        private Set getSet(String key)
        {
            return listDGVRData.GetValue(key) as Set;
        }

        /// <summary>
        /// With no template selected this counts as licensed, so callers show no trial warning.
        /// </summary>
        private bool hasLicense()
        {
            Template t = cbxTemplate.SelectedItem as Template;
            return t == null || t.hasLicense;
        }

        /// <summary>
        /// Falls back to a fixed trial notice only when no template is selected. A selected
        /// template's own TrialText is returned even when it is empty.
        /// </summary>
        private String getTrialText()
        {
            Template t = cbxTemplate.SelectedItem as Template;
            if (t != null)
            {
                return t.TrialText;
            }
            return "试用功能受限，如需解除限制请购买此模板";
        }

        /// <summary>
        /// Starts a run, or cancels one while btnBegin.Tag is "Begin". The save folder is checked
        /// or created first, even for a cancel click.
        /// </summary>
        private void btnBegin_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(cbxSaveFolder.Text))
            {
                if (MessageBox.Show("保存目录不存在，要创建吗？", "", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                // Creation is checked again with Directory.Exists, because createFolder's own
                // outcome is not used.
                CommonLib.IO.Path.createFolder(cbxSaveFolder.Text);
                if (!Directory.Exists(cbxSaveFolder.Text))
                {
                    MessageBox.Show("保存目录创建失败，请选择一个存在的目录");
                    return;
                }
            }

            // Tag "Begin" marks a running job. After the confirmation, the buttons stay disabled
            // until timerMonitor_Tick sees Finished or Aborted and restores them.
            if ("Begin".Equals(btnBegin.Tag))
            {
                if (MessageBox.Show(MultiLanguage.GetString(this.Name + ".text.confirm.cancel", "确定要取消吗？"), "", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                btnBegin.Tag = null;
                lblProgress.Text = MultiLanguage.GetString(this.Name + ".text.waitting", "已取消，等待完成");
                btnBegin.Enabled = false;
                btnPause.Enabled = false;
                GatherManager.Instance.Cancel(false);
                return;
            }

            // Clearing Global.Tip blanks lblTip on the next timer tick.
            Global.Tip = "";
            // The trial notice is informational only; the run still starts afterwards.
            if (!hasLicense() && !String.IsNullOrEmpty(getTrialText()))
            {
                MessageBox.Show(getTrialText());
            }

            // With no queued sites, the typed URL becomes the only task. With one site, it is
            // reused only if the typed URL still matches its UserArgs; otherwise it is replaced.
            // With two or more sites, the batch starts as it is, and the typed URL is ignored.
            List<Site> sites = GatherManager.Instance.GetAllSites();
            int count = sites.Count;
            if (count == 0)
            {
                GatherManager.Instance.ClearSite();
                dgvTask.Rows.Clear();
                if (!add_site(cbxUrl.Text, null, false, true))
                {
                    return;
                }
                update_dgv_data();
            }
            else if (count == 1)
            {
                Site site = sites[0];
                if (site != null && site.UserArgs == cbxUrl.Text)
                {
                    // Same URL as the single queued site, so the site is reset in place instead of
                    // being rebuilt.
                    site.Reset();
                }
                else
                {
                    GatherManager.Instance.ClearSite();
                    dgvTask.Rows.Clear();
                    if (!add_site(cbxUrl.Text, null, false, true))
                    {
                        return;
                    }
                }
            }

            Global.config.setValue("ResourceSaveFolder", cbxSaveFolder.Text, false);
            // If Begin refuses, nothing below runs: no save history, and the button text and tags
            // stay unchanged.
            if (!GatherManager.Instance.Begin())
            {
                return;
            }

            BLL.SaveHistory.add_save_history(new Model.SaveHistory { Folder = cbxSaveFolder.Text });
            lblProgress.Text = "";
            btnBegin.Text = MultiLanguage.GetString(this.Name + ".btnBegin.Cancel", "取消");
            // From now on, a click on btnBegin means cancel.
            btnBegin.Tag = "Begin";
            btnPause.Enabled = true;
            // Zeroes the bar. timerMonitor_Tick sets the real maximum once PlanCount is known.
            tSmartProgressBar1.Maximum = 0;
            tSmartProgressBar1.Value = 0;
            Global.config.setValue("LastInput", cbxUrl.Text, true);
            // SelectedValue is the template Number because update_template_list sets ValueMember
            // to "Number". update_template_list restores the selection from this key.
            Global.config.setValue("LastTemplateNumber", cbxTemplate.SelectedValue.ToString(), true);
        }

        /// <summary>
        /// Tag "Pause" marks the paused state. Each click flips between Pause and Resume on
        /// GatherManager.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (!"Pause".Equals(btnPause.Tag))
            {
                btnPause.Tag = "Pause";
                btnPause.Text = "恢复";
                GatherManager.Instance.Pause();
                return;
            }
            btnPause.Tag = null;
            btnPause.Text = "暂停";
            GatherManager.Instance.Resume();
        }

        /// <summary>
        /// Called by GatherManager through the delegate registered in MultiTaskForm_Load so the
        /// user can choose sets. Returns false when the user cancels the dialog.
        /// </summary>
        private bool ExecuteCallbackSelectForm(Site site)
        {
            // With IsDownloadAll set to "1", every preview set is selected and no dialog appears.
            if (Global.config.getValue("IsDownloadAll") == "1")
            {
                site.SelectedSets.AddRange(site.PreviewSets);
                return true;
            }
            AlbumSelectForm form = new AlbumSelectForm(site);
            site.LastMessage = "请选择要下载的内容，点“开始”按钮继续";
            if (form.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the flattened grid snapshot from GatherManager and publishes it to the form's
        /// shared fields under lock_site_data.
        /// </summary>
        public void update_rows(MultiTaskForm form)
        {
            // Runs only during even-numbered seconds, so it rebuilds during second 14 and returns
            // during second 15, which halves the work while keeping the grid fresh.
            if (DateTime.Now.Second % 2 != 0)
            {
                return;
            }

            DataGridView dgv = form.c("dgvTask") as DataGridView;
            List<object> list = new List<object>();
            Hashtable map = new Hashtable();
            int siteIndex = 0;
            // Each Site is followed by its SelectedSets. For sites A (sets a1, a2) and B (set b1),
            // list is [A, a1, a2, B, b1] and map is {1:0, 2:0, 4:3}.
            foreach (Site site in GatherManager.Instance.GetAllSites())
            {
                list.Add(site);
                siteIndex = list.Count - 1;
                foreach (Set set in site.SelectedSets)
                {
                    list.Add(set);
                    map.Add(list.Count - 1, siteIndex);
                }
            }

            // Setting RowCount first makes the cells below exist before they are cast to
            // DataGridViewGroupCell.
            dgv.RowCount = list.Count;
            for (int i = 0; i < list.Count; i++)
            {
                // Each Set row's first-column group cell is attached under its parent Site's group
                // cell, keyed by the set's Key.
                Set child = list[i] as Set;
                if (child != null)
                {
                    Obremex.ThirdPart.WinForm.Control.DataGridViewGroupCell childCell = dgv[0, i] as Obremex.ThirdPart.WinForm.Control.DataGridViewGroupCell;
                    int parentIndex = (int)map[i];
                    (dgv[0, parentIndex] as Obremex.ThirdPart.WinForm.Control.DataGridViewGroupCell).AddChildCell(child.Key, childCell);
                }
            }

            // Builds the snapshot outside the lock and swaps it in under the lock, so
            // dgvSite_CellValueNeeded never sees a half-filled list. The map is cloned, not
            // shared.
            lock (form.lock_site_data)
            {
                form._listSiteSetData.Clear();
                form._htMapSiteSet.Clear();
                form._listSiteSetData.AddRange(list);
                form._htMapSiteSet = map.Clone() as Hashtable;
            }
            dgv.Invalidate(false);
        }

        /// <summary>
        /// Runs at the Timer's default interval, since the designer sets none. It refreshes the
        /// tip, the grid, the progress and the log text, and closes out a finished or aborted run.
        /// </summary>
        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            lblTip.Text = Global.Tip;
            update_rows(this);

            // True only when the current millisecond is 0 or 911, so the folder scan runs on an
            // occasional tick rather than every tick.
            if (DateTime.Now.Millisecond % 911 == 0)
            {
                DirectoryInfo dir = new DirectoryInfo(String.Format("{0}\\", Application.StartupPath));
                // Any *.key file in the startup folder, or any subfolder matching the wildcard
                // pattern, sets IsForceExit.
                if (dir.GetFiles("*.key").Length != 0)
                {
                    IsForceExit = true;
                }
                if (dir.GetDirectories("*注册机").Length != 0)
                {
                    IsForceExit = true;
                }
            }

            switch (GatherManager.Instance.Status)
            {
                case GatherStatus.Downloading:
                    if (GatherManager.Instance.PlanCount > 0)
                    {
                        // Percent is rounded to a whole number. For example, 37 finished of 80
                        // planned gives 46.25, shown as "37/80 - 46%".
                        double percent = Math.Round(100d * GatherManager.Instance.FinishedCount / GatherManager.Instance.PlanCount, 0);
                        lblProgress.Text = String.Format("下载进度：{0}/{1} - {2}%", GatherManager.Instance.FinishedCount, GatherManager.Instance.PlanCount, percent);
                        tSmartProgressBar1.Maximum = GatherManager.Instance.PlanCount;
                        tSmartProgressBar1.Value = GatherManager.Instance.FinishedCount;
                    }
                    break;
                // Finished and Aborted share the close-out steps below, after status-specific
                // text.
                case GatherStatus.Finished:
                case GatherStatus.Aborted:
                    if (GatherManager.Instance.Status == GatherStatus.Aborted)
                    {
                        if (GatherManager.Instance.AbortCauseTrial)
                        {
                            lblProgress.Text = "试用功能受限，如需采集更多请购买此模板";
                        }
                        else
                        {
                            lblProgress.Text = "用户已终止下载";
                        }
                    }
                    else
                    {
                        if (!hasLicense())
                        {
                            lblProgress.Text = getTrialText();
                        }
                        else
                        {
                            lblProgress.Text = "采集完成";
                        }
                        // Only a normal finish fills the bar to PlanCount. An abort leaves it
                        // where it stopped.
                        tSmartProgressBar1.Maximum = GatherManager.Instance.PlanCount;
                        tSmartProgressBar1.Value = GatherManager.Instance.PlanCount;
                    }
                    // Resetting the status to None makes this close-out block run once per run
                    // instead of on every tick.
                    GatherManager.Instance.Status = GatherStatus.None;

                    // A missing PlayMedia setting counts as "1". The alert sound plays only if the
                    // run planned at least one item.
                    String playMedia = Global.config.getValue("PlayMedia");
                    if (String.IsNullOrEmpty(playMedia))
                    {
                        playMedia = "1";
                    }
                    if (playMedia == "1" && GatherManager.Instance.PlanCount > 0)
                    {
                        String mediaPath = String.Format("{0}\\resource\\alert.mp3", Application.StartupPath);
                        MediaPlayer.Instance.OpenAndPlay(mediaPath, false);
                    }

                    // A missing AutoShutDown setting counts as "0". When it is "1", a hidden
                    // cmd.exe is started and sent "shutdown -s -t 0" through its redirected
                    // standard input.
                    String autoShutDown = Global.config.getValue("AutoShutDown");
                    if (String.IsNullOrEmpty(autoShutDown))
                    {
                        autoShutDown = "0";
                    }
                    if (autoShutDown == "1")
                    {
                        System.Diagnostics.Process proc = new System.Diagnostics.Process();
                        proc.StartInfo.FileName = "cmd.exe";
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.RedirectStandardInput = true;
                        proc.StartInfo.RedirectStandardOutput = true;
                        proc.StartInfo.RedirectStandardError = true;
                        proc.StartInfo.CreateNoWindow = true;
                        proc.Start();
                        proc.StandardInput.WriteLine("shutdown -s -t 0");
                    }

                    String tip = MultiLanguage.GetString("text.task.successed", "下载成功！点此打开目录");
                    // Zero finished items: a trial abort swaps the tip text. Otherwise, with
                    // ShowFailReason set to "1", the user is asked whether to open the selected
                    // template's help page.
                    if (GatherManager.Instance.FinishedCount == 0)
                    {
                        if (GatherManager.Instance.AbortCauseTrial)
                        {
                            tip = MultiLanguage.GetString("text.task.successed.trial", "试用结束，点此打开目录");
                        }
                        else if (Global.config.getValue("ShowFailReason") == "1" && MessageBox.Show("是否需要到官网查阅教程?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            Template t = cbxTemplate.SelectedItem as Template;
                            if (t != null)
                            {
                                System.Diagnostics.Process.Start(String.Format("{0}/Sale/ViewRule4Sale.aspx?id={1}", Global.OfficalWebsite, t.Id));
                            }
                        }
                    }
                    // The tooltip over btnOpenFolder appears only when something was downloaded.
                    // It is first shown with empty text and then with the real tip.
                    if (GatherManager.Instance.FinishedCount > 0)
                    {
                        toolTipHelp.Show("", btnOpenFolder);
                        toolTipHelp.Show(tip, btnOpenFolder);
                    }

                    // Returns both buttons to idle, undoing the tags set in btnBegin_Click and
                    // btnPause_Click.
                    btnPause.Enabled = false;
                    btnPause.Tag = null;
                    btnBegin.Text = MultiLanguage.GetString(this.Name + "." + btnBegin.Name, "开始");
                    btnBegin.Tag = null;
                    btnBegin.Enabled = true;
                    break;
            }

            foreach (Site site in GatherManager.Instance.GetAllSites())
            {
                listDGVRData.GetValue(site.Key);
            }
            // Info and result lines end with one CRLF; debug lines end with two, so each debug
            // entry is followed by a blank line.
            foreach (String line in Global.logs.getInfo(999))
            {
                tbxLogs.AppendText(line + "\r\n");
            }
            foreach (String line in Global.logs.getDebug(999))
            {
                tbxLogs.AppendText(line + "\r\n\r\n");
            }
            foreach (String line in Global.logs.getResult(999))
            {
                tbxLogs.AppendText(line + "\r\n");
            }
        }

        /// <summary>
        /// Loads the usable templates, hides those marked in filter_website.xml, binds the rest to
        /// cbxTemplate and restores the last used one. isCheckLicense is passed through to
        /// TemplateManager.
        /// </summary>
        private void update_template_list(bool isCheckLicense = false)
        {
            List<Template> templates = TemplateManager.GetUsableTemplate(Global.Instance.AppVersion, isCheckLicense);
            List<Template> filtered = new List<Template>();
            Config filter = new Config();
            String filterPath = String.Format("{0}\\filter_website.xml", Application.StartupPath);
            // The filter file is optional. Without it the new Config has no values, and no
            // template is hidden.
            if (File.Exists(filterPath) && !filter.IsLoaded())
            {
                filter.setFilename(filterPath);
                filter.loadConfig();
            }
            foreach (Template t in templates)
            {
                // A template is hidden when its Number maps to "1" in the filter file.
                if (filter.getValue(t.Number) == "1")
                {
                    filtered.Add(t);
                }
            }
            foreach (Template t in filtered)
            {
                templates.Remove(t);
            }
            // When everything is filtered out, the message shows and the combo keeps whatever data
            // source it had before.
            if (templates.Count == 0)
            {
                MessageBox.Show("未能找到可用模板，无法获得信息。");
                return;
            }
            cbxTemplate.DataSource = templates;
            cbxTemplate.DisplayMember = "Name";
            cbxTemplate.ValueMember = "Number";
            // Selects the template saved by btnBegin_Click. If that Number is no longer in the
            // list, the first entry is selected instead.
            cbxTemplate.SelectedValue = Global.config.getValue("LastTemplateNumber");
            if (cbxTemplate.SelectedItem == null && cbxTemplate.Items.Count > 0)
            {
                cbxTemplate.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// A non-empty Global.Token counts as logged in: serial and expiry are fetched, and the
        /// link becomes "log off". Otherwise the trial notice and "log in" are shown.
        /// </summary>
        private void update_license()
        {
            if (!String.IsNullOrEmpty(Global.Token))
            {
                Global.GetLicensedSerial();
                Global.GetExpireDate();
                lblUserInfo.Text = String.Format(MultiLanguage.GetString("lic.tip", "{0} {1}"), Global.LoginName, "");
                llLogin.Text = MultiLanguage.GetString(this.Name + ".llLogin.logoff", "注销");
            }
            else
            {
                lblUserInfo.Text = String.Format(MultiLanguage.GetString("trial.tip", "{0} 试用功能受限"), "");
                llLogin.Text = MultiLanguage.GetString(this.Name + ".llLogin", "登录");
            }
        }

        /// <summary>
        /// Setup order matters. request() must succeed first, because OEM product data and language
        /// flags feed the UI, text and controls steps that follow. A failed request closes the form
        /// at once.
        /// </summary>
        private void MultiTaskForm_Load(object sender, EventArgs e)
        {
            if (!request())
            {
                this.Close();
                return;
            }
            call_python("init", "run", this, null);
            if (MultiLanguage.IsEnableMultiLanguage)
            {
                update_language_memu();
                update_ui_text();
            }
            else
            {
                tsmiLanguage.Visible = false;
            }
            update_ui_controls();

            // The tab control is switched to owner-drawn, fixed-size tabs down the left side at
            // run time, on top of the designer settings.
            tcPanel.DrawMode = TabDrawMode.OwnerDrawFixed;
            tcPanel.Alignment = TabAlignment.Left;
            tcPanel.SizeMode = TabSizeMode.Fixed;
            tcPanel.Multiline = true;
            tcPanel.ItemSize = new Size(40, 82);

            // Outside debug mode the log tab is removed and debug logging is turned off in config.
            // In debug mode it is turned on.
            if (!Global.IsDebugMode)
            {
                tcPanel.TabPages.Remove(tpLogs);
                Global.config.setBoolValue("IsLogDebug", false, false);
            }
            else
            {
                Global.config.setBoolValue("IsLogDebug", true, false);
            }

            timerMonitor.Start();
            // An empty ResourceSaveFolder setting is replaced by the default D:\Output\ before it
            // is copied into cbxSaveFolder.
            if (String.IsNullOrEmpty(Global.config.getValue("ResourceSaveFolder")))
            {
                Global.config.setValue("ResourceSaveFolder", "D:\\Output\\", false);
            }
            cbxSaveFolder.Text = Global.config.getValue("ResourceSaveFolder");
            update_license();
            setTitle();
            update_template_list(false);

            // Virtual mode makes the grid ask for every cell through CellValueNeeded, which the
            // designer wires to dgvSite_CellValueNeeded.
            dgvTask.VirtualMode = true;
            dgvTask.ReadOnly = true;
            // DoubleBuffered is a protected property of DataGridView, so it is set through
            // reflection to reduce flicker from the frequent redraws.
            dgvTask.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dgvTask, true, null);

            // Lets GatherManager call back into this form to let the user choose sets, through
            // ExecuteCallbackSelectForm.
            GatherManager.Instance._ExecuteCallbackSelectForm = new GatherManager.ExecuteCallbackSelectForm(ExecuteCallbackSelectForm);
            cbxUrl.Text = Global.config.getValue("LastInput");
            CheckDiskFreeSpace();
            timerCheckOther.Start();
            cbxAutoRunDelay.Text = Global.config.getValue("AutoRunDelay");
            RequestHelper.Instance.LaunchTask();

            // Attached only after update_template_list has bound the list, so the initial binding
            // does not run the handler. Later list refreshes do trigger it.
            cbxTemplate.SelectedIndexChanged += new EventHandler(cbxTemplate_SelectedIndexChanged);
            Template template = cbxTemplate.SelectedItem as Template;
            if (template != null)
            {
                llPrivateSetting.Visible = !String.IsNullOrEmpty(template.SettingShowName);
                llPrivateSetting.Text = template.SettingShowName;
                lblInput.Text = String.IsNullOrEmpty(template.UserInputText) ? MultiLanguage.GetString("text.starturl", "起始地址") : template.UserInputText;
            }

            String autoShutDown = Global.config.getValue("AutoShutDown");
            if (String.IsNullOrEmpty(autoShutDown))
            {
                autoShutDown = "0";
            }
            // Setting Checked fires cbxFinishAutoShutDown_CheckedChanged, which writes the same
            // value back to config.
            cbxFinishAutoShutDown.Checked = autoShutDown == "1";
            asyncWebBrowser = new AsyncBrowser("");
        }

        /// <summary>
        /// Opens the save folder in the shell. With exactly one named site, and unless
        /// NoWebSiteName is "1", the site's subfolder is opened instead, for example D:\Output plus
        /// site abc gives D:\Output\abc.
        /// </summary>
        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            String folder = cbxSaveFolder.Text;
            if (String.IsNullOrEmpty(folder))
            {
                return;
            }
            List<Site> sites = GatherManager.Instance.GetAllSites();
            if (sites.Count == 1 && !String.IsNullOrEmpty(sites[0].Name) && Global.config.getValue("NoWebSiteName") != "1")
            {
                folder = folder + "\\" + sites[0].Name;
            }
            if (Directory.Exists(folder))
            {
                System.Diagnostics.Process.Start(folder);
                return;
            }
            // Shown when the folder, or the site subfolder, does not exist yet.
            MessageBox.Show(folder + "目录不存在，请下载完毕后再打开");
        }

        private void btnBatch_Click(object sender, EventArgs e)
        {
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            call_cs("userevent", "btnClear_click", new object[] { this });
        }

        private void tbxUrl_MouseEnter(object sender, EventArgs e)
        {
            cbxUrl.Focus();
            cbxUrl.SelectAll();
        }

        /// <summary>
        /// Removes the selected rows whose Tag is a Site. Rows tagged otherwise stay.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {

            foreach (DataGridViewRow dataGridViewRow in dgvTask.SelectedRows)
            {
                if (dataGridViewRow.Tag is Site)
                {
                    dgvTask.Rows.Remove(dataGridViewRow);
                }
            }

            
        }

        /// <summary>
        /// Shuts down the gather manager and request helper, logs the token out, then saves the
        /// config.
        /// </summary>
        private void MultiTaskForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            GatherManager.Instance.Close();
            RequestHelper.Instance.close();
          
           
            User.Instance.Logout(Global.Token);
            Global.config.save(true);
        }

        private void tsmiViewLog_Click(object sender, EventArgs e)
        {
            // Opens that day's log file, named with the yyyyMMdd date format under the log folder,
            // only if it already exists.
            String path = string.Format("{0}\\log\\{1}.log",
                     Application.StartupPath,
                     DateTime.Now.ToString("yyyyMMdd")
                     );
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
        }




        /// <summary>
        /// Shows the template's own setting link and input label. Selecting the "More" entry opens
        /// the add-template page instead.
        /// </summary>
        private void cbxTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {

            Template t = cbxTemplate.SelectedItem as Template;
            if (t == null)
            {
                llPrivateSetting.Visible = false;
                return;
            }
            // Made visible before the "More" check, so "More" leaves the link visible. Real
            // templates then set it from SettingShowName.
            llPrivateSetting.Visible = true;
            if (t.Number == "More")
            {
                call_add_template();
                return;
            }
            llPrivateSetting.Visible = !String.IsNullOrEmpty(t.SettingShowName);
            llPrivateSetting.Text = t.SettingShowName;

            lblInput.Text = String.IsNullOrEmpty(t.UserInputText) ? MultiLanguage.GetString("text.starturl", "起始地址") : t.UserInputText;
        }



        private void tsmiFeedback_Click(object sender, EventArgs e)
        {
            FeedbackForm f = new FeedbackForm
            {
                Category = "Feedback",
                Tip = "售后问题请勿在此反馈，参考官网教程或加QQ群",
                Text = "功能建议",
                InputTip = "您认为软件在功能上还有哪些需要完善的，请在此录入。\r\n\r\n我们收到后会认真考虑是否加入到开发计划。"
            };
            if (f.ShowDialog() == DialogResult.OK)
            {
                MessageBox.Show("您的建议已提交，谢谢您的支持！");
            }
        }

        private void tsmiModifyPassword_Click(object sender, EventArgs e)
        {
            (new UserModifyPasswordFormV1
            {
                IsSendMail = false,
                LoginTipText = ""
            }).ShowDialog();
        }

        private void tsmiOpenAppFolder_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Application.StartupPath);
        }

        private void tsmiLiveUpdate_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Title is product name, version and an optional trial suffix. The OEM product name
        /// replaces the localised default name.
        /// </summary>
        private void setTitle()
        {

            string isTrail = "";
            if (!hasLicense())
            {
                isTrail = MultiLanguage.GetString(this.Name + ".text.trial.tip", "(试用功能受限)");
            }
            string name = "";
            if (OEMManager.Instance.isOEM)
            {
                name = ProductEntity.Instance.entity.ProductName;
            }
            else
            {
                name = MultiLanguage.GetString(this.Name + ".text.ProductName", Application.ProductName);
            }
            this.Text = string.Format("{0} {1} {2}", name, Application.ProductVersion, isTrail);
            // The tray icon stays hidden until NotifyShowOrHide shows it when the window hides.
            notifyIcon1.Visible = false;
            notifyIcon1.Text = ProductEntity.Instance.entity.ProductName;
        }



        /// <summary>
        /// Shows the OEM or standard login dialog. OK refreshes the license and the templates with
        /// a license check; Ignore refreshes without one. The controls and title are updated in
        /// every case.
        /// </summary>
        private void Login()
        {
            DialogResult ret = DialogResult.Cancel;
            if (OEMManager.Instance.isOEM)
            {
                LoginFormOEM form = new LoginFormOEM();
                ret = form.ShowDialog();
            }
            else
            {
                LoginFormV1 form = new LoginFormV1
                {
                    LogoPath = String.Format("{0}\\logo.png", Application.StartupPath),
                    ForgetPasswordUrl = String.Format("{0}/member/forgetpassword.aspx", Global.OfficalWebsite)
                };
                ret = form.ShowDialog();
            }
            if (ret == DialogResult.OK)
            {
                //判断授权
                var bizCode = User.Instance.UpdateLicenseCode(Global.ProductCode, "2", OEMManager.Instance.Number);
                // bizCode is true when UpdateLicenseCode reports the product as licensed. False
                // leaves the user in trial mode with a notice.
                if (bizCode)
                {
                    // Stores the Number of the first usable template only; the loop breaks after
                    // one entry.
                    foreach (Template t in TemplateManager.GetUsableTemplate(Global.Instance.AppVersion, false))
                    {
                        Global.config.setValue("CurrentTemplateMaterialNumber", t.Number, true);
                        break;
                    }
                    llLogin.Text = MultiLanguage.GetString(this.Name + ".llLogin.logoff", "注销");
                }
                else
                {
                    MessageBox.Show("您尚未订购本软件，现在可以体验试用");
                }
                update_license();
                update_template_list(true);
            }
            else if (ret == DialogResult.Ignore)
            {
                update_template_list(false);
            }


            update_ui_controls();
            setTitle();
        }

        /// <summary>
        /// Logs in when there is no token. Otherwise, after confirmation, logs out, clears the
        /// token and refreshes the license, templates and title.
        /// </summary>
        private void llLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (String.IsNullOrEmpty(Global.Token))
            {
                Login();
            }
            else
            {
                if (MessageBox.Show(
                     MultiLanguage.GetString(this.Name + ".text.confirm.logoff", "确定要注销吗？"),
                     String.Empty, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    User.Instance.Logout(Global.Token);

                    llLogin.Text = MultiLanguage.GetString(this.Name + ".llLogin", "登录");
                    Global.Token = "";
                    update_license();
                    update_template_list(false);
                    setTitle();
                }
            }



        }

        private void tsmiSetting_Click(object sender, EventArgs e)
        {
            (new SettingForm()).ShowDialog();
        }




        private void llSoftwareUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
           
            // Blanks the stored ServerVersionListMd5 value before starting the live update.
            Global.config.setValue("ServerVersionListMd5", "", true);
            UpdateManager.Instance.LiveUpdate();
        }





        private void wbAD_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Formats the form's background color as a CSS rule, with channels in hex. For
            // example, R, G and B of 240 give "background-color:#F0F0F0;".
            String backgroundColor = string.Format("background-color:#{0:X}{1:X}{2:X};", this.BackColor.R, this.BackColor.G, this.BackColor.B);
        }

        /// <summary>
        /// OEM builds use the product's buy URL, and others use buy.htm on the official domain. An
        /// empty URL opens nothing.
        /// </summary>
        private void tsmiBuy_Click(object sender, EventArgs e)
        {
            String url = "";
            if (OEMManager.Instance.isOEM)
            {
                url = ProductEntity.Instance.entity.UrlBuy;
            }
            else
            {
                url = String.Format("http://{0}/buy.htm", Global.OfficalDomain);
            }

            if (String.IsNullOrEmpty(url)) { return; }
            System.Diagnostics.Process.Start(url);
        }

        private void tsmiCustomService_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Global.OfficalWebsite + "/QuestionView.aspx");
        }

        private void tsmiTourial_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Global.OfficalWebsite + "/ppdownloader-help.htm");
        }

        /// <summary>
        /// A saved folder starting with a backslash is relative to the startup path, for example
        /// \out becomes &lt;startup&gt;\out. The chosen folder is stored at once.
        /// </summary>
        private void btnSelectSaveFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            String rsf = Global.config.getValue("ResourceSaveFolder");
            if (rsf.StartsWith("\\")) //相对路径
            {
                folderDialog.SelectedPath = Application.StartupPath + rsf;
            }
            else
            {
                folderDialog.SelectedPath = rsf;
            }
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                cbxSaveFolder.Text = folderDialog.SelectedPath;
                Global.config.setValue("ResourceSaveFolder", cbxSaveFolder.Text, true);
            }
        }

        /// <summary>
        /// Shows the free space of the save folder's drive, colored by size. A relative path is
        /// resolved against the startup path first.
        /// </summary>
        private void CheckDiskFreeSpace()
        {
            if (String.IsNullOrEmpty(cbxSaveFolder.Text))
            {
                return;
            }
            String text = cbxSaveFolder.Text;
            if (text.StartsWith("\\")) //相对路径
            {
                text = Application.StartupPath + text;
            }

            String driver = CommonLib.IO.Path.getDriver(text);
            if (string.IsNullOrEmpty(driver))
            {
                return;
            }
            String msg = MultiLanguage.GetString("msg.disk.freespace", "剩余空间:");
            ulong s = AtapiDevice.GetFreeSpace(driver);
         

            // Above 1 GiB the value is shown in GB with two decimals, for example 5368709120 bytes
            // shows 5. Above 1 MiB it shows whole megabytes, for example 524288000 shows 500, in
            // blue with the warning text. Otherwise it shows kilobytes in red.
            if (s > 1024 * 1024 * 1024)
            {
                msg = msg + Math.Round(s * 1.0 / (1024 * 1024 * 1024), 2).ToString() + "GB";
                lblFreeDiskSpace.ForeColor = Color.FromArgb(98, 98, 98);
            }
            else if (s > 1024 * 1024)
            {
                msg = msg + Math.Round((s * 1.0 / (1024 * 1024))).ToString() + MultiLanguage.GetString("mainform.disk.freespace.warning.msg", "剩余空间不足");
                lblFreeDiskSpace.ForeColor = Color.Blue;
            }
            else
            {

                msg = msg + Math.Round((s * 1.0 / 1024)).ToString() + MultiLanguage.GetString("mainform.disk.freespace.error.msg", "无可用空间");
                lblFreeDiskSpace.ForeColor = Color.Red;
            }
            lblFreeDiskSpace.Text = msg;
        }

        /// <summary>
        /// Reacts once to Global.IsOffLine becoming true: cancels the run, clears the token, resets
        /// the link and explains the forced logoff.
        /// </summary>
        private void CheckMultiOnline()
        {
            if (Global.IsOffLine != null && Global.IsOffLine.Value)
            {
                lblProgress.Text = "已取消下载，等待线程结束...";

                btnBegin.Enabled = false;
                btnPause.Enabled = false;
                GatherManager.Instance.Cancel(false);

                // Resetting IsOffLine to null keeps the next minute's check from repeating the
                // dialog.
                Global.IsOffLine = null;
                Global.Token = "";

                llLogin.Text = MultiLanguage.GetString(this.Name + ".llLogin", "登录");
                MessageBox.Show("您已被迫下线。网络中断、此帐号已在其他位置登录都是可能的下线原因。\r\n\r\n如需更多在线许可数量，请联系客服增加授权");
            }
        }

        /// <summary>
        /// Fires every 60000 ms as set in the designer, so disk space and online state are
        /// refreshed once a minute.
        /// </summary>
        private void timerCheckOther_Tick(object sender, EventArgs e)
        {
            CheckDiskFreeSpace();
            CheckMultiOnline();
            if (IsForceExit)
            {
                Application.Exit();
            }
        }

        private void llPrivateSetting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {


            // Forwards to the selected template's own settings dialog.
            if (cbxTemplate.SelectedItem != null)
            {
                (cbxTemplate.SelectedItem as Template).CallSetting();
            }
        }

        /// <summary>
        /// After the site list dialog returns OK, the template list is rebuilt, so hidden or
        /// restored sites take effect.
        /// </summary>
        private void tsmiSiteList_Click(object sender, EventArgs e)
        {
            WebsiteFilterForm f = new WebsiteFilterForm
            {
                templates = TemplateManager.GetUsableTemplate(Global.Instance.AppVersion, false)
            };
            if (f.ShowDialog() == DialogResult.OK)
            {
                update_template_list(false);
            }

        }





        /// <summary>
        /// Same as tsmiSiteList_Click, but the list is rebuilt whatever the dialog returns.
        /// </summary>
        private void llWebsiteAdmin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WebsiteFilterForm f = new WebsiteFilterForm
            {
                templates = TemplateManager.GetUsableTemplate(Global.Instance.AppVersion, false)
            };

            f.ShowDialog();

            update_template_list(false);
        }




        #region cbxUrl

        private void btnBatchAdd_Click(object sender, EventArgs e)
        {
           
   
            New();
        }

        private void cbxUrl_DropDown(object sender, EventArgs e)
        {
            load_request_history();
        }

        /// <summary>
        /// Fills the URL drop-down with up to 15 request history entries for the selected template,
        /// replacing the previous items.
        /// </summary>
        private void load_request_history()
        {
            Template template = cbxTemplate.SelectedItem as Template;
            if (template == null) { return; }
            List<Model.RequestHistory> ritems = BLL.RequestHistory.get_request_history(template.Number, 15);
            cbxUrl.Items.Clear();
            foreach (Model.RequestHistory h in ritems)
            {
                cbxUrl.Items.Add(h.Url);
            }
        }
        #endregion

        /// <summary>
        /// Fills the folder drop-down with up to 15 earlier save folders, which btnBegin_Click
        /// records.
        /// </summary>
        private void load_save_history()
        {

            List<Model.SaveHistory> ritems = BLL.SaveHistory.get_save_history(15);
            cbxSaveFolder.Items.Clear();
            foreach (Model.SaveHistory h in ritems)
            {
                cbxSaveFolder.Items.Add(h.Folder);
            }
        }

        private void cbxSaveFolder_DropDown(object sender, EventArgs e)
        {
            load_save_history();
        }



        /// <summary>
        /// Fixed 20-pixel rows for this owner-drawn combo. Its drawing offsets the text by 3 pixels
        /// to center it.
        /// </summary>
        private void cbxSaveFolder_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 20;
        }

        private void cbxSaveFolder_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            e.DrawBackground();
            e.DrawFocusRectangle();

            // Guards against an index that is past the current items.
            if (cbxSaveFolder.Items.Count > e.Index)
            {
                object item = cbxSaveFolder.Items[e.Index];

                Brush brush = new SolidBrush(e.ForeColor);
                e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y + 3);
                brush.Dispose();
            }
        }


        private void cbxUrl_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 20;
        }

        private void cbxUrl_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            e.DrawBackground();
            e.DrawFocusRectangle();

            if (cbxUrl.Items.Count > e.Index)
            {
                object item = cbxUrl.Items[e.Index];

                Brush brush = new SolidBrush(e.ForeColor);
                e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y + 3);
                brush.Dispose();
            }
        }
        #region winForm
        private void MultiTaskForm_MinimumSizeChanged(object sender, EventArgs e)
        {

        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Minimizing routes through NotifyShowOrHide, which only hides to the tray when
        /// MinisizeAsHide is "1".
        /// </summary>
        private void MultiTaskForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                NotifyShowOrHide();
            }
        }

        /// <summary>
        /// Toggles between tray and window, only when MinisizeAsHide is "1". Hiding shows the tray
        /// icon and drops the taskbar button; showing reverses this and restores the Normal window
        /// state.
        /// </summary>
        private void NotifyShowOrHide()
        {
            if (Global.config.getValue("MinisizeAsHide") == "1")
            {
                if (this.Visible)
                {
                    notifyIcon1.Visible = true;

                    this.Hide();
                    this.ShowInTaskbar = false;

                }
                else
                {
                    notifyIcon1.Visible = false;

                    this.Visible = true;
                    this.ShowInTaskbar = true;
                    this.Show();
                    this.BringToFront();
                    WindowState = FormWindowState.Normal;
                    this.Activate();
                }
            }
        }

        /// <summary>
        /// Only the left button toggles. The right button opens the tray context menu set in the
        /// designer.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                NotifyShowOrHide();
            }
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {

        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tsmiShowOrHide_Click(object sender, EventArgs e)
        {
            NotifyShowOrHide();
        }

        /// <summary>
        /// OEM builds use their product website, and others the official site. An empty URL opens
        /// nothing.
        /// </summary>
        private void tsmiWebSite_Click(object sender, EventArgs e)
        {
            String url = "";
            if (OEMManager.Instance.isOEM)
            {
                url = ProductEntity.Instance.entity.UrlWebSite;
            }
            else
            {
                url = Global.OfficalWebsite;
            }

            if (String.IsNullOrEmpty(url)) { return; }
            System.Diagnostics.Process.Start(url);
        }

        #endregion

        private void btnExport_Click(object sender, EventArgs e)
        {
            call_python("export", "run", this);
        }


        /// <summary>
        /// Returns the first template whose Python "check_userinput" answers "ok" for the URL, or
        /// null if none does. Templates without that method are skipped.
        /// </summary>
        private Template matchTemplate(String url)
        {
            foreach (Template t in cbxTemplate.Items)
            {
                if (t.pyMethodExist("sys", "check_userinput"))
                {
                    String ret = t.pyGet<String>("sys", "check_userinput", url);
                    if (ret == "ok")
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by Number over the bound templates. Returns null when none matches.
        /// </summary>
        private Template getTemplate(String number)
        {
            foreach (Template t in cbxTemplate.Items)
            {
                if (t.Number == number)
                {
                    return t;
                }
            }
            return null;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the URLs of the selected rows, one per CRLF line, using the snapshot that
        /// update_rows publishes. Site rows give UserArgs and Set rows give Url.
        /// </summary>
        private void tsmiCopyUrl_Click(object sender, EventArgs e)
        {
            String urls = "";
            foreach (DataGridViewRow dataGridViewRow in dgvTask.SelectedRows)
            {

                // Guards against a row index past the snapshot, which can happen between RowCount
                // changes.
                if (dataGridViewRow.Index < _listSiteSetData.Count)
                {
                    Site site = _listSiteSetData[dataGridViewRow.Index] as Site;
                    if (site != null)
                    {
                        urls = urls + site.UserArgs + "\r\n";
                    }
                    else
                    {
                        Set set = _listSiteSetData[dataGridViewRow.Index] as Set;
                        if (set != null)
                        {
                            urls = urls + set.Url + "\r\n";
                        }

                    }

                }
            }

            // With copy set to true, the text stays on the clipboard after the application exits.
            System.Windows.Forms.Clipboard.SetDataObject(urls, true);
        }

        private void tsmiReDownload_Click(object sender, EventArgs e)
        {

        }

        private void tsmiDeleteUrl_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in dgvTask.SelectedRows)
            {
                if (dataGridViewRow.Tag is Site)
                {
                    dgvTask.Rows.Remove(dataGridViewRow);
                }
            }
        }


        /// <summary>
        /// Both IE entries confirm first, then open the matching .reg file from Resource\IE through
        /// the shell.
        /// </summary>
        private void tsmiIE8_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确保系统已安装IE8，成功执行后重启软件生效", "", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            System.Diagnostics.Process.Start(String.Format("{0}\\Resource\\IE\\IE8.reg", Application.StartupPath));
        }

        private void tsmiIE11_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确保系统已安装IE11，成功执行后重启软件生效", "", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            System.Diagnostics.Process.Start(String.Format("{0}\\Resource\\IE\\IE11.reg", Application.StartupPath));
        }

        /// <summary>
        /// KeyPreview is set in the designer, so these shortcuts reach the form before the focused
        /// control.
        /// </summary>
        private void MultiTaskForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.S:
                    if (e.Control && e.Alt)
                    {
                        // Ctrl+Alt+S: after the OEM settings are saved, repeats the Load sequence
                        // (request, templates, title, license, controls, text, disk) so the new
                        // OEM data applies without a restart.
                        OEMSettingForm oemForm = new OEMSettingForm();
                        if (oemForm.ShowDialog() == DialogResult.OK)
                        {
                            request();
                            update_template_list(false);
                            setTitle();
                            update_license();
                            update_ui_controls();
                            update_ui_text();
                            CheckDiskFreeSpace();
                            tsmiLanguage.Visible = MultiLanguage.IsEnableMultiLanguage;
                        }
                    }
                    break;
                case Keys.U:
                    if (e.Shift && e.Control)
                    {
                        GlobalSettingForm form = new GlobalSettingForm();
                        form.ShowDialog();
                    }
                    break;
                case Keys.L:
                    // Ctrl+L opens the language editor only in debug mode.
                    if (e.Control && Global.IsDebugMode)
                    {
                        MultiLanguageForm form = new MultiLanguageForm();
                        form.ShowDialog();
                    }
                    break;
                case Keys.P:
                    // Ctrl+Shift+Alt+P decrypts the embedded Base64 text with the embedded RSA
                    // key, using PKCS#1 v1.5 padding because fOAEP is false, and shows the result
                    // as UTF-8.
                    if (e.Shift && e.Control && e.Alt)
                    {
                        var rsa = new RSACryptoServiceProvider();
                        rsa.FromXmlString("<RSAKeyValue>RSA_PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>");
                        String enc = "NDxmo8CZRAODIuYMZGs09rHWz0CMw4qTlc1qrnLBFKaIrYCFZhc3Mt3MAYQcRvQLdxZvwtNaGmEoASE1q3X6plKKWQuyD5WXhhL0p0AdQFoYnghCyTUq5d348o0NGj7IORln6BMCxpGRBPhDcjPzf686GsrzS6jUvqLuO1uEX/w=";
                        var encArr = rsa.Decrypt(Convert.FromBase64String(enc), false);

                        MessageBox.Show(Encoding.UTF8.GetString(encArr));
                    }
                    break;
                default:
                    break;
            }
        }

        private void MultiTaskForm_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void MultiTaskForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Stores "1" or "0", which timerMonitor_Tick and MultiTaskForm_Load read as AutoShutDown.
        /// </summary>
        private void cbxFinishAutoShutDown_CheckedChanged(object sender, EventArgs e)
        {
            Global.config.setValue("AutoShutDown", cbxFinishAutoShutDown.Checked ? "1" : "0", false);
        }



        private void tsmiMember_Click(object sender, EventArgs e)
        {
        }

        private void 提交工单ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Global.OfficalWebsite + "/member/WorkOrderManage.aspx");
        }

        private void 各网站测试网址ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Global.OfficalWebsite + "/33.htm");

        }

        private void dgvTask_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }




        /// <summary>
        /// Toggles a replacement hosts file. The hosts_txbak backup in the system etc folder marks
        /// the enabled state.
        /// </summary>
        private void UseTXHosts()
        {
            string pathVsHosts = string.Format("{0}\\System32\\drivers\\etc\\hosts",
                      Environment.GetFolderPath(Environment.SpecialFolder.Windows));
            string pathVsHostsSource = string.Format("{0}\\System32\\drivers\\etc\\hosts_txbak",
                      Environment.GetFolderPath(Environment.SpecialFolder.Windows));
            // No backup means not enabled yet. It downloads the hosts list into the startup folder
            // and, only when that succeeds, backs up the system hosts file and then overwrites it.
            if (!File.Exists(pathVsHostsSource))
            {
                string localPath = string.Format("{0}\\hosts"
                    , Application.StartupPath);
                string netPath = string.Format("{0}/Download/hosts.txt", Global.OfficalWebsite);
                PIWebRequest pr = new PIWebRequest();
                if (pr.Download2File(netPath, localPath, 2))
                {
                    File.Copy(pathVsHosts, pathVsHostsSource);
                    File.Copy(localPath, pathVsHosts, true);
                    MessageBox.Show("已启用，重新打开软件后生效");
                }
            }
            else
            {
                // Backup present means enabled. It restores the original from the backup, then
                // deletes the backup so the next call enables again.
                File.Copy(pathVsHostsSource, pathVsHosts, true);

               
                File.Delete(pathVsHostsSource);

                MessageBox.Show("已禁用");
            }
        }

        private void tsmiHosts_Click(object sender, EventArgs e)
        {
            UseTXHosts();

        }

        private void tsmiHosts_DropDownOpening(object sender, EventArgs e)
        {
        }







        private void tsmiShare_Click(object sender, EventArgs e)
        {

        }



        private void btnClearLog_Click(object sender, EventArgs e)
        {
            tbxLogs.Clear();
        }

        private void btnClearCache_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only constructs a CSharpScript and shows the exception message if the constructor
        /// throws.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                CSharpScript script = new CSharpScript();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiLanguage_Click(object sender, EventArgs e)
        {

        }

        private void tsmiLanguage_DropDownOpened(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each language item's Tag holds the language code set by update_language_memu. If loading
        /// it succeeds, the UI is refreshed and the code is saved as CurrentLanguage.
        /// </summary>
        private void tsmiLanguage_Item_Click(object sender, EventArgs e)
        {
            ToolStripDropDownItem t = sender as ToolStripDropDownItem;
            if (t == null) { return; }

            if (MultiLanguage.load(t.Tag.ToString()))
            {
                update_language_memu();
                setTitle();
                update_license();
                update_ui_text();
                CheckDiskFreeSpace();
                update_template_list(false);
                Global.config.setValue("CurrentLanguage", t.Tag.ToString(), true);
            }
        }

        /// <summary>
        /// Sets the three web tab URLs, the icon and the menu visibility for OEM or official
        /// builds, then recreates the three embedded browsers on their tab pages.
        /// </summary>
        private void update_ui_controls()
        {
            String tutorialUrl = "";
            String buyUrl = "";
            String memberUrl = "";

            tutorialUrl = String.Format("{0}/help.htm?Master=/Empty.master&IsShowTitle=0&IsShowDate=0", Global.OfficalWebsite);
            buyUrl = String.Format("{0}/buy.htm?Master=/Empty.master&IsShowTitle=0&IsShowDate=0", Global.OfficalWebsite);
            // The member page URL carries the login name and password as query parameters.
            memberUrl = String.Format("{0}/member/default.aspx?u={1}&p={2}", Global.OfficalWebsite, Global.LoginName, Global.Password);

            if (OEMManager.Instance.isOEM)
            {
                tsmiModifyPassword.Text = MultiLanguage.GetString(this.msMain.Name + ".tsmiModifyPassword", "修改密码");

                this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

                tsmiCooperation.Visible = false;
                llSoftwareUpdate.Visible = false;

                if (String.IsNullOrEmpty(ProductEntity.Instance.UrlBuy))
                {
                    tsmiBuy.Visible = false;
                }

                if (String.IsNullOrEmpty(ProductEntity.Instance.UrlWebSite))
                {
                    tsmiWebSite.Visible = false;
                }


                String tutorialPattern = "";
                String buyPattern = "";
                String memberPattern = "";
                String feedbackPattern = "";

                // The OEM SettingPattern holds tags tp1, tp2, tp3 and feedback. Each missing tag
                // removes its tab or hides the feedback button. Each present tag supplies a name
                // attribute for the tab text and a url attribute.
                if (!String.IsNullOrEmpty(ProductEntity.Instance.entity.SettingPattern))
                {
                    tutorialPattern = RegexHelper.MatchOnceMultiLine(ProductEntity.Instance.entity.SettingPattern, "<tp1.*?</tp1>");
                    buyPattern = RegexHelper.MatchOnceMultiLine(ProductEntity.Instance.entity.SettingPattern, "<tp2.*?</tp2>");
                    memberPattern = RegexHelper.MatchOnceMultiLine(ProductEntity.Instance.entity.SettingPattern, "<tp3.*?</tp3>");
                    feedbackPattern = RegexHelper.MatchOnceMultiLine(ProductEntity.Instance.entity.SettingPattern, "<feedback.*?</feedback>");

                }

                if (String.IsNullOrEmpty(tutorialPattern))
                {
                    if (this.tcPanel.TabPages.Contains(this.tpTutorial))
                    {
                        this.tcPanel.TabPages.Remove(this.tpTutorial);
                    }
                }
                else
                {
                    this.tpTutorial.Text = RegexHelper.MatchOnceMultiLine(tutorialPattern, "(?<=name=\").*?(?=\")");
                    _url1 = RegexHelper.MatchOnceMultiLine(tutorialPattern, "(?<=url=\").*?(?=\")");
                }
                if (String.IsNullOrEmpty(buyPattern))
                {
                    if (this.tcPanel.TabPages.Contains(this.tpBuy))
                    {
                        this.tcPanel.TabPages.Remove(this.tpBuy);
                    }
                }
                else
                {
                    this.tpBuy.Text = RegexHelper.MatchOnceMultiLine(buyPattern, "(?<=name=\").*?(?=\")");
                    _url2 = RegexHelper.MatchOnceMultiLine(buyPattern, "(?<=url=\").*?(?=\")");
                }
                if (String.IsNullOrEmpty(memberPattern))
                {
                    if (this.tcPanel.TabPages.Contains(this.tpMember))
                    {
                        this.tcPanel.TabPages.Remove(this.tpMember);
                    }
                }
                else
                {
                    this.tpMember.Text = RegexHelper.MatchOnceMultiLine(memberPattern, "(?<=name=\").*?(?=\")");
                    _url3 = RegexHelper.MatchOnceMultiLine(memberPattern, "(?<=url=\").*?(?=\")");
                }
                if (String.IsNullOrEmpty(feedbackPattern))
                {
                    this.btnFeedback.Visible = false;
                }
                else
                {
                    this.btnFeedback.Visible = true;
                }

            }
            else//采集器官方版
            {
                // Official build: restores the icon from resources, shows cooperation and update,
                // drops the buy tab, and re-adds the tutorial and member tabs if an earlier OEM
                // pass removed them.
                tsmiModifyPassword.Text = MultiLanguage.GetString(this.msMain.Name + "." + this.tsmiModifyPassword.Name, "修改密码");

                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiTaskForm));
                this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));

                tsmiCooperation.Visible = true;
                llSoftwareUpdate.Visible = true;

                _url1 = tutorialUrl;
                _url2 = buyUrl;
                _url3 = memberUrl;
                this.tcPanel.TabPages.Remove(this.tpBuy);

                if (!this.tcPanel.TabPages.Contains(this.tpTutorial))
                {
                    this.tcPanel.TabPages.Add(this.tpTutorial);
                }


                if (!this.tcPanel.TabPages.Contains(this.tpMember))
                {
                    this.tcPanel.TabPages.Add(this.tpMember);
                }

            }
            // Each browser is disposed before it is replaced, so repeated calls from KeyDown do
            // not pile up controls. Browsers are still added to tab pages that were removed from
            // the tab control.
            if (Browser1 != null) Browser1.Dispose();
            Browser1 = new IEBrowser(_url1);
            Browser1.Dock = DockStyle.Fill;
            tpTutorial.Controls.Add(Browser1);

            if (Browser2 != null) Browser2.Dispose();
            Browser2 = new IEBrowser(_url2);
            Browser2.Dock = DockStyle.Fill;
            tpBuy.Controls.Add(Browser2);


            if (Browser3 != null) Browser3.Dispose();
            Browser3 = new IEBrowser(_url3);
            Browser3.Dock = DockStyle.Fill;
            tpMember.Controls.Add(Browser3);
        }

        /// <summary>
        /// Applies translations only when a CurrentLanguage is stored. It then fixes the begin and
        /// pause captions so they match the running and paused states recorded in their Tags.
        /// </summary>
        private void update_ui_text()
        {
            if (String.IsNullOrEmpty(Global.config.getStringValue("CurrentLanguage", "")))
            {
                return;
            }

            MultiLanguage.applay_form(this);

            if (this.btnBegin.Tag != null && this.btnBegin.Tag.ToString() == "Begin")
            {
                this.btnBegin.Text = MultiLanguage.GetString(this.Name + "." + this.btnBegin.Name + ".Cancel", "取消");
            }
            else
            {
                this.btnBegin.Text = MultiLanguage.GetString(this.Name + "." + this.btnBegin.Name, "开始");
            }

            if (this.btnPause.Tag != null && this.btnPause.Tag.ToString() == "Pause")
            {
                this.btnPause.Text = MultiLanguage.GetString(this.Name + "." + this.btnPause.Name + ".Resume", "恢复");
            }
            else
            {
                this.btnPause.Text = MultiLanguage.GetString(this.Name + "." + this.btnPause.Name, "暂停");
            }
        }

        /// <summary>
        /// Adds or updates one menu item per supported language and checks the current one. Items
        /// are matched by display text, so calling it again on each drop-down opening adds no
        /// duplicates.
        /// </summary>
        private void update_language_memu()
        {
            String currentLanguage = Global.config.getStringValue("CurrentLanguage", "");

            List<String> langs = MultiLanguage.getSupportLanguageList();

            this.tsmiLanguage.Visible = langs.Count > 0;

            foreach (String lang in langs)
            {
                // Entries have the form code:name, for example "en:English" gives code "en" and
                // name "English".
                String code = RegexHelper.MatchOnceMultiLine(lang, ".*?(?=:)");
                String name = RegexHelper.MatchOnceMultiLine(lang, "(?<=:).*");
                ToolStripItem item = null;
                foreach (ToolStripItem t in tsmiLanguage.DropDownItems)
                {
                    if (t.Text == name)
                    {
                        item = t;
                        break;
                    }
                }
                ToolStripMenuItem menuItem = null;
                if (item == null)
                {
                    menuItem = new ToolStripMenuItem(name, null, tsmiLanguage_Item_Click);
                    menuItem.Tag = code;
                    tsmiLanguage.DropDownItems.Add(menuItem);

                }
                else
                {
                    menuItem = item as ToolStripMenuItem;
                }

                if (currentLanguage == code)
                {
                    menuItem.Checked = true;
                }
                else
                {
                    menuItem.Checked = false;
                }

            }
        }



        private void tsmiLanguage_DropDownOpening(object sender, EventArgs e)
        {
            update_language_memu();
        }

        /// <summary>
        /// Loads OEM product settings from the web service. Non-OEM builds return true at once. An
        /// empty response returns false, and MultiTaskForm_Load then closes the form.
        /// </summary>
        private bool request()
        {
            if (!OEMManager.Instance.isOEM) { return true; }
            // An empty OEM Number falls back to the product code.
            String number = String.IsNullOrEmpty(OEMManager.Instance.Number) ? Global.ProductCode : OEMManager.Instance.Number;
            String content = String.Format("BizCode=GetOEMProductInfo&token={0}&ProductCode={1}&OEMNumber={2}&Version={3}", Global.Token, Global.ProductCode, number, "1");
            string response = User.Instance.WSCall(false, Global.ProductCode, content, "");
            if (!String.IsNullOrEmpty(response))
            {


                try
                {
                    ProductEntity.Instance = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductEntity>(response);
                    if (ProductEntity.Instance.entity != null)
                    {
                        String SettingPattern = ProductEntity.Instance.entity.SettingPattern;

                        // A SettingPattern tag of 1 enables multiple languages. If none is stored
                        // yet, the DefaultLanguage tag is saved and loaded.
                        MultiLanguage.IsEnableMultiLanguage = RegexHelper.HasMatch(SettingPattern, "<IsEnableMultiLanguage>1</IsEnableMultiLanguage>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                        if (MultiLanguage.IsEnableMultiLanguage)
                        {
                            String lang = Global.config.getStringValue("CurrentLanguage", "");
                            if (String.IsNullOrEmpty(lang))
                            {
                                lang = RegexHelper.MatchOnceMultiLine(SettingPattern, "(?<=<DefaultLanguage>).*?(?=</DefaultLanguage>)");
                                Global.config.setValue("CurrentLanguage", lang, true);
                            }
                            MultiLanguage.load(lang);
                        }
                        // The copy mode flag is stored from the pattern. When it is on, the
                        // OfficalDomain tag replaces the global domain used by tsmiBuy_Click.
                        Global.config.setBoolValue("IsCopyMode", RegexHelper.HasMatch(SettingPattern, "<IsCopyMode>1</IsCopyMode>", RegexOptions.IgnoreCase | RegexOptions.Singleline), true);
                        if (Global.config.getBoolValue("IsCopyMode", false))
                        {
                            Global.OfficalDomain = RegexHelper.MatchOnceMultiLine(SettingPattern, "(?<=<OfficalDomain>).*?(?=</OfficalDomain>)");
                        }


                    }
                    // Any JSON that parses counts as success, even when entity is null.
                    return true;
                }
                catch (Exception ex)
                {
                    // When JSON parsing throws, the fields are pulled from the raw text with
                    // regular expressions, each value read between its quoted key and the next
                    // quote.
                    ProductEntity.Instance.entity.ProductName = RegexHelper.MatchOnceMultiLine(response, "(?<=\"ProductName\":\").*?(?=\")");
                    ProductEntity.Instance.entity.UrlBuy = RegexHelper.MatchOnceMultiLine(response, "(?<=\"UrlBuy\":\").*?(?=\")");
                    ProductEntity.Instance.entity.UrlWebSite = RegexHelper.MatchOnceMultiLine(response, "(?<=\"UrlWebSite\":\").*?(?=\")");
                    ProductEntity.Instance.entity.Custom1 = RegexHelper.MatchOnceMultiLine(response, "(?<=\"Custom1\":\").*?(?=\")");
                    ProductEntity.Instance.entity.Custom2 = RegexHelper.MatchOnceMultiLine(response, "(?<=\"Custom2\":\").*?(?=\")");
                    ProductEntity.Instance.entity.Custom3 = RegexHelper.MatchOnceMultiLine(response, "(?<=\"Custom3\":\").*?(?=\")");

                    // Each chunk from cacheGenerateTime to LastVerifyTime is treated as one rule
                    // record, and its Number and Caption are added to
                    // ProductEntity.Instance.Rules.
                    MatchCollection mc = RegexHelper.MatchMultiLine(response, "cacheGenerateTime.*?LastVerifyTime");
                    foreach (Match x in mc)
                    {
                        String Number = RegexHelper.MatchOnceMultiLine(x.Value, "(?<=\"Number\":\").*?(?=\")");
                        String Caption = RegexHelper.MatchOnceMultiLine(x.Value, "(?<=\"Caption\":\").*?(?=\")");
                        ProductEntity.Instance.Rules.Add(new Obremex.Gather.Model.Rule() { Number = Number, Caption = Caption });
                    }



                    // The fallback succeeds only if a ProductName was found. Otherwise known reply
                    // strings pick the message, and anything else logs the parse error.
                    if (String.IsNullOrEmpty(ProductEntity.Instance.entity.ProductName))
                    {

                        switch (response)
                        {
                            case "no rules":
                                break;
                            case "no cmd":
                                break;
                            case "no number":
                            case "no oem":
                                MessageBox.Show("序列不存在，请更新软件，如仍然有错误请联系软件供应商");
                                break;
                            default:
                                Global.logs.AddDebug(ex.Message, true);
                                MessageBox.Show("运行错误，请更新软件，如仍然有错误请联系软件供应商");
                                break;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        private void tsmiClearIECache_Click(object sender, EventArgs e)
        {
        }

        private void 清空IE缓存ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks first, then clears the Internet Explorer cache and cookies through
        /// Cookie.ClearIECookie.
        /// </summary>
        private void btnClearIECookie_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("是否清除IE浏览器缓存及Cookie？", "", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            Cookie.ClearIECookie();
        }

        private void cbxUrl_MouseEnter(object sender, EventArgs e)
        {
            cbxUrl.Focus();
            cbxUrl.SelectAll();
        }

        private void btnClear_MouseEnter(object sender, EventArgs e)
        {

        }

        private void btnClear_MouseLeave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Joins the start URL or set URL of each selected row, with no separator, and opens it in
        /// WebLoginForm. Rows whose Tag is neither Site nor Set add nothing.
        /// </summary>
        private void dgvTask_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            string uri = "";
            foreach (DataGridViewRow dataGridViewRow in dgvTask.SelectedRows)
            {
                Site site = dataGridViewRow.Tag as Site;
                if (site != null)
                {
                    uri += site.StartUrl;
                }
                else
                {
                    Set set = dataGridViewRow.Tag as Set;
                    if (set != null)
                    {
                        uri += set.Url;

                    }
                }
            }



            WebLoginForm f = new WebLoginForm(uri, "", "");
            f.ShowDialog();


        }

        private void tsmiInternet_Click(object sender, EventArgs e)
        {
            Process proc = new Process();
            // Opens the Windows Internet Options dialog through rundll32 and inetcpl.cpl.
            proc.StartInfo = new ProcessStartInfo("rundll32.exe", "shell32.dll,Control_RunDLL inetcpl.cpl");
            proc.Start();
        }



        /// <summary>
        /// Saves AutoRunDelay on every text change, including the assignment made in
        /// MultiTaskForm_Load.
        /// </summary>
        private void cbxAutoRunDelay_TextChanged(object sender, EventArgs e)
        {
            Global.config.setValue("AutoRunDelay", cbxAutoRunDelay.Text, true);
        }



        private void tsmiCooperation_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(String.Format("{0}/cooperation.htm", Global.OfficalWebsite));

        }

        private void tsmiProxy_Click(object sender, EventArgs e)
        {
            ProxySettingForm form = new ProxySettingForm();
            form.ShowDialog();
        }

        private void tcPanel_DrawItem(object sender, DrawItemEventArgs e)
        {

        }

        private void tcPanel_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void tcPanel_Selected(object sender, TabControlEventArgs e)
        {
        }

        private void MultiTaskForm_Paint(object sender, PaintEventArgs e)
        {


        }

        /// <summary>
        /// Passes every message straight to Form.WndProc and adds no handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);  //接着调用基类（这儿为Form类）的WndProc方法继续处理其他消息
        }

        /// <summary>
        /// Paints a 9-pixel border and a 32-pixel title band straight onto the window DC, including
        /// the non-client area, then releases the DC with ReleaseDC.
        /// </summary>
        private void DrawTitleBarPaint(ref Message m)
        {
            IntPtr hWnd = GetWindowDC(m.HWnd);//这个函数返回窗体的包含整个窗体的区域（可以用来画个性化窗体用）
            //画左右底边框
            Graphics dc = Graphics.FromHdc(hWnd);
            Brush brushborder = new SolidBrush(Color.FromArgb(190, 231, 233));
            Rectangle rectLeft = new Rectangle(0, 32, 9, Height);
            Rectangle rectBottom = new Rectangle(0, Height - 9, Width, 9);
            Rectangle rectRight = new Rectangle(Width - 9, 32, 9, Height);
            dc.FillRectangle(brushborder, rectLeft);
            dc.FillRectangle(brushborder, rectBottom);
            dc.FillRectangle(brushborder, rectRight);
            //画标题背景
            Rectangle rTitle = new Rectangle(0, 0, Width, 32);
            dc.FillRectangle(brushborder, rTitle);
            // Rectangles for the close and maximize buttons are computed here but never drawn.
            Rectangle rclose = new Rectangle(Width - 42, 3, 24, 24);
            Rectangle rMax = new Rectangle(Width - 106, 3, 24, 24);

            //画标题文字
            Font drawfont = new Font("宋体", 10.5f);
            StringFormat titleFormat = new StringFormat();
            titleFormat.Alignment = StringAlignment.Center;
            titleFormat.LineAlignment = StringAlignment.Center;
            dc.DrawString("form", drawfont, new SolidBrush(Color.FromArgb(11, 27, 117)), rTitle, titleFormat);
            dc.Dispose();
            ReleaseDC(m.HWnd, hWnd);
        }

        #region 数据绑定
        /// <summary>
        /// Fills a cell from getCellValue, which reads listDGVRData rather than the snapshot used
        /// by dgvSite_CellValueNeeded.
        /// </summary>
        private void dgvTask_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            e.Value = getCellValue(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// Returns null for rows beyond listDGVRData. Site rows give the name, or UserArgs when the
        /// name is empty, in column 1; every other column gives an empty string.
        /// </summary>
        private object getCellValue(int columnIndex, int rowIndex)
        {
            if (listDGVRData.Count == 0) { return null; }
            if (listDGVRData.Count - 1 < rowIndex) { return null; }

            String s = "";
            object o = listDGVRData.GetValue(rowIndex);
            Site site = o as Site;
            if (site != null)
            {
                switch (columnIndex)
                {
                    case 0:
                        break;

                    case 1:
                        s = String.IsNullOrEmpty(site.Name) ? site.UserArgs : site.Name;
                        break;
                    default:
                        break;
                }


            }
            return s;
        }


        /// <summary>
        /// Supplies each virtual grid cell from a copy of the snapshot made under lock_site_data.
        /// Columns 0 to 4 are group, name, progress, finish time and last message.
        /// </summary>
        public void dgvSite_CellValueNeeded(MultiTaskForm form, DataGridViewCellValueEventArgs e)
        {
            List<object> list = new List<object>();
            Hashtable hashtable = new Hashtable();

            // Copies the list and clones the map inside the lock, so update_rows can swap in a new
            // snapshot while this method formats cells.
            lock (form.lock_site_data)
            {
                list.AddRange(form._listSiteSetData);
                hashtable = form._htMapSiteSet.Clone() as Hashtable;
            }

            // An empty snapshot or a row past its end leaves e.Value unset.
            if (list.Count == 0) { return; }
            if (e.RowIndex > list.Count - 1) { return; }

            bool isSite = true;

            // Each row is either a Site or a Set. isSite is false whenever the entry is not a
            // Site.
            Set set = list[e.RowIndex] as Set;
            Site site = list[e.RowIndex] as Site;
            if (site == null) { isSite = false; }


            String value = "";
            switch (e.ColumnIndex)
            {
                case 0:
                    break;

                case 1:

                    if (isSite)
                    {
                        value = string.IsNullOrEmpty(site.Name) ? site.UserArgs : site.Name;
                    }
                    else
                    {
                        // Set names get a leading space so they read as indented under their site;
                        // an empty name falls back to the set URL.
                        value = " " + (string.IsNullOrEmpty(set.Name) ? set.Url : set.Name);
                    }


                    break;
                case 2:

                    if (isSite)
                    {
                        // Site progress depends on the stage. While parsing, the preview count is
                        // shown, or the selected count when no previews exist yet.
                        switch (site.Status)
                        {
                            case SiteStatus.解析中:
                                value = string.Format(MultiLanguage.GetString("tip.format.parsing", "解析中，已发现{0}个"),
                                    site.PreviewSets.Count == 0 ? site.SelectSetCount : site.PreviewSets.Count);
                                break;
                            case SiteStatus.提取中:
                                value = string.Format(MultiLanguage.GetString("tip.format.detaching", "提取中，已选中{0}个"), site.SelectSetCount);
                                break;
                            case SiteStatus.下载中:
                                value = string.Format(MultiLanguage.GetString("tip.format.downloading", "下载中，{0}个"), site.SelectSetCount);
                                break;
                            case SiteStatus.下载完毕:
                                // When the parent's data package has cells, the count of gathered
                                // records is shown. CurrentPosition.y minus one counts records, so
                                // y of 11 shows 10.
                                if (site.Parent.DataPackages.Cells.Count > 0)
                                {
                                    value = string.Format("采集中，已采集{0}条数据", site.Parent.DataPackages.CurrentPosition.y - 1);
                                }
                                else
                                {
                                    value = string.Format(MultiLanguage.GetString("tip.format.result", "成功：{0} 失败：{1} 过滤：{2}"), site.FinishedCount, site.FailedCount, site.FilterCount);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (set.Status)
                        {
                            case SetStatus.就绪:
                            case SetStatus.分配地址:
                            case SetStatus.下载中:
                                // With PlanCount known, it shows finished/planned and a rounded
                                // percent, for example 1 of 3 shows "1/3 - 33%". Otherwise it
                                // shows the gathered-record count from the grandparent's data
                                // package, if any.
                                if (set.PlanCount > 0)
                                {
                                    double percent = Math.Round((100 * ((double)set.FinishedCount / set.PlanCount)), 0);
                                    value = string.Format("{0}/{1} - {2}%", set.FinishedCount, set.PlanCount, percent);
                                }
                                else
                                {
                                    if (set.Parent.Parent.DataPackages.Cells.Count > 0)
                                    {
                                        value = string.Format("采集中，已采集{0}条数据", set.Parent.Parent.DataPackages.CurrentPosition.y - 1);
                                    }
                                }

                                break;
                            case SetStatus.下载完毕:
                                if (set.Parent.Parent.DataPackages.Cells.Count > 0)
                                {
                                    value = string.Format("采集中，已采集{0}条数据", set.Parent.Parent.DataPackages.CurrentPosition.y - 1);
                                }
                                else
                                {
                                    value = string.Format(MultiLanguage.GetString("tip.format.result", "成功：{0} 失败：{1} 过滤：{2}"), set.FinishedCount, set.FailedCount, set.FilterCount);
                                }
                                break;
                            default:
                                break;
                        }

                    }

                    break;
                case 3:
                    if (isSite)
                    {
                        // The finish time shows only for completed entries with a recorded time,
                        // formatted as 24-hour HH:mm:ss.
                        if (site.Status == SiteStatus.下载完毕 && site.FinishedTime != null)
                        {
                            value = site.FinishedTime.Value.ToString("HH:mm:ss");
                        }
                    }
                    else
                    {
                        if (set.Status == SetStatus.下载完毕 && set.FinishedTime != null)
                        {
                            value = set.FinishedTime.Value.ToString("HH:mm:ss");
                        }
                    }
                    break;
                case 4:
                    if (isSite)
                    {
                        value = site.LastMessage;
                    }
                    else
                    {
                        value = set.LastMessage;
                    }

                    break;
                default:
                    break;
            }
            e.Value = value;
        }

        /// <summary>
        /// The handler the designer wires to dgvTask. It passes this form to the public overload.
        /// </summary>
        private void dgvSite_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            dgvSite_CellValueNeeded(this, e);
        }

        /// <summary>
        /// Sets one row per site. The next update_rows pass expands this to include set rows.
        /// </summary>
        private void update_dgv_data()
        {
            List<Site> objects = GatherManager.Instance.GetAllSites();
            dgvTask.RowCount = objects.Count;
            dgvTask.Invalidate(false);
        }







        /// <summary>
        /// Reloads the selected web tab, appending "&amp;r=" and the current ticks so each click
        /// fetches a fresh page. Errors are logged, not shown.
        /// </summary>
        private void tcPanel_Click(object sender, EventArgs e)
        {
            try
            {
                if (tcPanel.SelectedTab.Name == tpTutorial.Name)
                {
                    Browser1.Navigate(_url1 + "&r=" + DateTime.Now.Ticks.ToString());
                }
                if (tcPanel.SelectedTab.Name == tpBuy.Name)
                {
                    Browser2.Navigate(_url2 + "&r=" + DateTime.Now.Ticks.ToString());
                }
                if (tcPanel.SelectedTab.Name == tpMember.Name)
                {
                    Browser3.Navigate(_url3 + "&r=" + DateTime.Now.Ticks.ToString());
                }
            }
            catch (Exception ex)
            {
                Global.logs.AddDebug(ex.Message, true);
            }
        }

        /// <summary>
        /// Captures the on-screen area of the form into a bitmap and passes it to the feedback
        /// dialog. The bitmap is disposed once the dialog closes.
        /// </summary>
        private void btnFeedback_Click(object sender, EventArgs e)
        {

            Rectangle rec = new Rectangle(0, 0, this.Width, this.Height);
            Image image = new Bitmap(rec.Width, rec.Height);
            Graphics g1 = Graphics.FromImage(image);
            g1.CopyFromScreen(this.Left, this.Top, 0, 0, new System.Drawing.Size(this.Width, this.Height));
            g1.Dispose();
            FeedbackForm f = new FeedbackForm();
            f._img = image;
            f.ShowDialog();
            image.Dispose();
        }

        /// <summary>
        /// Opens the online template list in a maximized web window, passing login name, password
        /// and ticks. OK rebuilds the template list.
        /// </summary>
        private void call_add_template()
        {
            WebFormShow f = new WebFormShow(550, 400);
            f.WindowState = FormWindowState.Maximized; f.Text = "添加模板";
            f.CloseButtonText = "选好了";
            f.Url = String.Format("{0}/Winform/rulelist.aspx?u={1}&p={2}&t={3}", Global.OfficalWebsite,
                Global.LoginName, Global.Password, DateTime.Now.Ticks);
            if (f.ShowDialog() == DialogResult.OK)
            {
                update_template_list(false);
            }
        }

        private void llAddTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            call_add_template();
        }

        /// <summary>
        /// Same request as remove_template: the user-favorite removal for the selected template.
        /// </summary>
        private void llRemoveTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            Template t = cbxTemplate.SelectedItem as Template;
            if (t == null) { return; }
            if (t.Id == 0)
            {
                MessageBox.Show("请选择一个模板");
                return;
            }
            String url = String.Format("{0}/WebService/WSCall.ashx?Cmd=UserData&Action=UserFav", Global.OfficalWebsite);
            String data = "BizCode:Rule,LoginName:" + Global.LoginName + ",Data1:" + t.Number + ",Data2:" + t.Name + ",";
            PIWebRequest pr = new PIWebRequest();
            String result = pr.PostData(url, data);
            if (result == "removed")
            {
                update_template_list(false);
                return;
            }
            Global.Tip = result;

        }

        private void llBuyTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void cbxTemplate_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void cbxTemplate_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void cbxTemplate_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Posts the template Number and Name to the UserFav service. "removed" rebuilds the list.
        /// Any other reply goes to Global.Tip, which lblTip shows on the next timer tick. Id 0
        /// counts as no template.
        /// </summary>
        private void remove_template()
        {
            Template t = cbxTemplate.SelectedItem as Template;
            if (t == null) { return; }
            if (t.Id == 0)
            {
                MessageBox.Show("请选择一个模板");
                return;
            }
            String url = String.Format("{0}/WebService/WSCall.ashx?Cmd=UserData&Action=UserFav", Global.OfficalWebsite);
            String data = "BizCode:Rule,LoginName:" + Global.LoginName + ",Data1:" + t.Number + ",Data2:" + t.Name + ",";
            PIWebRequest pr = new PIWebRequest();
            String result = pr.PostData(url, data);
            if (result == "removed")
            {
                update_template_list(false);
                return;
            }
            Global.Tip = result;
        }

        /// <summary>
        /// Opens the buy page for the selected template in a maximized web window. OK rebuilds the
        /// list so new licenses show.
        /// </summary>
        private void buy_template()
        {
            Template t = cbxTemplate.SelectedItem as Template;
            if (t == null) { return; }
            if (t.Id == 0)
            {
                MessageBox.Show("请选择一个模板");
                return;
            }
            String url = String.Format("{0}/Sale/BuyRule.aspx?Master=/Empty.master&IsShowTitle=0&IsShowDate=0&id={1}&email={2}",
                                    Global.OfficalWebsite, t.Id, Global.LoginName);

            WebFormShow form = new WebFormShow(550, 400);
            form.WindowState = FormWindowState.Maximized;
            form.Text = "购买模板";
            form.CloseButtonText = "购买完成";
            form.Url = url;
            if (form.ShowDialog() == DialogResult.OK)
            {
                update_template_list(false);
            }
        }

        /// <summary>
        /// Turns a click on a drawn icon into an action. The mouse position, in combo coordinates,
        /// is tested against each stored rectangle. The first hit decides remove or buy by its key
        /// suffix, in the Hashtable's unspecified order.
        /// </summary>
        private void cbxTemplate_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Point p = cbxTemplate.PointToClient(Control.MousePosition);
            foreach (DictionaryEntry de in htRects)
            {
                Rectangle r = (Rectangle)de.Value;
                this.RectangleToClient(r);
                if (r.Contains(p))
                {
                    String key = de.Key.ToString();
                    if (key.Contains("remove"))
                    {
                        remove_template();
                    }
                    else if (key.Contains("buy"))
                    {
                        buy_template();
                    }
                    break;

                }

            }
        }

        /// <summary>
        /// Same action as choosing the "More" entry: opens the add-template page.
        /// </summary>
        private void btnAddTemplate_Click(object sender, EventArgs e)
        {
            call_add_template();
        }

        #endregion


    }

}
