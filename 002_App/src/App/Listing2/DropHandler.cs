using System;
using System.Windows.Forms;
using App.Files2;

namespace App.Listing2 {
/// <remarks>ドロップ処理を行う</remarks>
internal partial class DropHandler {
    //--------------
    // コンテキスト
    //--------------
    private App.Session.SyncSession session;

    /// <summary>
    /// ディレクトリリストビュー
    /// </summary>
    private App.Entries.DirectoryListView directoryListView;

    /// <summary>
    /// ファイルリストビュー
    /// </summary>
    private App.Remote.RemoteFileListView fileListView;

    public DropHandler(App.Session.SyncSession syncSession, App.Entries.DirectoryListView directoryView, App.Remote.RemoteFileListView fileView) {
        session = syncSession;
        directoryListView = directoryView;
        fileListView = fileView;
        // Every finished job list of the session is shown in both lists.
        session.TransferFinished += new App.Session.SyncSession.SessionDataHandler(OnTransferFinished);
    }

    /// <summary>
    /// The session finishes on its own thread; the lists are updated on the UI thread.
    /// </summary>
    private void OnTransferFinished(object sender, App.Session.SyncSession.FileListEventArgs e) {
        Control owner = directoryListView.TopLevelControl ?? directoryListView;
        if (owner.InvokeRequired) {
            owner.BeginInvoke(new App.Session.SyncSession.SessionDataHandler(OnTransferFinished), new object[] { sender, e });
            return;
        }
        HandleDroppedItems(e.Files == null ? new App.Files2.FileNode[0] : e.Files);
    }

    private void HandleLocalItems(App.Files2.FileNode[] items) {
        // Selection updates are suspended while entries are removed and refreshed, and the
        // selection is applied once at the end.
        directoryListView.IsSelectionSuspended = true;
        System.IO.FileSystemInfo target = null;
        foreach (App.Files2.FileNode item in items) {
            if (item is FileItem || item is FolderItem) {
                if (!item.IsHidden) {
                    directoryListView.RemoveEntry(item.LocalInfo);
                    continue;
                }
            }
            // Only the first item that is not removed decides the folder to refresh. A hidden item
            // refreshes its own entry; otherwise the parent folder of the file or directory is
            // used.
            if (target == null) {
                if (item.IsHidden || items.Length == 0) {
                    target = item.LocalInfo;
                } else {
                    if (item.LocalInfo is System.IO.FileInfo) {
                        target = ((System.IO.FileInfo)item.LocalInfo).Directory;
                    } else {
                        target = ((System.IO.DirectoryInfo)item.LocalInfo).Parent;
                    }
                }
            }
        }
        if (target != null) {
            directoryListView.RefreshEntry(target);
        }
        directoryListView.IsSelectionSuspended = false;
        // Every dropped item is selected afterwards, including those removed in the loop above.
        System.IO.FileSystemInfo[] entries = new System.IO.FileSystemInfo[items.Length];
        for (int index = 0; index < items.Length; index++) {
            entries[index] = items[index].LocalInfo;
        }
        directoryListView.SelectedEntries = entries;
        fileListView.RefreshRoot();
        fileListView.SyncTopItem();
        fileListView.Focus();
    }

    /// <summary>
    /// Mirror of HandleLocalItems for the server side: deleted server entries leave the remote list,
    /// the folder of the first other item is reloaded, and every item is selected afterwards.
    /// </summary>
    private void HandleRemoteItems(App.Files2.FileNode[] items) {
        fileListView.IsSelectionSuspended = true;
        MELVALOR.IO.FileSystemInfo target = null;
        foreach (App.Files2.FileNode item in items) {
            if (item is DirectoryItem || item is DeleteFileItem) {
                if (!item.IsHidden) {
                    fileListView.RemoveEntry(item.RemoteInfo);
                    continue;
                }
            }
            if (target == null) {
                if (item.IsHidden) {
                    target = item.RemoteInfo;
                } else {
                    if (item.RemoteInfo is MELVALOR.IO.FileInfo) {
                        target = ((MELVALOR.IO.FileInfo)item.RemoteInfo).Directory;
                    } else {
                        target = ((MELVALOR.IO.DirectoryInfo)item.RemoteInfo).Parent;
                    }
                }
            }
        }
        if (target != null) {
            fileListView.RefreshEntry(target);
        }
        fileListView.IsSelectionSuspended = false;
        MELVALOR.IO.FileSystemInfo[] entries = new MELVALOR.IO.FileSystemInfo[items.Length];
        for (int index = 0; index < items.Length; index++) {
            entries[index] = items[index].RemoteInfo;
        }
        fileListView.SelectedEntries = entries;
        directoryListView.RefreshRoot();
        directoryListView.SyncTopItem();
        directoryListView.Focus();
    }

    /// <summary>
    /// Runs the jobs the session holds and returns when they are done (the session's transfer
    /// blocks). The named lists stay disabled meanwhile; the session's finished event enables them
    /// again (HandleDroppedItems).
    /// </summary>
    public void Execute(bool disableLocal, bool disableRemote) {
        if (disableLocal) {
            directoryListView.Enabled = false;
        }
        if (disableRemote) {
            fileListView.Enabled = false;
        }
        session.StartTransfer();
    }

    public void HandleDroppedItems(App.Files2.FileNode[] items) {
        try {
            // Both views are re-enabled first so that a drop never leaves them disabled, even when
            // the list is empty.
            directoryListView.Enabled = true;
            fileListView.Enabled = true;
            //空の場合
            if (items.Length == 0) {
                directoryListView.UpdateView();
                fileListView.UpdateView();
                return;
            }
            //二つのドロップ方式に対応する
            System.Collections.ArrayList localItems = new System.Collections.ArrayList();
            System.Collections.ArrayList remoteItems = new System.Collections.ArrayList();
            foreach (App.Files2.FileNode item in items) {
                // An item can match both lists; the remote set is handled before the local set.
                if (item is FtpDirectoryItem || item is FtpFileItem || item is FileItem || item is FolderItem || item is LocalFileItem || item is LocalDirectoryItem) {
                    localItems.Add(item);
                }
                if (item is RemoteDirectory || item is UploadFileItem || item is DirectoryItem || item is DeleteFileItem) {
                    remoteItems.Add(item);
                }
            }
            //通常処理
            if (remoteItems.Count != 0) {
                HandleRemoteItems((App.Files2.FileNode[])remoteItems.ToArray(typeof(App.Files2.FileNode)));
            }
            if (localItems.Count != 0) {
                //ファイル・フォルダが来た場合は、
                HandleLocalItems((App.Files2.FileNode[])localItems.ToArray(typeof(App.Files2.FileNode)));
            }
            directoryListView.UpdateView();
            fileListView.UpdateView();
        } catch (System.Exception ex) {
            // Errors are logged and swallowed, so a failure after HandleRemoteItems skips the
            // UpdateView calls; a list whose handling failed takes selections again.
            directoryListView.IsSelectionSuspended = false;
            fileListView.IsSelectionSuspended = false;
            App.Config.ExceptionStore.LogError(ex);
        }
    }
}
}
