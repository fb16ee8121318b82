/*
 * Turns drags between the local directory list and the remote file list into transfer jobs queued
 * on the session. A drag from either list looks up the paired node on the other side, may ask
 * whether to include it, and passes the target nodes to StartTransfer. StartTransfer reduces each
 * node to a folder path that ends with one separator and queues one CombinedEntryBuilder. A file
 * drop from the remote list wraps the outgoing data object with a new DragOperation. That
 * operation is kept in dragOperation until the next mouse-up on the remote list runs and clears
 * it.
 */
using System;
using System.Windows.Forms;

namespace App.Listing2 {

internal partial class DropController {
    //--------------
    // コンテキスト
    //--------------
    private App.Session.SyncSession session;

    /// <summary>
    /// 対話ウィンドウを取得します。
    /// </summary>
    private IWin32Window dialogOwner;

    /// <summary>
    /// ディレクトリリストビュー
    /// </summary>
    private App.Entries.DirectoryListView directoryListView;

    /// <summary>
    /// ファイルリストビュー
    /// </summary>
    private App.Remote.RemoteFileListView fileListView;

    /// <summary>
    /// Set by OnFileDrop and cleared by OnMouseUp; a second drop before the mouse-up replaces the
    /// first operation.
    /// </summary>
    private App.Remote.DragOperation dragOperation;

    public DropController(App.Session.SyncSession syncSession, App.Entries.DirectoryListView directoryView, App.Remote.RemoteFileListView fileView, IWin32Window owner) {
        session = syncSession;
        dialogOwner = owner;
        directoryListView = directoryView;
        fileListView = fileView;
        // The handlers stay attached for the life of the views, since nothing here removes them.
        fileListView.ItemDragRequested += OnRemoteItemDrag;
        fileListView.FileDrop += OnFileDrop;
        fileListView.MouseUp += OnMouseUp;
        directoryListView.ItemDragRequested += OnDirectoryItemDrag;

        dragOperation = null;
    }

    /// <summary>
    /// Remote to local drag. With a paired local node and the setting AutoDualDrop on, the transfer starts
    /// without asking. Otherwise Yes transfers with both nodes, No transfers the remote side only,
    /// and any other answer cancels.
    /// </summary>
    private void OnRemoteItemDrag(object sender, ExplorerListView.DragItemsArgs args) {
        // The dragged node must be a RemoteFileNode, or the cast throws.
        App.Remote.RemoteFileNode remoteNode = (App.Remote.RemoteFileNode)args.Node;
        App.Entries.FileEntryNode localNode = remoteNode.Counterpart as App.Entries.FileEntryNode;
        if (localNode != null) {
            if (App.Config.AppContext.Settings.AutoDualDrop) {
                StartTransfer(args.Items, localNode, remoteNode, args.Operation);
                return;
            }
            // Any answer other than Yes or No falls through the switch, so nothing is queued.
            switch (App.Config.MessageDialogs.ConfirmDropTransfer(dialogOwner)) {
            case System.Windows.Forms.DialogResult.Yes:
                StartTransfer(args.Items, localNode, remoteNode, args.Operation);
                break;
            case System.Windows.Forms.DialogResult.No:
                StartTransfer(args.Items, null, remoteNode, args.Operation);
                break;
            }
        } else {
            StartTransfer(args.Items, null, remoteNode, args.Operation);
        }
    }

    private void OnDirectoryItemDrag(object sender, ExplorerListView.DragItemsArgs args) {
        App.Entries.FileEntryNode localNode = (App.Entries.FileEntryNode)args.Node;
        // This mirrors OnRemoteItemDrag, except that No keeps the local node and leaves out the
        // remote one.
        App.Remote.RemoteFileNode remoteNode = localNode.Counterpart as App.Remote.RemoteFileNode;
        if (remoteNode != null) {
            if (App.Config.AppContext.Settings.AutoDualDrop) {
                StartTransfer(args.Items, localNode, remoteNode, args.Operation);
                return;
            }
            switch (App.Config.MessageDialogs.ConfirmDropTransfer(dialogOwner)) {
            case System.Windows.Forms.DialogResult.Yes:
                StartTransfer(args.Items, localNode, remoteNode, args.Operation);
                break;
            case System.Windows.Forms.DialogResult.No:
                StartTransfer(args.Items, localNode, null, args.Operation);
                break;
            }
        } else {
            StartTransfer(args.Items, localNode, null, args.Operation);
        }
    }

    /// <summary>
    /// Starts the job list for dropped local entries: local copies into the folder of localNode and
    /// uploads into the folder of remoteNode (a null node leaves that side out). Entries that came
    /// from the remote list are in the operation's temporary folder by now.
    /// </summary>
    private void StartTransfer(System.IO.FileSystemInfo[] items, App.Entries.FileEntryNode localNode, App.Remote.RemoteFileNode remoteNode, App.Remote.DragOperation operation) {
        string localPath = null;
        if (localNode != null) {
            System.IO.FileSystemInfo info = localNode.Info;
            // A folder node is used as it is; for a file node its containing folder is used.
            System.IO.DirectoryInfo folder = info as System.IO.DirectoryInfo ?? ((System.IO.FileInfo)info).Directory;
            // Trimming before appending makes a path that already ends with the separator and one
            // without it both end with exactly one separator.
            localPath = folder.FullName.TrimEnd(App.Config.AppConstants.SystemSeparator) + App.Config.AppConstants.SystemSeparator;
        }
        string remotePath = null;
        if (remoteNode != null) {
            MELVALOR.IO.FileSystemInfo info = remoteNode.RemoteInfo;
            MELVALOR.IO.DirectoryInfo folder = info as MELVALOR.IO.DirectoryInfo ?? ((MELVALOR.IO.FileInfo)info).Directory;
            remotePath = folder.FullName.TrimEnd(App.Config.AppConstants.RemoteSeparator) + App.Config.AppConstants.RemoteSeparator;
        }
        // Either path may be null, and that side is left out of the job.
        session.AddTask(new App.Listing.CombinedEntryBuilder(items, localPath, remotePath, session.Settings));
    }

    private void OnFileDrop(object sender, App.Remote.RemoteFileListView.FileDropEventArgs e) {
        dragOperation = new App.Remote.DragOperation(session);
        // The new data object gets the current selection, the original data object and the
        // operation that OnMouseUp runs.
        e.DataObject = new App.Remote.FileDropDataObject(fileListView.SelectedEntries, e.DataObject, dragOperation);
    }

    /// <summary>
    /// ドラッグ終了時のドロップ処理を行う
    /// </summary>
    private void OnMouseUp(object sender, MouseEventArgs e) {
        if (dragOperation != null) {
            // The operation runs once; clearing it makes later mouse-ups do nothing until the next
            // drop.
            dragOperation.Execute();
            dragOperation = null;
        }
    }
}
}
