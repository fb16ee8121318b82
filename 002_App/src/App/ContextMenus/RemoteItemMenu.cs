/*
 * Builds the context menu for the remote file list and keeps its items' enabled states in step
 * with the session and the list's selection. The Session setter moves six session event
 * subscriptions from the old session to the new one. BindListView does the same for the list's
 * selection event, and attaches this menu and the folder items to the list. Every event ends in
 * UpdateItemStates, which recomputes the states from the session's idle state and the listed
 * nodes. Clicks either turn the selection into builders queued on the session with AddTask, or
 * edit the nodes' permissions and the session's rules directly.
 */
using System;
using System.Windows.Forms;
using App.Remote;
using App.Dialogs2;
using App.Entries;
using Sync;
using App.Session;
using App.Menus;
using App.Resources;
using App.Listing2;

namespace App.ContextMenus {

internal partial class RemoteItemMenu : SharedItemsMenu {
    //------------
    // プロパティ
    //------------
    /// <summary>
    /// プロトコルエンジンを取得・設定します。
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public SyncSession Session {
        get { return session; }
        set {
            // Unsubscribing first keeps a replaced session from calling into this menu, and
            // assigning the same session twice still leaves exactly one subscription of each
            // handler.
            if (session != null) {
                session.SessionChanged -= OnAccountChanged;
                session.SessionStopped -= OnSessionStopped;
                session.DataRefreshed -= OnDataRefreshed;
                session.SessionStarted -= OnSessionStarted;
                session.TransferFinished -= OnFileListChanged;
                session.StateChanged -= OnSessionStateChanged;
            }
            session = value;
            // The three sub-menus get the new value even when it is null, before the null check
            // below returns.
            excludeListItem.Document = value;
            transferModeItem.Document = value;
            encodingItem.Document = value;
            if (session == null) {
                return;
            }
            // No states are recomputed here; that waits for the next session event or the next
            // drop-down opening.
            session.SessionChanged += OnAccountChanged;
            session.SessionStopped += OnSessionStopped;
            session.DataRefreshed += OnDataRefreshed;
            session.SessionStarted += OnSessionStarted;
            session.TransferFinished += OnFileListChanged;
            session.StateChanged += OnSessionStateChanged;
        }
    }

    [System.ComponentModel.Browsable(false)]
    public ToolStripButton[] ModeButtons {
        get {
            // A new array is built on every read: index 0 is the download button and index 1 the
            // attribute button.
            ToolStripButton[] buttons = new ToolStripButton[2];
            buttons[0] = downloadItem.Button;
            buttons[1] = attributeItem.Button;
            return buttons;
        }
    }
    public RemoteItemMenu() {
        InitializeItems();
    }

    IconMenuItem downloadItem;

    ToolStripMenuItem downloadModeItem;

    IconMenuItem attributeItem;

    ToolStripMenuItem deleteItem;

    IconMenuItem binaryItem;

    IconMenuItem asciiItem;

    IconMenuItem registerAttributeItem;

    ToolStripMenuItem refreshItem;

    RemoteFileListView fileListView;

    SyncSession session;

    ConnectionMenuItem excludeListItem;

    TransferModeMenu transferModeItem;

