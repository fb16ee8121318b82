/*
 * Builds a menu of commands for the entries selected in a DirectoryListView: opening one in the
 * shell or a tool, uploading in automatic, binary or ASCII mode, deleting, refreshing, and three
 * sub-menus that act on the same session and view. The same items serve the main menu and the
 * view's context menu, which BindView attaches. Upload and delete transfer nothing themselves;
 * they build a task from the selection and the session's settings and queue it with AddTask. Every
 * session and selection event hooked in the Document setter and BindView, as well as each
 * drop-down opening, calls UpdateItemStates to recompute which items are enabled.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using App.Entries;
using App.Listing2;
using App.Menus;
using App.Resources;
using App.Session;
using Sync;

namespace App.ContextMenus
{
	internal partial class RemoteMenu : SharedItemsMenu
	{
		/// <summary>
		/// Menu for the local listing, shared between the main menu and the list view's context
		/// menu.
		/// </summary>
		private ToolStripMenuItem openItem;
		private ToolMenu toolMenu;
		private IconMenuItem uploadItem;
		private ToolStripMenuItem uploadModeItem;
		private IconMenuItem binaryItem;
		private IconMenuItem asciiItem;
		private ToolStripMenuItem deleteItem;
		private ToolStripMenuItem refreshItem;
		private DirectoryListView listView;
		private SyncSession document;
		private ConnectionMenuItem excludeListItem;
		private TransferModeMenu transferModeMenu;
		private EncodingConvertMenu encodingMenu;

		/// <summary>
		/// Unhooks the six handlers from the old session, then passes the new value, null included,
		/// to the three sub-menus before hooking the same six handlers on the new one; a null
		/// session stops after the sub-menus are updated.
		/// </summary>
		[Browsable(false)]
		public SyncSession Document
		{
			get { return this.document; }
			set
			{
				if (this.document != null)
				{
					this.document.SessionChanged -= this.Document_SessionChanged;
					this.document.SessionStopped -= this.Document_SessionStopped;
					this.document.DataRefreshed -= this.Document_DataRefreshed;
					this.document.SessionStarted -= this.Document_SessionStarted;
					this.document.TransferFinished -= this.Document_DataReceived;
					this.document.StateChanged -= this.Document_StateChanged;
				}
				this.document = value;
				this.excludeListItem.Document = value;
				this.transferModeMenu.Document = value;
				this.encodingMenu.Document = value;
				if (this.document == null) return;
				this.document.SessionChanged += this.Document_SessionChanged;
				this.document.SessionStopped += this.Document_SessionStopped;
				this.document.DataRefreshed += this.Document_DataRefreshed;
				this.document.SessionStarted += this.Document_SessionStarted;
				this.document.TransferFinished += this.Document_DataReceived;
				this.document.StateChanged += this.Document_StateChanged;
			}
		}

		/// <summary>
		/// A new one-element array on each read, holding the Upload item's toolbar button.
		/// </summary>
		[Browsable(false)]
		public ToolStripButton[] UploadButtons { get { return new ToolStripButton[] { this.uploadItem.Button }; } }

		public RemoteMenu()
		{
			this.InitializeItems();
		}

		/// <summary>
		/// Open, Tools, Upload and Upload with mode start disabled until UpdateItemStates enables
		/// them; the ASCII and binary items sit inside the mode sub-menu, so they follow its state.
		/// </summary>
		private void InitializeItems()
		{
			this.openItem = new ToolStripMenuItem("開く(&O)");
			this.openItem.Enabled = false;
			this.openItem.Click += this.OpenClicked;
			this.toolMenu = new ToolMenu();
			this.toolMenu.Enabled = false;
			this.toolMenu.ToolOpened += this.ToolMenu_ToolOpened;
			this.uploadItem = new IconMenuItem("アップロード(&S)", ImageLists.MenuIcon.Upload);
			this.uploadItem.Click += this.UploadClicked;
			this.uploadItem.IsActionable = false;
			this.uploadModeItem = new ToolStripMenuItem("モードを指定してアップロード(&P)");
			this.uploadModeItem.Enabled = false;
			this.binaryItem = new IconMenuItem("バイナリ(&I)", ImageLists.MenuIcon.Binary);
			this.binaryItem.Click += this.BinaryClicked;
			this.asciiItem = new IconMenuItem("アスキー(&A)", ImageLists.MenuIcon.Ascii);
			this.asciiItem.Click += this.AsciiClicked;
			this.refreshItem = new ToolStripMenuItem("最新の情報に更新(&R)");
			this.refreshItem.Click += this.RefreshClicked;
			this.deleteItem = new ToolStripMenuItem("削除(&K)");
			this.deleteItem.Click += this.DeleteClicked;
			this.uploadModeItem.DropDownItems.Add(this.asciiItem);
			this.uploadModeItem.DropDownItems.Add(this.binaryItem);
			this.excludeListItem = new ConnectionMenuItem();
			this.transferModeMenu = new TransferModeMenu();
			this.encodingMenu = new EncodingConvertMenu();
			this.DropDownOpening += this.RemoteMenu_DropDownOpening;
			// The order here is the order in the menu; BindView appends the folder menu's items
			// after these.
			this.AddItems(new ToolStripItem[]
			{
				this.openItem,
				this.toolMenu,
				new ToolStripSeparator(),
				this.uploadItem,
				this.uploadModeItem,
				new ToolStripSeparator(),
				this.excludeListItem,
				this.transferModeMenu,
				this.encodingMenu,
				new ToolStripSeparator(),
				this.refreshItem,
				new ToolStripSeparator(),
				this.deleteItem
			});
		}

		/// <summary>
		/// Moves the selection handler from the previous view to this one, gives the view a fresh
		/// context menu showing these items, appends the folder menu's items and points the three
		/// sub-menus at the view; view must not be null.
		/// </summary>
		public void BindView(DirectoryListView view)
		{
			if (this.listView != null)
			{
				this.listView.SelectedIndexChanged -= this.ListView_SelectedIndexChanged;
			}
			this.listView = view;
			this.listView.SelectedIndexChanged += this.ListView_SelectedIndexChanged;
			this.listView.ContextMenuStrip = new ContextMenuStrip();
			this.AttachToContextMenu(this.listView.ContextMenuStrip);
			FolderContextMenu folderMenu = new FolderContextMenu(this.listView, this);
			this.AddItems(folderMenu.MenuItems);
			this.excludeListItem.Tree = this.listView;
			this.transferModeMenu.Tree = this.listView;
			this.encodingMenu.Tree = this.listView;
		}

		private void UploadClicked(object sender, EventArgs e) { this.Upload(OverwriteChecker.SyncMode.Auto); }

		private void BinaryClicked(object sender, EventArgs e) { this.Upload(OverwriteChecker.SyncMode.Binary); }

		private void AsciiClicked(object sender, EventArgs e) { this.Upload(OverwriteChecker.SyncMode.Ascii); }

		private void DeleteClicked(object sender, EventArgs e) { this.DeleteSelected(); }

		/// <summary>
		/// Refresh goes straight to the view and needs no session.
		/// </summary>
		private void RefreshClicked(object sender, EventArgs e) { this.listView.RefreshAll(); }

		private void Document_StateChanged(object sender, EventArgs e) { this.UpdateItemStates(); }

		private void Document_SessionChanged(object sender, SyncSession.AccountEventArgs e) { this.UpdateItemStates(); }

		private void Document_SessionStopped(object sender, EventArgs e) { this.UpdateItemStates(); }

		private void Document_DataRefreshed(object sender, EventArgs e) { this.UpdateItemStates(); }

		private void Document_SessionStarted(object sender, EventArgs e) { this.UpdateItemStates(); }

		private void Document_DataReceived(object sender, SyncSession.FileListEventArgs e)
		{
			// TransferFinished can arrive on a worker thread. The handler invokes itself again on the
			// UI thread before it touches the menu items.
			if (this.Parent.TopLevelControl.InvokeRequired)
			{
				Control owner = this.Parent.TopLevelControl;
				SyncSession.SessionDataHandler handler = new SyncSession.SessionDataHandler(this.Document_DataReceived);
				// Invoke waits for the UI-thread call to finish, and the return keeps this thread
				// from updating the items a second time.
				owner.Invoke(handler, new object[] { sender, e });
				return;
			}
			this.UpdateItemStates();
		}

		private void ListView_SelectedIndexChanged(object sender, EventArgs e) { this.UpdateItemStates(); }

		private void OpenClicked(object sender, EventArgs e)
		{
			// Exactly one node is required; the cast below assumes it is a FileEntryNode.
			FileNode[] nodes = this.listView.RootNodes;
			if (nodes.Length != 1) return;
			FileEntryNode entry = (FileEntryNode)nodes[0];
			Stubs.ShellOpen.Start(entry.Info.FullName);
		}

		private void ToolMenu_ToolOpened(object sender, ToolMenu.ToolOpenedEventArgs e)
		{
			// Same single-node rule as Open; the chosen tool is launched with that entry's file
			// system info.
			FileNode[] nodes = this.listView.RootNodes;
			if (nodes.Length != 1) return;
			FileEntryNode entry = (FileEntryNode)nodes[0];
			e.Tool.Launch(entry.Info);
		}

		/// <summary>
		/// Uploads the selected local entries through the session; the mode forces the transfer
		/// type, or leaves it to the transfer-type rules (Auto).
		/// </summary>
		private void Upload(OverwriteChecker.SyncMode mode)
		{
			FileSystemInfo[] entries = this.listView.SelectedEntries;
			if (entries.Length == 0) return;
			// Declining the confirmation queues nothing.
			if (!Config.MessageDialogs.ConfirmTransfer(this.Owner, "選択データをアップロードします。")) return;

			// The builder gets the selection and the session's current settings, and the mode is
			// set on it before it is queued.
			App.Listing.LocalToRemoteBuilder task = new App.Listing.LocalToRemoteBuilder(entries, this.document.Settings);
			task.SyncOption = mode;
			this.document.AddTask(task);
		}

		/// <summary>
		/// Deletes the selected local entries through the session, after the confirmation.
		/// </summary>
		private void DeleteSelected()
		{
			FileSystemInfo[] entries = this.listView.SelectedEntries;
			if (entries.Length == 0) return;
			// Any result but OK cancels the delete.
			if (Config.MessageDialogs.ConfirmDelete(this.Owner) != DialogResult.OK) return;

			this.document.AddTask(new App.Listing.LocalEntryBuilder(entries, this.document.Settings));
		}

		/// <summary>
		/// Transfers, rules and deletes need an account, an idle session and a selection; the root
		/// folder itself cannot be deleted. Open and the tools take one entry, the tools a file.
		/// </summary>
		private void UpdateItemStates()
		{
			// Nothing can be computed before a view is bound.
			if (this.listView == null) return;
			FileNode[] nodes = this.listView.RootNodes;
			// Example: an idle session with settings and two nodes gives ready true and single
			// false, so Upload and the sub-menus are enabled while Open and Tools are not.
			bool ready = this.document != null && this.document.Settings != null && !this.document.IsRunning && nodes.Length != 0;
			bool single = nodes.Length == 1;
			this.openItem.Enabled = single;
			// The && chain reads nodes[0] only when exactly one node exists; the tool menu also
			// needs a file rather than a folder, and at least one tool.
			this.toolMenu.Enabled = single && ((FileEntryNode)nodes[0]).Info is FileInfo && this.toolMenu.DropDownItems.Count != 0;
			this.uploadItem.IsActionable = ready;
			this.uploadModeItem.Enabled = ready;
			this.excludeListItem.Enabled = ready;
			this.transferModeMenu.Enabled = ready;
			this.encodingMenu.Enabled = ready;
			// Refresh needs only a root node, not a session or a selection.
			this.refreshItem.Enabled = this.listView.RootNode != null;
			// Array.IndexOf returns -1 when the root node is not among the nodes, so any selection
			// that includes it disables Delete.
			this.deleteItem.Enabled = ready && Array.IndexOf(nodes, this.listView.RootNode) < 0;
		}

		private void RemoteMenu_DropDownOpening(object sender, EventArgs e) { this.UpdateItemStates(); }
	}
}
