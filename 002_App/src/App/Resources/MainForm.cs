/*
 * Builds the main window: menus and a toolbar, a files tab with the local and remote lists side by
 * side, a transfer tab with the transfer list, session log tabs docked at the bottom through
 * SplitPanel, and a status bar. A single SyncSession is created in InitializeComponent and handed
 * to every part in the constructor. SessionChanged drives ApplySession, which fills both lists
 * from the current site, and TransferFinished can show a closing message. Two Load handlers pair
 * the lists and restore the saved window layout once the controls exist.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using App.Binding;
using App.ContextMenus;
using App.Encoding;
using App.Entries;
using App.Listing2;
using App.Remote;
using App.Session;
using LayoutPanels;
using Progress;
using Sessions2;
using TreeNodes;

namespace App.Resources {

	/// <summary>
	/// メインウィンドウです。
	/// </summary>
	public partial class MainForm : Form {
		private MenuStrip mainMenu;
		private TabControl viewTabs;
		private TabPage filesPage;
		private Splitter splitter;
		private TabPage sessionsPage;
		private Panel leftPanel;
		private Panel rightPanel;
		private PathItem pathItem;
		private TitleItem titleItem;
		private LocalFileListView progressListView;
		private DirectoryListView directoryListView;
		private RemoteFileListView remoteListView;
		private SessionTabControl sessionTabs;
		private TransferStatusBar statusBar;
		private FileMenu fileMenu;
		private ActionMenuItem actionMenu;
		private SettingsMenu settingsMenu;
		private HelpMenu helpMenu;
		private ToolStrip toolStrip;
		private SplitPanel splitPanel;
		private RemoteMenu remoteMenu;
		private RemoteItemMenu remoteItemMenu;
		private TransferMenu transferMenu;
		private Label busyLabel;
		private IContainer components;
		private ControlWatcher controlWatcher;
		/// <summary>
		/// The one session shared by the status bar, the session tabs, the menus, the transfer list
		/// and both drop helpers.
		/// </summary>
		private SyncSession syncSession;
		private DropController dropController;
		private DropHandler dropHandler;
		private ToolStripMenuItem viewMenu;
		private ToolStripMenuItem showSessionsItem;
		private ToolStripMenuItem applySessionItem;
		private ToolStripMenuItem transferItem;
		private ToolStripMenuItem clearItem;
		private ToolStripMenuItem refreshRemoteItem;
		private ToolStripMenuItem updateViewsItem;

		/// <summary>
		/// InitializeComponent must run first, because it creates syncSession and every control the
		/// wiring below uses.
		/// </summary>
		public MainForm()
		{
			this.InitializeComponent();

			// 全部品で一つのセッションを共有する
			this.statusBar.Session = this.syncSession;
			this.sessionTabs.Session = this.syncSession;
			this.progressListView.Source = this.syncSession.Statistics;
			this.fileMenu.Document = this.syncSession;
			this.remoteMenu.Document = this.syncSession;
			this.remoteItemMenu.Session = this.syncSession;
			this.actionMenu.Session = this.syncSession;
			this.transferMenu.Session = this.syncSession;
			this.remoteMenu.BindView(this.directoryListView);
			this.remoteItemMenu.BindListView(this.remoteListView);
			// Both drop helpers get the same session and the two lists; only DropController also
			// gets the form.
			this.dropController = new DropController(this.syncSession, this.directoryListView, this.remoteListView, this);
			this.dropHandler = new DropHandler(this.syncSession, this.directoryListView, this.remoteListView);

			// ツールバーはメニューのボタンから作る
			this.toolStrip.Items.AddRange(this.fileMenu.FileButtons);
			this.toolStrip.Items.Add(new ToolStripSeparator());
			this.toolStrip.Items.AddRange(this.remoteMenu.UploadButtons);
			this.toolStrip.Items.AddRange(this.remoteItemMenu.ModeButtons);
			this.toolStrip.Items.Add(new ToolStripSeparator());
			this.toolStrip.Items.AddRange(this.settingsMenu.OptionButtons);
			this.toolStrip.Items.Add(new ToolStripSeparator());
			this.toolStrip.Items.AddRange(this.helpMenu.HelpButtons);

			// The file menu's Closed event ends the whole application through Application.Exit.
			this.fileMenu.Closed += new EventHandler(this.exitItem_Click);
			this.settingsMenu.LogChanged += new EventHandler(this.settingsMenu_LogEnabledChanged);
			// Three settings events share settings_Changed, which rebuilds the list columns.
			this.settingsMenu.SettingsChanged += new EventHandler(this.settings_Changed);
			this.settingsMenu.AttributeViewChanged += new EventHandler(this.settings_Changed);
			this.settingsMenu.AutoChangeViewChanged += new EventHandler(this.settings_Changed);
			// This handler and LogChanged keep the bottom log panel and the menu's LogEnabled flag
			// in step from either side.
			this.splitPanel.SubPanelVisibleChanged += new EventHandler(this.splitPanel_SubPanelVisibleChanged);
			this.syncSession.SessionChanged += new SyncSession.SessionChangedHandler(this.OnSessionChanged);
			this.syncSession.TransferFinished += new SyncSession.SessionDataHandler(this.OnTransferFinished);
			// Load handlers run in the order they are added, so the views are paired before the
			// layout is restored.
			this.Load += new EventHandler(this.LinkViews);
			this.Load += new EventHandler(this.RestoreLayout);
		}

		/// <summary>
		/// ウィンドウの配置を window.ini から戻す（閉じる時に保存される）。部品の配置が決まった後に行う。
		/// </summary>
		private void RestoreLayout(object sender, EventArgs e)
		{
			// Runs at Load so the controls already exist and are placed; the watcher stores under
			// the form's Name, "MainForm".
			this.controlWatcher = new ControlWatcher(App.Config.AppContext.WindowStateStore, this.Name);
			this.controlWatcher.Add(this);
			this.controlWatcher.Add(this.splitter);
			this.controlWatcher.Add(this.splitPanel);
			this.controlWatcher.Add(this.directoryListView);
			this.controlWatcher.Add(this.remoteListView);
			this.controlWatcher.Add(this.progressListView);
			// The menu's log flag is taken from the panel's visibility at this point.
			this.settingsMenu.LogEnabled = this.splitPanel.SubPanelVisible;
		}

		/// <summary>
		/// Creates all controls and the SyncSession, builds the menus, the two tab pages and the
		/// docking layout, then adds the busy label last and brings it to the front so it can cover
		/// the lists while shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.syncSession = new SyncSession();
			this.mainMenu = new MenuStrip();
			this.fileMenu = new FileMenu();
			this.remoteMenu = new RemoteMenu();
			this.remoteItemMenu = new RemoteItemMenu();
			this.actionMenu = new ActionMenuItem();
			this.transferMenu = new TransferMenu();
			this.viewMenu = new ToolStripMenuItem();
			this.showSessionsItem = new ToolStripMenuItem();
			this.applySessionItem = new ToolStripMenuItem();
			this.transferItem = new ToolStripMenuItem();
			this.clearItem = new ToolStripMenuItem();
			this.refreshRemoteItem = new ToolStripMenuItem();
			this.updateViewsItem = new ToolStripMenuItem();
			this.settingsMenu = new SettingsMenu();
			this.helpMenu = new HelpMenu();
			this.toolStrip = new ToolStrip();
			this.splitPanel = new SplitPanel();
			this.viewTabs = new TabControl();
			this.filesPage = new TabPage();
			this.leftPanel = new Panel();
			this.titleItem = new TitleItem();
			this.directoryListView = new DirectoryListView();
			this.splitter = new Splitter();
			this.rightPanel = new Panel();
			this.pathItem = new PathItem();
			this.remoteListView = new RemoteFileListView();
			this.sessionsPage = new TabPage();
			this.progressListView = new LocalFileListView();
			this.sessionTabs = new SessionTabControl();
			this.statusBar = new TransferStatusBar();
			this.busyLabel = new Label();
			this.mainMenu.SuspendLayout();
			this.viewTabs.SuspendLayout();
			this.filesPage.SuspendLayout();
			this.leftPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.sessionsPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new ToolStripItem[] {
				this.fileMenu,
				this.remoteMenu,
				this.remoteItemMenu,
				this.actionMenu,
				this.transferMenu,
				this.viewMenu,
				this.settingsMenu,
				this.helpMenu});
			this.mainMenu.Name = "mainMenu";
			this.fileMenu.Text = "ファイル(&F)";
			this.remoteMenu.Text = "ローカル(&L)";
			this.remoteItemMenu.Text = "リモート(&R)";
			this.actionMenu.Text = "接続(&C)";
			this.transferMenu.Text = "転送(&T)";
			this.settingsMenu.Text = "ツール(&O)";
			this.helpMenu.Text = "ヘルプ(&H)";
			// 
			// viewMenu
			// 
			this.viewMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.showSessionsItem,
				new ToolStripSeparator(),
				this.applySessionItem,
				this.refreshRemoteItem,
				this.updateViewsItem,
				new ToolStripSeparator(),
				this.transferItem,
				this.clearItem});
			this.viewMenu.Text = "表示(&V)";
			this.showSessionsItem.Text = "転送の一覧(&S)";
			this.showSessionsItem.Click += new EventHandler(this.showSessionsItem_Click);
			this.applySessionItem.Text = "接続先を表示(&A)";
			this.applySessionItem.Click += new EventHandler(this.applySessionItem_Click);
			this.refreshRemoteItem.Text = "リモートの一覧を作り直す(&R)";
			this.refreshRemoteItem.Click += new EventHandler(this.refreshRemoteItem_Click);
			this.updateViewsItem.Text = "最新の情報に更新(&U)";
			this.updateViewsItem.ShortcutKeys = Keys.F5;
			this.updateViewsItem.Click += new EventHandler(this.updateViewsItem_Click);
			this.transferItem.Text = "転送を実行(&E)";
			this.transferItem.Click += new EventHandler(this.transferItem_Click);
			this.clearItem.Text = "一覧をクリア(&C)";
			this.clearItem.Click += new EventHandler(this.clearItem_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.Name = "toolStrip";
			// 
			// splitPanel
			// 
			this.splitPanel.Dock = DockStyle.Fill;
			this.splitPanel.Name = "splitPanel";
			this.splitPanel.PanelDock = DockStyle.Bottom;
			this.splitPanel.PanelSize = 160;
			this.splitPanel.FillControl = this.viewTabs;
			this.splitPanel.DockControl = this.sessionTabs;
			// 
			// viewTabs
			// 
			this.viewTabs.Controls.Add(this.filesPage);
			this.viewTabs.Controls.Add(this.sessionsPage);
			this.viewTabs.Name = "viewTabs";
			this.viewTabs.SelectedIndex = 0;
			// 
			// filesPage
			// 
			this.filesPage.Controls.Add(this.rightPanel);
			this.filesPage.Controls.Add(this.splitter);
			this.filesPage.Controls.Add(this.leftPanel);
			this.filesPage.Name = "filesPage";
			this.filesPage.Text = "ファイル";
			this.filesPage.UseVisualStyleBackColor = true;
			// 
			// leftPanel
			// 
			this.leftPanel.Controls.Add(this.directoryListView);
			this.leftPanel.Controls.Add(this.titleItem);
			this.leftPanel.Dock = DockStyle.Left;
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Width = 480;
			// 
			// titleItem
			// 
			this.titleItem.Dock = DockStyle.Top;
			this.titleItem.Height = 22;
			this.titleItem.Name = "titleItem";
			// 
			// directoryListView
			// 
			this.directoryListView.Dock = DockStyle.Fill;
			this.directoryListView.Name = "directoryListView";
			this.directoryListView.SmallImageList = ImageLists.Instance.ForwardStatusIcons;
			// 
			// splitter
			// 
			this.splitter.Dock = DockStyle.Left;
			this.splitter.Name = "splitter";
			this.splitter.Width = 4;
			// 
			// rightPanel
			// 
			this.rightPanel.Controls.Add(this.remoteListView);
			this.rightPanel.Controls.Add(this.pathItem);
			this.rightPanel.Dock = DockStyle.Fill;
			this.rightPanel.Name = "rightPanel";
			// 
			// pathItem
			// 
			this.pathItem.Dock = DockStyle.Top;
			this.pathItem.Height = 22;
			this.pathItem.Name = "pathItem";
			// 
			// remoteListView
			// 
			this.remoteListView.Dock = DockStyle.Fill;
			this.remoteListView.Name = "remoteListView";
			this.remoteListView.SmallImageList = ImageLists.Instance.ForwardStatusIcons;
			// 
			// sessionsPage
			// 
			this.sessionsPage.Controls.Add(this.progressListView);
			this.sessionsPage.Name = "sessionsPage";
			this.sessionsPage.Text = "転送";
			this.sessionsPage.UseVisualStyleBackColor = true;
			// 
			// progressListView
			// 
			this.progressListView.Dock = DockStyle.Fill;
			this.progressListView.Name = "progressListView";
			this.progressListView.StateImageList = ImageLists.Instance.ExecutionIcons;
			new App.Sorting.ColumnSorter(this.progressListView);
			// 
			// sessionTabs
			// 
			this.sessionTabs.ImageList = ImageLists.Instance.ConnectionIcons;
			this.sessionTabs.Name = "sessionTabs";
			// 
			// statusBar
			// 
			this.statusBar.Name = "statusBar";
			// 
			// busyLabel
			// 
			this.busyLabel.AutoSize = true;
			this.busyLabel.BackColor = System.Drawing.SystemColors.Info;
			this.busyLabel.BorderStyle = BorderStyle.FixedSingle;
			this.busyLabel.Name = "busyLabel";
			this.busyLabel.Padding = new Padding(16);
			this.busyLabel.Text = "転送しています...";
			this.busyLabel.Visible = false;
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.splitPanel);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.busyLabel);
			this.busyLabel.BringToFront();
			this.MainMenuStrip = this.mainMenu;
			this.Name = "MainForm";
			this.Text = Application.ProductName;
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.viewTabs.ResumeLayout(false);
			this.filesPage.ResumeLayout(false);
			this.leftPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.sessionsPage.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// 接続先（アカウント）が変わった時に、両方の一覧に表示する。
		/// </summary>
		private void OnSessionChanged(object sender, SyncSession.AccountEventArgs e)
		{
			if (this.InvokeRequired)
			{
				// Uses Invoke rather than BeginInvoke, so the thread that raises SessionChanged
				// waits until both lists show the new site.
				this.Invoke(new SyncSession.SessionChangedHandler(this.OnSessionChanged), new object[] { sender, e });
				return;
			}
			this.ApplySession();
		}

		/// <summary>
		/// 転送が終わった時に、オプションで選ばれていれば終了のメッセージを出す。
		/// </summary>
		private void OnTransferFinished(object sender, SyncSession.FileListEventArgs e)
		{
			if (App.Config.AppContext.Settings.ForwardEndMessage)
			{
				App.Config.MessageDialogs.ShowTransferFinished(this);
			}
		}

		/// <summary>
		/// セッションの接続先のローカルのフォルダとサーバーのフォルダを、それぞれの一覧に表示する。サーバーに
		/// 接続できない時は、サーバーの一覧は空にする。
		/// </summary>
		private void ApplySession()
		{
			FtpSiteSettings site = this.syncSession.Settings;
			this.titleItem.Settings = site;
			this.pathItem.Settings = site;
			// With no site both lists are reset and the files page is not selected.
			if (site == null)
			{
				this.directoryListView.ResetView();
				this.remoteListView.ResetView();
				return;
			}
			// The local list needs only the site; the remote list also needs the session's
			// FtpClient and is reset when there is none.
			this.directoryListView.ShowDirectory(new DirectoryInfo(site.LocalFolderFullPath), site);
			MELVALOR.Net.FtpClient client = this.syncSession.Client;
			if (client != null)
			{
				this.remoteListView.ShowDirectory(new MELVALOR.IO.DirectoryInfo(client, site.RemoteFolder), site);
			}
			else
			{
				this.remoteListView.ResetView();
			}
			this.ShowFilesPage();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Makes the remote list the paired view of the local list, which RefreshAll and
		/// RefreshEntry call after reloading.
		/// </summary>
		private void LinkViews(object sender, EventArgs e)
		{
			this.directoryListView.PairedView = this.remoteListView;
		}

		private void exitItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void showSessionsItem_Click(object sender, EventArgs e)
		{
			// Switches to the transfer tab and disables both file lists.
			this.viewTabs.SelectedTab = this.sessionsPage;
			this.directoryListView.Enabled = false;
			this.remoteListView.Enabled = false;
		}

		private void applySessionItem_Click(object sender, EventArgs e)
		{
			this.ApplySession();
		}

		/// <summary>
		/// The busy label is shown before the blocking Execute call and hidden after it, also when
		/// Execute throws. With no account open there is nothing to transfer.
		/// </summary>
		private void transferItem_Click(object sender, EventArgs e)
		{
			if (this.syncSession.Settings == null)
			{
				return;
			}
			this.ShowBusyLabel();
			try
			{
				this.dropHandler.Execute(true, true);
			}
			finally
			{
				this.HideBusyLabel();
			}
		}

		private void clearItem_Click(object sender, EventArgs e)
		{
			this.directoryListView.ResetView();
			this.remoteListView.ResetView();
			// Empties both file lists and the transfer rows; the session itself is not touched
			// here.
			this.progressListView.ResetItems();
		}

		private void settingsMenu_LogEnabledChanged(object sender, EventArgs e)
		{
			this.splitPanel.SubPanelVisible = this.settingsMenu.LogEnabled;
		}

		private void refreshRemoteItem_Click(object sender, EventArgs e)
		{
			// Only the remote list is rebuilt; the local list is left as it is.
			this.remoteListView.RefreshList();
		}

		private void updateViewsItem_Click(object sender, EventArgs e)
		{
			// F5 updates both lists, local first.
			this.directoryListView.UpdateView();
			this.remoteListView.UpdateView();
		}

		private void settings_Changed(object sender, EventArgs e)
		{
			// The column set is chosen before the lists are rebuilt, because RefreshItems reads
			// VisibleColumns or DetailColumns again.
			SortableColumnHeader.SelectColumnSets(App.Config.AppContext.Settings.ForwardStatusColumn);
			this.directoryListView.RefreshItems();
			this.remoteListView.RefreshItems();
		}

		private void splitPanel_SubPanelVisibleChanged(object sender, EventArgs e)
		{
			this.settingsMenu.LogEnabled = this.splitPanel.SubPanelVisible;
		}

		private void ShowFilesPage()
		{
			this.viewTabs.SelectedTab = this.filesPage;
		}

		private void ShowBusyLabel()
		{
			// Centers the label over the tab area: with viewTabs at Top 60 and Height 600 and a
			// 50-pixel label, Top is 60 + 275 = 335; Left is centered on the form width the same
			// way.
			this.busyLabel.Top = this.viewTabs.Top + (this.viewTabs.Height - this.busyLabel.Height) / 2;
			this.busyLabel.Left = (this.Width - this.busyLabel.Width) / 2;
			this.busyLabel.Visible = true;
			// Refresh paints the label now, since the transfer that follows holds the UI thread
			// and the label would otherwise not be drawn until it ends.
			this.Refresh();
		}

		private void HideBusyLabel()
		{
			this.busyLabel.Visible = false;
		}
	}
}