    EncodingConvertMenu encodingItem;
    private void InitializeItems() {
        // The download, attribute and rule items start non-actionable and the mode item disabled,
        // until UpdateItemStates runs with a bound list.
        downloadItem = new IconMenuItem("ダウンロード(&R)", ImageLists.MenuIcon.Download);
        downloadItem.IsActionable = false;
        // Each lambda passes its own SyncMode to Download: this item passes Auto, and the two
        // sub-items pass Binary and Ascii.
        downloadItem.Click += (s, er) => Download(OverwriteChecker.SyncMode.Auto);
        downloadModeItem = new ToolStripMenuItem("モードを指定してダウンロード(&G)");
        downloadModeItem.Enabled = false;
        binaryItem = new IconMenuItem("バイナリ(&I)", ImageLists.MenuIcon.Binary);
        binaryItem.Click += (s, er) => Download(OverwriteChecker.SyncMode.Binary);
        asciiItem = new IconMenuItem("アスキー(&A)", ImageLists.MenuIcon.Ascii);
        asciiItem.Click += (s, er) => Download(OverwriteChecker.SyncMode.Ascii);
        downloadModeItem.DropDownItems.Add(asciiItem);
        downloadModeItem.DropDownItems.Add(binaryItem);
        attributeItem = new IconMenuItem("属性の変更(&A)", ImageLists.MenuIcon.Attributes);
        attributeItem.Click += (s, er) => ChangeAttributes();
        attributeItem.IsActionable = false;
        excludeListItem = new ConnectionMenuItem();
        transferModeItem = new TransferModeMenu();
        encodingItem = new EncodingConvertMenu();
        registerAttributeItem = new IconMenuItem("属性を自動設定リストに登録(&L)", ImageLists.MenuIcon.RegisterAttributes);
        registerAttributeItem.IsActionable = false;
        registerAttributeItem.Click += RegisterAttributes;
        refreshItem = new ToolStripMenuItem("最新の情報に更新(&R)");
        refreshItem.Click += RefreshList;
        deleteItem = new ToolStripMenuItem("削除(&K)");
        deleteItem.Click += (s, er) => DeleteSelected();
        DropDownOpening += (a, er) => OnDropDownOpening();
        // Separators split the items into groups in this order: transfers, per-entry settings,
        // refresh and delete.
        AddItems(new ToolStripItem[] { downloadItem, downloadModeItem, attributeItem, new ToolStripSeparator(), excludeListItem, transferModeItem, encodingItem, registerAttributeItem, new ToolStripSeparator(), refreshItem, new ToolStripSeparator(), deleteItem });
    }
    /// <summary>
    /// ファイルリストを登録します。
    /// </summary>
    public void BindListView(RemoteFileListView listView) {
        // Only the previous list loses the selection handler. The new list gets a fresh
        // ContextMenuStrip that this menu is attached to, replacing any strip it had.
        if (fileListView != null) {
            fileListView.SelectedIndexChanged -= OnSelectedIndexChanged;
        }
        fileListView = listView;
        fileListView.SelectedIndexChanged += OnSelectedIndexChanged;
        fileListView.ContextMenuStrip = new ContextMenuStrip();
        AttachToContextMenu(fileListView.ContextMenuStrip);
        // The folder menu's items are appended after this menu's own items.
        FolderContextMenu folderMenu = new FolderContextMenu(fileListView, this);
        AddItems(folderMenu.MenuItems);
        excludeListItem.Tree = fileListView;
        transferModeItem.Tree = fileListView;
        encodingItem.Tree = fileListView;
    }

    private void ChangeAttributes() {
        // Each node's permission is read by index, and the edited array is written back by the
        // same index, so dialog.Permissions must keep the length and order it was given.
        FileNode[] nodes = fileListView.RootNodes;
        // Each node must be a RemoteFileNode or the cast throws. Example: with three nodes the
        // dialog gets three permissions, and on OK permission 2 goes back to node 2.
        MELVALOR.IO.Permission[] permissions = new MELVALOR.IO.Permission[nodes.Length];
        for (int index = 0; index < permissions.Length; index++) {
            permissions[index] = ((RemoteFileNode)nodes[index]).RemoteInfo.Permission;
        }
        using (AttributeDialog dialog = new AttributeDialog()) {
            dialog.Permissions = permissions;
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            // Any result other than OK leaves every node unchanged.
            if (result != System.Windows.Forms.DialogResult.OK) {
                return;
            }
            permissions = dialog.Permissions;
        }
        for (int index = 0; index < permissions.Length; index++) {
            ((RemoteFileNode)nodes[index]).SetPermission(permissions[index]);
        }
    }

    /// <summary>
    /// Downloads the selected remote entries to the local folder through the session; the mode
    /// forces the transfer type, or leaves it to the transfer-type rules (Auto).
    /// </summary>
    private void Download(OverwriteChecker.SyncMode mode) {
        MELVALOR.IO.FileSystemInfo[] entries = fileListView.SelectedEntries;
        // An empty selection returns before the confirmation dialog is shown.
        if (entries.Length == 0) {
            return;
        }
        if (!App.Config.MessageDialogs.ConfirmTransfer(Owner, "選択データをダウンロードします。")) {
            return;
        }
        // The builder gets the selected entries and the session's settings, and SyncOption carries
        // the mode of the clicked item.
        App.Listing.RemoteToLocalBuilder task = new App.Listing.RemoteToLocalBuilder(entries, session.Settings);
        task.SyncOption = mode;
        session.AddTask(task);
    }

