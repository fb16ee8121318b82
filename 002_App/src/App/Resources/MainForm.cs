using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Binding;
using App.ContextMenus;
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
		private ActionMenuItem2 actionMenu2;
		private Label busyLabel;
		private IContainer components;
		private ControlWatcher controlWatcher;
		private SyncSession syncSession;
		private DropController dropController;
		private DropHandler dropHandler;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Makes the remote list the parent view of the local list, which RefreshAll and
		/// RefreshEntry call after reloading.
		/// </summary>
		private void LinkViews(object sender, EventArgs e)
		{
			this.directoryListView.ParentView = this.remoteListView;
		}

		private void exitItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// The file lists stay disabled after switching to the sessions page until something
		/// enables them again.
		/// </summary>
		private void showSessionsItem_Click(object sender, EventArgs e)
		{
			this.viewTabs.SelectedTab = this.sessionsPage;
			this.directoryListView.Enabled = false;
			this.remoteListView.Enabled = false;
		}

		private void applySessionItem_Click(object sender, EventArgs e)
		{
			this.ApplySession();
		}

		/// <summary>
		/// The busy label is shown before the blocking Execute call and hidden after it; if Execute
		/// throws, the label stays visible.
		/// </summary>
		private void transferItem_Click(object sender, EventArgs e)
		{
			this.ShowBusyLabel();
			this.dropHandler.Execute(true, true);
			this.HideBusyLabel();
		}

		private void clearItem_Click(object sender, EventArgs e)
		{
			this.directoryListView.ResetView();
			this.remoteListView.ResetView();
			this.progressListView.ResetItems();
		}

		private void settingsMenu_LogEnabledChanged(object sender, EventArgs e)
		{
			this.splitPanel.SubPanelVisible = this.settingsMenu.LogEnabled;
		}

		private void refreshRemoteItem_Click(object sender, EventArgs e)
		{
			this.remoteListView.RefreshList();
		}

		private void updateViewsItem_Click(object sender, EventArgs e)
		{
			this.directoryListView.UpdateView();
			this.remoteListView.UpdateView();
		}

		/// <summary>
		/// Re-selects the column sets from the ForwardStatusColumn setting before rebuilding, so
		/// both lists recreate their columns with the new set.
		/// </summary>
		private void settings_Changed(object sender, EventArgs e)
		{
			SortableColumnHeader.SelectColumnSets(App.Config.AppContext.Sites.ForwardStatusColumn);
			this.directoryListView.RefreshItems();
			this.remoteListView.RefreshItems();
		}

		/// <summary>
		/// This handler and settingsMenu_LogEnabledChanged copy the value in each direction; the
		/// loop stops only if the setters do not raise the event when the value is unchanged.
		/// </summary>
		private void splitPanel_SubPanelVisibleChanged(object sender, EventArgs e)
		{
			this.settingsMenu.LogEnabled = this.splitPanel.SubPanelVisible;
		}

		private void ShowFilesPage()
		{
			this.viewTabs.SelectedTab = this.filesPage;
		}

		/// <summary>
		/// Centers the label vertically over the tab area and horizontally over the form; for
		/// example, tabs at Top 30 with Height 400 and a label of Height 20 give Top = 30 + 190 =
		/// 220.
		/// </summary>
		private void ShowBusyLabel()
		{
			this.busyLabel.Top = this.viewTabs.Top + (this.viewTabs.Height - this.busyLabel.Height) / 2;
			this.busyLabel.Left = (this.Width - this.busyLabel.Width) / 2;
			this.busyLabel.Visible = true;
			// Refresh paints the label right away, because the call that follows blocks the UI
			// thread.
			this.Refresh();
		}

		private void HideBusyLabel()
		{
			this.busyLabel.Visible = false;
		}
	}
}
