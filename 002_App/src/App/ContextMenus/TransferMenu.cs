using System;
using System.Windows.Forms;

namespace App.ContextMenus {
internal partial class TransferMenu : ToolStripMenuItem {
    public TransferMenu() {
        InitializeItems();
    }

    private IconMenuItem mirrorUploadItem;

    private IconMenuItem mirrorDownloadItem;

    private IconMenuItem quickUploadItem;

    private IconMenuItem quickDownloadItem;

    private App.Session.SyncSession session;

    /// <summary>
    /// 対象のセッション
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public App.Session.SyncSession Session {
        get { return session; }
        set {
            if (session != null) {
                session.SessionChanged -= OnSessionChanged;
                session.StateChanged -= OnSessionChanged;
            }
            session = value;
            if (session != null) {
                session.SessionChanged += OnSessionChanged;
                session.StateChanged += OnSessionChanged;
            }
            UpdateState();
        }
    }

    /// <summary>
    /// The transfer menu of the account as a whole: mirror upload and download compare the local
    /// and the remote folder of the account; the quick ones run the same without the start
    /// confirmation. Uploads are listed first.
    /// </summary>
    private void InitializeItems() {
        mirrorUploadItem = new IconMenuItem("ミラーアップロード(&U)", App.Resources.ImageLists.MenuIcon.Upload);
        mirrorUploadItem.Click += OnMirrorUploadClick;
        mirrorDownloadItem = new IconMenuItem("ミラーダウンロード(&D)", App.Resources.ImageLists.MenuIcon.Download);
        mirrorDownloadItem.Click += OnMirrorDownloadClick;
        quickUploadItem = new IconMenuItem("クイックアップロード(&M)", App.Resources.ImageLists.MenuIcon.Upload);
        quickUploadItem.Click += OnQuickUploadClick;
        quickDownloadItem = new IconMenuItem("クイックダウンロード(&B)", App.Resources.ImageLists.MenuIcon.Download);
        quickDownloadItem.Click += OnQuickDownloadClick;
        DropDownItems.AddRange(new ToolStripItem[] { mirrorUploadItem, mirrorDownloadItem, quickUploadItem, quickDownloadItem });
        DropDownOpening += OnDropDownOpening;
        UpdateState();
    }

    /// <summary>
    /// The items need an account and an idle session.
    /// </summary>
    private void UpdateState() {
        bool ready = session != null && session.Settings != null && !session.IsRunning;
        mirrorUploadItem.IsActionable = ready;
        mirrorDownloadItem.IsActionable = ready;
        quickUploadItem.IsActionable = ready;
        quickDownloadItem.IsActionable = ready;
    }

    /// <summary>
    /// Mirrors the local folder of the account to its remote folder.
    /// </summary>
    private void Upload(bool confirm) {
        App.Encoding.FtpSiteSettings settings = session.Settings;
        if (confirm && !App.Config.MessageDialogs.ConfirmTransfer(Owner, "ミラーアップロードを開始します。")) {
            return;
        }
        session.AddTask(new App.Listing.LocalToRemoteBuilder(new System.IO.DirectoryInfo(settings.LocalFolderFullPath), settings));
    }

    /// <summary>
    /// Mirrors the remote folder of the account to its local folder.
    /// </summary>
    private void Download(bool confirm) {
        App.Encoding.FtpSiteSettings settings = session.Settings;
        if (confirm && !App.Config.MessageDialogs.ConfirmTransfer(Owner, "ミラーダウンロードを開始します。")) {
            return;
        }
        session.AddTask(new App.Listing.RemoteToLocalBuilder(new MELVALOR.IO.DirectoryInfo(session.Client, settings.RemoteFolder), settings));
    }

    /// <summary>
    /// Each click runs its transfer; the states are recomputed afterwards.
    /// </summary>
    private void OnMirrorUploadClick(object sender, EventArgs e) {
        Upload(true);
        UpdateState();
    }

    private void OnMirrorDownloadClick(object sender, EventArgs e) {
        Download(true);
        UpdateState();
    }

    private void OnQuickUploadClick(object sender, EventArgs e) {
        Upload(false);
        UpdateState();
    }

    private void OnQuickDownloadClick(object sender, EventArgs e) {
        Download(false);
        UpdateState();
    }

    private void OnSessionChanged(object sender, EventArgs e) {
        UpdateState();
    }

    private void OnDropDownOpening(object sender, EventArgs e) {
        UpdateState();
    }
}
}
