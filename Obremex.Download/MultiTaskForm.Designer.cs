using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Obremex.ThirdPart.WinForm.Control;

namespace Obremex.Download
{
    partial class MultiTaskForm
    {
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiTaskForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.timerMonitor = new System.Windows.Forms.Timer(this.components);
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.tsmiModifyPassword = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTools = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiWinINETOption = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiProxy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSiteList = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMore = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpenAppFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiWebSite = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCooperation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBuy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipHelp = new System.Windows.Forms.ToolTip(this.components);
            this.llLogin = new System.Windows.Forms.LinkLabel();
            this.lblUserInfo = new System.Windows.Forms.Label();
            this.llSoftwareUpdate = new System.Windows.Forms.LinkLabel();
            this.timerCheckOther = new System.Windows.Forms.Timer(this.components);
            this.tsmiShow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.menuTask = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopyUrl = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.tSmartProgressBar1 = new Obremex.ThirdPart.WinForm.Control.TSmartProgressBar();
            this.lblTip = new System.Windows.Forms.Label();
            this.tcPanel = new Obremex.Download.LRTabControl();
            this.tpDownload = new System.Windows.Forms.TabPage();
            this.cbxAutoRunDelay = new System.Windows.Forms.ComboBox();
            this.dgvTask = new Obremex.ThirdPart.WinForm.Control.DataGridViewEx();
            this.Index = new Obremex.ThirdPart.WinForm.Control.DataGridViewGroupColumn();
            this.Url = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Process = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishedTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cbxUrl = new System.Windows.Forms.ComboBox();
            this.cbxTemplate = new System.Windows.Forms.ComboBox();
            this.cbxSaveFolder = new System.Windows.Forms.ComboBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblSaveTo = new System.Windows.Forms.Label();
            this.cbxFinishAutoShutDown = new System.Windows.Forms.CheckBox();
            this.lblInput = new System.Windows.Forms.Label();
            this.lblWebsite = new System.Windows.Forms.Label();
            this.btnPause = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblFreeDiskSpace = new System.Windows.Forms.Label();
            this.btnAddTemplate = new System.Windows.Forms.Button();
            this.btnBegin = new System.Windows.Forms.Button();
            this.llPrivateSetting = new System.Windows.Forms.LinkLabel();
            this.btnBatchAdd = new System.Windows.Forms.Button();
            this.btnSelectSaveFolder = new System.Windows.Forms.Button();
            this.btnFeedback = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblProgress = new System.Windows.Forms.Label();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.tpTutorial = new System.Windows.Forms.TabPage();
            this.tpBuy = new System.Windows.Forms.TabPage();
            this.tpMember = new System.Windows.Forms.TabPage();
            this.tpLogs = new System.Windows.Forms.TabPage();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.tbxLogs = new System.Windows.Forms.TextBox();
            this.lblAddTemplate = new System.Windows.Forms.Label();
            this.msMain.SuspendLayout();
            this.menuNotify.SuspendLayout();
            this.menuTask.SuspendLayout();
            this.tcPanel.SuspendLayout();
            this.tpDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTask)).BeginInit();
            this.tpLogs.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerMonitor
            // 
            this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
            // 
            // msMain
            // 
            this.msMain.BackColor = System.Drawing.SystemColors.Control;
            this.msMain.Dock = System.Windows.Forms.DockStyle.None;
            this.msMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiModifyPassword,
            this.tsmiTools,
            this.tsmiLanguage,
            this.tsmiMore,
            this.tsmiBuy});
            this.msMain.Location = new System.Drawing.Point(0, 4);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(285, 25);
            this.msMain.TabIndex = 32;
            this.msMain.Text = "menuStrip1";
            // 
            // tsmiModifyPassword
            // 
            this.tsmiModifyPassword.Name = "tsmiModifyPassword";
            this.tsmiModifyPassword.Size = new System.Drawing.Size(68, 21);
            this.tsmiModifyPassword.Text = "修改密码";
            this.tsmiModifyPassword.Click += new System.EventHandler(this.tsmiModifyPassword_Click);
            // 
            // tsmiTools
            // 
            this.tsmiTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSetting,
            this.tsmiWinINETOption,
            this.tsmiProxy,
            this.tsmiSiteList});
            this.tsmiTools.Name = "tsmiTools";
            this.tsmiTools.Size = new System.Drawing.Size(44, 21);
            this.tsmiTools.Text = "选项";
            // 
            // tsmiSetting
            // 
            this.tsmiSetting.Name = "tsmiSetting";
            this.tsmiSetting.Size = new System.Drawing.Size(148, 22);
            this.tsmiSetting.Text = "系统选项";
            this.tsmiSetting.Click += new System.EventHandler(this.tsmiSetting_Click);
            // 
            // tsmiWinINETOption
            // 
            this.tsmiWinINETOption.Name = "tsmiWinINETOption";
            this.tsmiWinINETOption.Size = new System.Drawing.Size(148, 22);
            this.tsmiWinINETOption.Text = "Internet选项";
            this.tsmiWinINETOption.Click += new System.EventHandler(this.tsmiInternet_Click);
            // 
            // tsmiProxy
            // 
            this.tsmiProxy.Name = "tsmiProxy";
            this.tsmiProxy.Size = new System.Drawing.Size(148, 22);
            this.tsmiProxy.Text = "设置代理";
            this.tsmiProxy.Click += new System.EventHandler(this.tsmiProxy_Click);
            // 
            // tsmiSiteList
            // 
            this.tsmiSiteList.Name = "tsmiSiteList";
            this.tsmiSiteList.Size = new System.Drawing.Size(148, 22);
            this.tsmiSiteList.Text = "网站列表管理";
            this.tsmiSiteList.Click += new System.EventHandler(this.tsmiSiteList_Click);
            // 
            // tsmiLanguage
            // 
            this.tsmiLanguage.Name = "tsmiLanguage";
            this.tsmiLanguage.Size = new System.Drawing.Size(77, 21);
            this.tsmiLanguage.Text = "&Language";
            this.tsmiLanguage.DropDownOpening += new System.EventHandler(this.tsmiLanguage_DropDownOpening);
            this.tsmiLanguage.DropDownOpened += new System.EventHandler(this.tsmiLanguage_DropDownOpened);
            this.tsmiLanguage.Click += new System.EventHandler(this.tsmiLanguage_Click);
            // 
            // tsmiMore
            // 
            this.tsmiMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenAppFolder,
            this.tsmiWebSite,
            this.tsmiCooperation});
            this.tsmiMore.Name = "tsmiMore";
            this.tsmiMore.Size = new System.Drawing.Size(44, 21);
            this.tsmiMore.Text = "更多";
            // 
            // tsmiOpenAppFolder
            // 
            this.tsmiOpenAppFolder.Name = "tsmiOpenAppFolder";
            this.tsmiOpenAppFolder.Size = new System.Drawing.Size(148, 22);
            this.tsmiOpenAppFolder.Text = "打开程序目录";
            this.tsmiOpenAppFolder.Click += new System.EventHandler(this.tsmiOpenAppFolder_Click);
            // 
            // tsmiWebSite
            // 
            this.tsmiWebSite.Name = "tsmiWebSite";
            this.tsmiWebSite.Size = new System.Drawing.Size(148, 22);
            this.tsmiWebSite.Text = "软件官网";
            this.tsmiWebSite.Click += new System.EventHandler(this.tsmiWebSite_Click);
            // 
            // tsmiCooperation
            // 
            this.tsmiCooperation.Name = "tsmiCooperation";
            this.tsmiCooperation.Size = new System.Drawing.Size(148, 22);
            this.tsmiCooperation.Text = "商务合作";
            this.tsmiCooperation.Click += new System.EventHandler(this.tsmiCooperation_Click);
            // 
            // tsmiBuy
            // 
            this.tsmiBuy.ForeColor = System.Drawing.Color.Firebrick;
            this.tsmiBuy.Name = "tsmiBuy";
            this.tsmiBuy.Size = new System.Drawing.Size(44, 21);
            this.tsmiBuy.Text = "购买";
            this.tsmiBuy.Click += new System.EventHandler(this.tsmiBuy_Click);
            // 
            // toolTipHelp
            // 
            this.toolTipHelp.AutomaticDelay = 9999999;
            this.toolTipHelp.AutoPopDelay = 9999999;
            this.toolTipHelp.InitialDelay = 500;
            this.toolTipHelp.ReshowDelay = 100;
            this.toolTipHelp.ShowAlways = true;
            // 
            // llLogin
            // 
            this.llLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llLogin.ForeColor = System.Drawing.SystemColors.GrayText;
            this.llLogin.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llLogin.LinkColor = System.Drawing.Color.FromArgb(0, 117, 232);
            this.llLogin.Location = new System.Drawing.Point(854, 10);
            this.llLogin.Name = "llLogin";
            this.llLogin.Size = new System.Drawing.Size(62, 19);
            this.llLogin.TabIndex = 34;
            this.llLogin.TabStop = true;
            this.llLogin.Text = "登录";
            this.llLogin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.llLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llLogin_LinkClicked);
            // 
            // lblUserInfo
            // 
            this.lblUserInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUserInfo.ForeColor = System.Drawing.Color.FromArgb(98, 98, 98);
            this.lblUserInfo.Location = new System.Drawing.Point(548, 9);
            this.lblUserInfo.Name = "lblUserInfo";
            this.lblUserInfo.Size = new System.Drawing.Size(300, 20);
            this.lblUserInfo.TabIndex = 9;
            this.lblUserInfo.Text = " ";
            this.lblUserInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // llSoftwareUpdate
            // 
            this.llSoftwareUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llSoftwareUpdate.AutoSize = true;
            this.llSoftwareUpdate.ForeColor = System.Drawing.SystemColors.GrayText;
            this.llSoftwareUpdate.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llSoftwareUpdate.LinkColor = System.Drawing.Color.FromArgb(98, 98, 98);
            this.llSoftwareUpdate.Location = new System.Drawing.Point(12, 415);
            this.llSoftwareUpdate.Name = "llSoftwareUpdate";
            this.llSoftwareUpdate.Size = new System.Drawing.Size(53, 12);
            this.llSoftwareUpdate.TabIndex = 35;
            this.llSoftwareUpdate.TabStop = true;
            this.llSoftwareUpdate.Text = "检测更新";
            this.llSoftwareUpdate.Visible = false;
            this.llSoftwareUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSoftwareUpdate_LinkClicked);
            // 
            // timerCheckOther
            // 
            this.timerCheckOther.Interval = 60000;
            this.timerCheckOther.Tick += new System.EventHandler(this.timerCheckOther_Tick);
            // 
            // tsmiShow
            // 
            this.tsmiShow.AutoSize = false;
            this.tsmiShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsmiShow.Name = "tsmiShow";
            this.tsmiShow.Size = new System.Drawing.Size(127, 22);
            this.tsmiShow.Text = "显示";
            this.tsmiShow.Click += new System.EventHandler(this.tsmiShowOrHide_Click);
            // 
            // menuNotify
            // 
            this.menuNotify.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShow,
            this.tsmiExit});
            this.menuNotify.Name = "menuAdd";
            this.menuNotify.ShowImageMargin = false;
            this.menuNotify.ShowItemToolTips = false;
            this.menuNotify.Size = new System.Drawing.Size(76, 48);
            this.menuNotify.Text = "添加";
            // 
            // tsmiExit
            // 
            this.tsmiExit.Name = "tsmiExit";
            this.tsmiExit.Size = new System.Drawing.Size(75, 22);
            this.tsmiExit.Text = "退出";
            this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.menuNotify;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "啄木鸟下载器";
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // menuTask
            // 
            this.menuTask.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuTask.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCopyUrl,
            this.tsmiReDownload});
            this.menuTask.Name = "menuTask";
            this.menuTask.Size = new System.Drawing.Size(125, 48);
            // 
            // tsmiCopyUrl
            // 
            this.tsmiCopyUrl.Name = "tsmiCopyUrl";
            this.tsmiCopyUrl.Size = new System.Drawing.Size(124, 22);
            this.tsmiCopyUrl.Text = "复制地址";
            this.tsmiCopyUrl.Click += new System.EventHandler(this.tsmiCopyUrl_Click);
            // 
            // tsmiReDownload
            // 
            this.tsmiReDownload.Name = "tsmiReDownload";
            this.tsmiReDownload.Size = new System.Drawing.Size(124, 22);
            this.tsmiReDownload.Text = "重新下载";
            this.tsmiReDownload.Visible = false;
            this.tsmiReDownload.Click += new System.EventHandler(this.tsmiReDownload_Click);
            // 
            // tSmartProgressBar1
            // 
            this.tSmartProgressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tSmartProgressBar1.BackColor = System.Drawing.SystemColors.Control;
            this.tSmartProgressBar1.Location = new System.Drawing.Point(750, 109);
            this.tSmartProgressBar1.Name = "tSmartProgressBar1";
            this.tSmartProgressBar1.ProgressBarBoderStyle = Obremex.ThirdPart.WinForm.Control.TProgressBarBorderStyle.Sgement;
            this.tSmartProgressBar1.ProgressBarFillColor = System.Drawing.Color.LightSkyBlue;
            this.tSmartProgressBar1.ProgressBarPercent = false;
            this.tSmartProgressBar1.Size = new System.Drawing.Size(163, 8);
            this.tSmartProgressBar1.TabIndex = 30;
            // 
            // lblTip
            // 
            this.lblTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblTip.Font = new System.Drawing.Font("宋体", 9F);
            this.lblTip.ForeColor = System.Drawing.Color.Gray;
            this.lblTip.Location = new System.Drawing.Point(275, 414);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(645, 18);
            this.lblTip.TabIndex = 9;
            this.lblTip.Text = " ";
            this.lblTip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tcPanel
            // 
            this.tcPanel.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tcPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcPanel.Controls.Add(this.tpDownload);
            this.tcPanel.Controls.Add(this.tpTutorial);
            this.tcPanel.Controls.Add(this.tpBuy);
            this.tcPanel.Controls.Add(this.tpMember);
            this.tcPanel.Controls.Add(this.tpLogs);
            this.tcPanel.Location = new System.Drawing.Point(0, 29);
            this.tcPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tcPanel.Multiline = true;
            this.tcPanel.Name = "tcPanel";
            this.tcPanel.Padding = new System.Drawing.Point(0, 0);
            this.tcPanel.SelectedIndex = 0;
            this.tcPanel.Size = new System.Drawing.Size(927, 374);
            this.tcPanel.TabIndex = 45;
            this.tcPanel.TabStop = false;
            this.tcPanel.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tcPanel_DrawItem);
            this.tcPanel.SelectedIndexChanged += new System.EventHandler(this.tcPanel_SelectedIndexChanged);
            this.tcPanel.Selected += new System.Windows.Forms.TabControlEventHandler(this.tcPanel_Selected);
            this.tcPanel.Click += new System.EventHandler(this.tcPanel_Click);
            // 
            // tpDownload
            // 
            this.tpDownload.Controls.Add(this.cbxAutoRunDelay);
            this.tpDownload.Controls.Add(this.dgvTask);
            this.tpDownload.Controls.Add(this.cbxUrl);
            this.tpDownload.Controls.Add(this.cbxTemplate);
            this.tpDownload.Controls.Add(this.cbxSaveFolder);
            this.tpDownload.Controls.Add(this.btnClear);
            this.tpDownload.Controls.Add(this.lblSaveTo);
            this.tpDownload.Controls.Add(this.cbxFinishAutoShutDown);
            this.tpDownload.Controls.Add(this.lblInput);
            this.tpDownload.Controls.Add(this.lblAddTemplate);
            this.tpDownload.Controls.Add(this.lblWebsite);
            this.tpDownload.Controls.Add(this.btnPause);
            this.tpDownload.Controls.Add(this.label2);
            this.tpDownload.Controls.Add(this.label1);
            this.tpDownload.Controls.Add(this.lblFreeDiskSpace);
            this.tpDownload.Controls.Add(this.btnAddTemplate);
            this.tpDownload.Controls.Add(this.btnBegin);
            this.tpDownload.Controls.Add(this.llPrivateSetting);
            this.tpDownload.Controls.Add(this.btnBatchAdd);
            this.tpDownload.Controls.Add(this.btnSelectSaveFolder);
            this.tpDownload.Controls.Add(this.btnFeedback);
            this.tpDownload.Controls.Add(this.btnExport);
            this.tpDownload.Controls.Add(this.lblProgress);
            this.tpDownload.Controls.Add(this.btnOpenFolder);
            this.tpDownload.Location = new System.Drawing.Point(26, 4);
            this.tpDownload.Margin = new System.Windows.Forms.Padding(0);
            this.tpDownload.Name = "tpDownload";
            this.tpDownload.Size = new System.Drawing.Size(897, 366);
            this.tpDownload.TabIndex = 0;
            this.tpDownload.Text = "采集";
            // 
            // cbxAutoRunDelay
            // 
            this.cbxAutoRunDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAutoRunDelay.FormattingEnabled = true;
            this.cbxAutoRunDelay.Location = new System.Drawing.Point(727, 14);
            this.cbxAutoRunDelay.Name = "cbxAutoRunDelay";
            this.cbxAutoRunDelay.Size = new System.Drawing.Size(63, 20);
            this.cbxAutoRunDelay.TabIndex = 49;
            this.cbxAutoRunDelay.Visible = false;
            this.cbxAutoRunDelay.TextChanged += new System.EventHandler(this.cbxAutoRunDelay_TextChanged);
            // 
            // dgvTask
            // 
            this.dgvTask.AccessibleName = "";
            this.dgvTask.AllowUserToAddRows = false;
            this.dgvTask.AllowUserToDeleteRows = false;
            this.dgvTask.AllowUserToResizeRows = false;
            this.dgvTask.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTask.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvTask.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvTask.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTask.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvTask.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTask.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index,
            this.Url,
            this.Process,
            this.FinishedTime,
            this.Description});
            this.dgvTask.ContextMenuStrip = this.menuTask;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvTask.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvTask.Location = new System.Drawing.Point(12, 187);
            this.dgvTask.Name = "dgvTask";
            this.dgvTask.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTask.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvTask.RowHeadersVisible = false;
            this.dgvTask.RowTemplate.Height = 23;
            this.dgvTask.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTask.Size = new System.Drawing.Size(875, 149);
            this.dgvTask.TabIndex = 48;
            this.dgvTask.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvSite_CellValueNeeded);
            // 
            // Index
            // 
            this.Index.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Index.FillWeight = 54F;
            this.Index.HeaderText = "序号";
            this.Index.Name = "Index";
            this.Index.ReadOnly = true;
            this.Index.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Index.Width = 80;
            // 
            // Url
            // 
            this.Url.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Url.FillWeight = 200F;
            this.Url.HeaderText = "网址";
            this.Url.Name = "Url";
            this.Url.ReadOnly = true;
            this.Url.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Process
            // 
            this.Process.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Process.FillWeight = 150F;
            this.Process.HeaderText = "进度";
            this.Process.Name = "Process";
            this.Process.ReadOnly = true;
            this.Process.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FinishedTime
            // 
            this.FinishedTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.FinishedTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.FinishedTime.FillWeight = 60F;
            this.FinishedTime.HeaderText = "完成时间";
            this.FinishedTime.Name = "FinishedTime";
            this.FinishedTime.ReadOnly = true;
            this.FinishedTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Description
            // 
            this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Description.HeaderText = "详情";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cbxUrl
            // 
            this.cbxUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxUrl.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxUrl.DropDownHeight = 280;
            this.cbxUrl.FormattingEnabled = true;
            this.cbxUrl.IntegralHeight = false;
            this.cbxUrl.Location = new System.Drawing.Point(88, 73);
            this.cbxUrl.Name = "cbxUrl";
            this.cbxUrl.Size = new System.Drawing.Size(519, 22);
            this.cbxUrl.TabIndex = 42;
            this.cbxUrl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxUrl_DrawItem);
            this.cbxUrl.DropDown += new System.EventHandler(this.cbxUrl_DropDown);
            this.cbxUrl.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cbxUrl_MeasureItem);
            this.cbxUrl.MouseEnter += new System.EventHandler(this.cbxUrl_MouseEnter);
            // 
            // cbxTemplate
            // 
            this.cbxTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxTemplate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxTemplate.DropDownHeight = 280;
            this.cbxTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTemplate.FormattingEnabled = true;
            this.cbxTemplate.IntegralHeight = false;
            this.cbxTemplate.Location = new System.Drawing.Point(88, 43);
            this.cbxTemplate.Name = "cbxTemplate";
            this.cbxTemplate.Size = new System.Drawing.Size(519, 22);
            this.cbxTemplate.TabIndex = 7;
            this.cbxTemplate.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxTemplate_DrawItem);
            this.cbxTemplate.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cbxTemplate_MeasureItem);
            this.cbxTemplate.SelectionChangeCommitted += new System.EventHandler(this.cbxTemplate_SelectionChangeCommitted);
            this.cbxTemplate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cbxTemplate_MouseClick);
            this.cbxTemplate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cbxTemplate_MouseDown);
            this.cbxTemplate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cbxTemplate_MouseMove);
            // 
            // cbxSaveFolder
            // 
            this.cbxSaveFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxSaveFolder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxSaveFolder.DropDownHeight = 280;
            this.cbxSaveFolder.FormattingEnabled = true;
            this.cbxSaveFolder.IntegralHeight = false;
            this.cbxSaveFolder.Location = new System.Drawing.Point(88, 104);
            this.cbxSaveFolder.Name = "cbxSaveFolder";
            this.cbxSaveFolder.Size = new System.Drawing.Size(448, 22);
            this.cbxSaveFolder.TabIndex = 43;
            this.cbxSaveFolder.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxSaveFolder_DrawItem);
            this.cbxSaveFolder.DropDown += new System.EventHandler(this.cbxSaveFolder_DropDown);
            this.cbxSaveFolder.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cbxSaveFolder_MeasureItem);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(164, 153);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 30);
            this.btnClear.TabIndex = 0;
            this.btnClear.Text = "清除缓存";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            this.btnClear.MouseEnter += new System.EventHandler(this.btnClear_MouseEnter);
            this.btnClear.MouseLeave += new System.EventHandler(this.btnClear_MouseLeave);
            // 
            // lblSaveTo
            // 
            this.lblSaveTo.Location = new System.Drawing.Point(14, 106);
            this.lblSaveTo.Name = "lblSaveTo";
            this.lblSaveTo.Size = new System.Drawing.Size(69, 19);
            this.lblSaveTo.TabIndex = 9;
            this.lblSaveTo.Text = "保存目录";
            this.lblSaveTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxFinishAutoShutDown
            // 
            this.cbxFinishAutoShutDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFinishAutoShutDown.AutoSize = true;
            this.cbxFinishAutoShutDown.Location = new System.Drawing.Point(529, 133);
            this.cbxFinishAutoShutDown.Name = "cbxFinishAutoShutDown";
            this.cbxFinishAutoShutDown.Size = new System.Drawing.Size(108, 16);
            this.cbxFinishAutoShutDown.TabIndex = 44;
            this.cbxFinishAutoShutDown.Text = "采集完自动关机";
            this.cbxFinishAutoShutDown.UseVisualStyleBackColor = true;
            this.cbxFinishAutoShutDown.CheckedChanged += new System.EventHandler(this.cbxFinishAutoShutDown_CheckedChanged);
            // 
            // lblInput
            // 
            this.lblInput.Location = new System.Drawing.Point(14, 76);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(70, 19);
            this.lblInput.TabIndex = 9;
            this.lblInput.Text = "输入网址";
            this.lblInput.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWebsite
            // 
            this.lblWebsite.Location = new System.Drawing.Point(14, 45);
            this.lblWebsite.Name = "lblWebsite";
            this.lblWebsite.Size = new System.Drawing.Size(69, 19);
            this.lblWebsite.TabIndex = 9;
            this.lblWebsite.Text = "模板列表";
            this.lblWebsite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnPause
            // 
            this.btnPause.Enabled = false;
            this.btnPause.Location = new System.Drawing.Point(88, 153);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(75, 30);
            this.btnPause.TabIndex = 0;
            this.btnPause.Text = "暂停";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F);
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(796, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 38;
            this.label2.Text = "秒重复执行";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(692, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 38;
            this.label1.Text = "每隔";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Visible = false;
            // 
            // lblFreeDiskSpace
            // 
            this.lblFreeDiskSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFreeDiskSpace.Font = new System.Drawing.Font("宋体", 9F);
            this.lblFreeDiskSpace.ForeColor = System.Drawing.Color.Gray;
            this.lblFreeDiskSpace.Location = new System.Drawing.Point(87, 129);
            this.lblFreeDiskSpace.Name = "lblFreeDiskSpace";
            this.lblFreeDiskSpace.Size = new System.Drawing.Size(313, 21);
            this.lblFreeDiskSpace.TabIndex = 38;
            this.lblFreeDiskSpace.Text = "剩余空间：";
            this.lblFreeDiskSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAddTemplate
            // 
            this.btnAddTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddTemplate.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnAddTemplate.Location = new System.Drawing.Point(88, 7);
            this.btnAddTemplate.Name = "btnAddTemplate";
            this.btnAddTemplate.Size = new System.Drawing.Size(519, 30);
            this.btnAddTemplate.TabIndex = 0;
            this.btnAddTemplate.Text = "↓↓↓点此添加模板到模板列表↓↓↓";
            this.btnAddTemplate.UseVisualStyleBackColor = true;
            this.btnAddTemplate.Click += new System.EventHandler(this.btnAddTemplate_Click);
            // 
            // btnBegin
            // 
            this.btnBegin.Location = new System.Drawing.Point(12, 153);
            this.btnBegin.Name = "btnBegin";
            this.btnBegin.Size = new System.Drawing.Size(75, 30);
            this.btnBegin.TabIndex = 0;
            this.btnBegin.Text = "开始";
            this.btnBegin.UseVisualStyleBackColor = true;
            this.btnBegin.Click += new System.EventHandler(this.btnBegin_Click);
            // 
            // llPrivateSetting
            // 
            this.llPrivateSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.llPrivateSetting.AutoSize = true;
            this.llPrivateSetting.ForeColor = System.Drawing.SystemColors.GrayText;
            this.llPrivateSetting.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llPrivateSetting.LinkColor = System.Drawing.Color.FromArgb(0, 117, 232);
            this.llPrivateSetting.Location = new System.Drawing.Point(608, 50);
            this.llPrivateSetting.Name = "llPrivateSetting";
            this.llPrivateSetting.Size = new System.Drawing.Size(29, 12);
            this.llPrivateSetting.TabIndex = 40;
            this.llPrivateSetting.TabStop = true;
            this.llPrivateSetting.Text = "设置";
            this.llPrivateSetting.Visible = false;
            this.llPrivateSetting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llPrivateSetting_LinkClicked);
            // 
            // btnBatchAdd
            // 
            this.btnBatchAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBatchAdd.Location = new System.Drawing.Point(609, 73);
            this.btnBatchAdd.Name = "btnBatchAdd";
            this.btnBatchAdd.Size = new System.Drawing.Size(23, 23);
            this.btnBatchAdd.TabIndex = 0;
            this.btnBatchAdd.Text = "＋";
            this.btnBatchAdd.UseVisualStyleBackColor = true;
            this.btnBatchAdd.Click += new System.EventHandler(this.btnBatchAdd_Click);
            // 
            // btnSelectSaveFolder
            // 
            this.btnSelectSaveFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectSaveFolder.Location = new System.Drawing.Point(538, 104);
            this.btnSelectSaveFolder.Name = "btnSelectSaveFolder";
            this.btnSelectSaveFolder.Size = new System.Drawing.Size(51, 23);
            this.btnSelectSaveFolder.TabIndex = 37;
            this.btnSelectSaveFolder.Text = "浏览";
            this.btnSelectSaveFolder.UseVisualStyleBackColor = true;
            this.btnSelectSaveFolder.Click += new System.EventHandler(this.btnSelectSaveFolder_Click);
            // 
            // btnFeedback
            // 
            this.btnFeedback.Image = ((System.Drawing.Image)(resources.GetObject("btnFeedback.Image")));
            this.btnFeedback.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFeedback.Location = new System.Drawing.Point(245, 153);
            this.btnFeedback.Name = "btnFeedback";
            this.btnFeedback.Size = new System.Drawing.Size(92, 30);
            this.btnFeedback.TabIndex = 0;
            this.btnFeedback.Text = "  问题反馈";
            this.btnFeedback.UseVisualStyleBackColor = true;
            this.btnFeedback.Click += new System.EventHandler(this.btnFeedback_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(836, 340);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(51, 23);
            this.btnExport.TabIndex = 0;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProgress.Font = new System.Drawing.Font("宋体", 9F);
            this.lblProgress.ForeColor = System.Drawing.Color.Gray;
            this.lblProgress.Location = new System.Drawing.Point(478, 163);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(409, 18);
            this.lblProgress.TabIndex = 9;
            this.lblProgress.Text = " ";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenFolder.Location = new System.Drawing.Point(590, 104);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(43, 23);
            this.btnOpenFolder.TabIndex = 0;
            this.btnOpenFolder.Text = "打开";
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
            // 
            // tpTutorial
            // 
            this.tpTutorial.Location = new System.Drawing.Point(26, 4);
            this.tpTutorial.Margin = new System.Windows.Forms.Padding(0);
            this.tpTutorial.Name = "tpTutorial";
            this.tpTutorial.Size = new System.Drawing.Size(897, 366);
            this.tpTutorial.TabIndex = 4;
            this.tpTutorial.Text = "教程";
            this.tpTutorial.UseVisualStyleBackColor = true;
            // 
            // tpBuy
            // 
            this.tpBuy.Location = new System.Drawing.Point(26, 4);
            this.tpBuy.Name = "tpBuy";
            this.tpBuy.Padding = new System.Windows.Forms.Padding(3);
            this.tpBuy.Size = new System.Drawing.Size(897, 366);
            this.tpBuy.TabIndex = 7;
            this.tpBuy.Text = "购买";
            this.tpBuy.UseVisualStyleBackColor = true;
            // 
            // tpMember
            // 
            this.tpMember.Location = new System.Drawing.Point(26, 4);
            this.tpMember.Name = "tpMember";
            this.tpMember.Padding = new System.Windows.Forms.Padding(3);
            this.tpMember.Size = new System.Drawing.Size(897, 366);
            this.tpMember.TabIndex = 5;
            this.tpMember.Text = "会员";
            this.tpMember.UseVisualStyleBackColor = true;
            // 
            // tpLogs
            // 
            this.tpLogs.Controls.Add(this.btnTest);
            this.tpLogs.Controls.Add(this.btnClearLog);
            this.tpLogs.Controls.Add(this.tbxLogs);
            this.tpLogs.Location = new System.Drawing.Point(26, 4);
            this.tpLogs.Name = "tpLogs";
            this.tpLogs.Padding = new System.Windows.Forms.Padding(3);
            this.tpLogs.Size = new System.Drawing.Size(897, 366);
            this.tpLogs.TabIndex = 2;
            this.tpLogs.Text = "运行日志";
            this.tpLogs.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTest.Location = new System.Drawing.Point(82, 337);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(71, 23);
            this.btnTest.TabIndex = 1;
            this.btnTest.Text = "测试";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearLog.Location = new System.Drawing.Point(5, 337);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(71, 23);
            this.btnClearLog.TabIndex = 1;
            this.btnClearLog.Text = "清空";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // tbxLogs
            // 
            this.tbxLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxLogs.Location = new System.Drawing.Point(6, 6);
            this.tbxLogs.Multiline = true;
            this.tbxLogs.Name = "tbxLogs";
            this.tbxLogs.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxLogs.Size = new System.Drawing.Size(886, 325);
            this.tbxLogs.TabIndex = 0;
            // 
            // lblAddTemplate
            // 
            this.lblAddTemplate.Location = new System.Drawing.Point(15, 14);
            this.lblAddTemplate.Name = "lblAddTemplate";
            this.lblAddTemplate.Size = new System.Drawing.Size(69, 19);
            this.lblAddTemplate.TabIndex = 9;
            this.lblAddTemplate.Text = "添加模板";
            this.lblAddTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MultiTaskForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(930, 441);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.llSoftwareUpdate);
            this.Controls.Add(this.tcPanel);
            this.Controls.Add(this.msMain);
            this.Controls.Add(this.llLogin);
            this.Controls.Add(this.tSmartProgressBar1);
            this.Controls.Add(this.lblUserInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MultiTaskForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "微蓝采集器";
            this.MinimumSizeChanged += new System.EventHandler(this.MultiTaskForm_MinimumSizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MultiTaskForm_FormClosed);
            this.Load += new System.EventHandler(this.MultiTaskForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MultiTaskForm_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MultiTaskForm_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MultiTaskForm_KeyPress);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MultiTaskForm_MouseDoubleClick);
            this.Resize += new System.EventHandler(this.MultiTaskForm_Resize);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.menuNotify.ResumeLayout(false);
            this.menuTask.ResumeLayout(false);
            this.tcPanel.ResumeLayout(false);
            this.tpDownload.ResumeLayout(false);
            this.tpDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTask)).EndInit();
            this.tpLogs.ResumeLayout(false);
            this.tpLogs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