    /// <summary>
    /// Deletes the selected remote entries through the session, after the confirmation.
    /// </summary>
    private void DeleteSelected() {
        MELVALOR.IO.FileSystemInfo[] entries = fileListView.SelectedEntries;
        if (entries.Length == 0) {
            return;
        }
        // Only OK goes on; any other dialog result cancels the delete.
        if (App.Config.MessageDialogs.ConfirmDelete(Owner) != System.Windows.Forms.DialogResult.OK) {
            return;
        }
        session.AddTask(new App.Listing.RemoteEntryBuilder(entries, session.Settings));
    }

    /// <summary>
    /// Adds the current permission of each selected entry to the automatic-attribute rules.
    /// </summary>
    private void RegisterAttributes(object sender, System.EventArgs er) {
        // There is no selection check here; the item is only actionable when UpdateItemStates
        // finds the session ready and the root node absent from RootNodes.
        session.Settings.FileRules.Permissions.AddPermissions(fileListView.SelectedEntries);
        // MarkDirty follows the rule change so the settings are flagged as changed.
        session.Settings.MarkDirty();
    }

    private void RefreshList(object sender, System.EventArgs er) {
        fileListView.RefreshAll();
    }

    /// <summary>
    /// Transfers, attributes, rules and deletes need an account, an idle session and a selection;
    /// attributes and deletes leave the root folder out.
    /// </summary>
    private void UpdateItemStates() {
        // Before BindListView there is no list, so every item keeps its current state.
        if (fileListView == null) {
            return;
        }
        FileNode[] nodes = fileListView.RootNodes;
        // Example: a running session makes ready false, which turns off every item except refresh.
        bool ready = session != null && session.Settings != null && !session.IsRunning && nodes.Length != 0;
        // Example: if the root node is among the nodes, attributes, rules and delete are off while
        // download stays on.
        bool withoutRoot = ready && Array.IndexOf(nodes, fileListView.RootNode) < 0;
        downloadItem.IsActionable = ready;
        downloadModeItem.Enabled = ready;
        attributeItem.IsActionable = withoutRoot;
        excludeListItem.Enabled = ready;
        transferModeItem.Enabled = ready;
        encodingItem.Enabled = ready;
        registerAttributeItem.IsActionable = withoutRoot;
        // Refresh depends only on a loaded root, not on the session or the selection.
        refreshItem.Enabled = fileListView.RootNode != null;
        deleteItem.Enabled = withoutRoot;
    }

    private void OnSelectedIndexChanged(object sender, System.EventArgs er) {
        UpdateItemStates();
    }

    private void OnDropDownOpening() {
        UpdateItemStates();
    }

    private void OnAccountChanged(object sender, SyncSession.AccountEventArgs e) {
        UpdateItemStates();
    }

    private void OnSessionStateChanged(object sender, System.EventArgs e) {
        UpdateItemStates();
    }

    private void OnSessionStopped(object sender, System.EventArgs e) {
        UpdateItemStates();
    }

    private void OnDataRefreshed(object sender, System.EventArgs e) {
        UpdateItemStates();
    }

    private void OnSessionStarted(object sender, System.EventArgs e) {
        UpdateItemStates();
    }

    private void OnFileListChanged(object sender, SyncSession.FileListEventArgs e) {
        // TransferFinished can arrive on another thread. Invoke re-enters this handler on the
        // thread of the top-level control and blocks the caller until the states are updated,
        // while the other handlers call UpdateItemStates directly.
        if (Parent.TopLevelControl.InvokeRequired) {
            Parent.TopLevelControl.Invoke(new SyncSession.SessionDataHandler(OnFileListChanged), sender, e);
        } else {
            UpdateItemStates();
        }
    }
}
}
