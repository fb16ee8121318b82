/*
 * Decides, per file, whether a sync run may overwrite the target, and answers the per-file rule
 * lookups the sync uses: filter, transfer type, charsets, permissions, connection mode and recycle
 * bin. ShouldOverwrite (upload) and ShouldTransfer (download) first apply the site's timestamp and
 * size checks unless the compare mode is Always. A file that passes goes to Ask. Ask consults the
 * shared answer and may show a confirmation dialog. That answer is changed when the user picks an
 * "all" option, and the change persists for later calls on the same instance. So one instance
 * carries a "to all" choice across every file of the run.
 */
namespace Sync {
    using System.IO;
    using MELVALOR;
    
    
    /// <summary>
    /// 転送前にファイルを上書きするかどうかを判定します
    /// </summary>
    internal class OverwriteChecker {
        
        /// <summary>
        /// サイトの設定
        /// </summary>
        private App.Encoding.FtpSiteSettings settings;
        
        /// <summary>
        /// 比較モード
        /// </summary>
        private OverwriteChecker.CompareMode compareMode;
        
        /// <summary>
        /// 同期モード
        /// </summary>
        private OverwriteChecker.SyncMode syncMode;
        
        /// <summary>
        /// 上書き確認の回答
        /// </summary>
        private OverwriteChecker.PromptAnswer answer;
        
        /// <summary>
        /// Set to true in the constructor.
        /// </summary>
        private bool pending;
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public OverwriteChecker(App.Encoding.FtpSiteSettings settings, OverwriteChecker.SyncMode syncMode, bool prompt) {
            // compareMode is not assigned here, so it starts as Newer and the checks in
            // ShouldOverwrite apply.
            this.settings = settings;
            // syncMode feeds GetTransferType, where Binary and Ascii override the site's per-file
            // transfer rules.
            this.syncMode = syncMode;
            this.pending = true;
            // Without prompting, every file is overwritten once it passes the timestamp and size
            // checks.
            if (prompt) {
                // Prompt makes Ask open the dialog for each file that passes the checks, until an
                // "all" option is chosen.
                this.answer = PromptAnswer.Prompt;
            }
            else {
                this.answer = PromptAnswer.Yes;
            }
        }
        
        /// <summary>
        /// サイトの設定を取得します。
        /// </summary>
        public App.Encoding.FtpSiteSettings Settings {
            get {
                return this.settings;
            }
        }
        
        /// <summary>
        /// 同期モード (転送モードの指定) を取得または設定します。
        /// </summary>
        public OverwriteChecker.SyncMode SyncOption {
            get {
                return this.syncMode;
            }
            set {
                this.syncMode = value;
            }
        }
        
        /// <summary>
        /// 比較モードを取得または設定します。Always なら比較せずに上書きします。
        /// </summary>
        public OverwriteChecker.CompareMode CompareOption {
            get {
                return this.compareMode;
            }
            set {
                this.compareMode = value;
            }
        }
        
        /// <summary>
        /// 上書き確認の回答を取得または設定します。
        /// </summary>
        public OverwriteChecker.PromptAnswer Answer {
            get {
                return this.answer;
            }
            set {
                this.answer = value;
            }
        }
        
        /// <summary>
        /// 上書きを確認するかどうかを取得または設定します。
        /// </summary>
        public bool Confirm {
            get {
                // YesToAll and NoToAll both read as false here, as does Yes.
                return (this.answer == PromptAnswer.Prompt);
            }
            set {
                if (value) {
                    this.answer = PromptAnswer.Prompt;
                }
                else if ((this.answer == PromptAnswer.Prompt)) {
                    // Setting false changes only Prompt to Yes, so an earlier YesToAll or NoToAll
                    // stays. After NoToAll, files are still skipped. Setting true always goes back
                    // to Prompt and drops any "to all" choice.
                    this.answer = PromptAnswer.Yes;
                }
            }
        }
        
        /// <summary>
        /// ファイルを上書きするかどうかを判定します。
        /// </summary>
        public bool ShouldOverwrite(System.IO.FileInfo local, MELVALOR.IO.FileInfo remote) {
            // With Always, both checks are skipped and the decision goes straight to Ask, which
            // can still prompt.
            if ((this.compareMode != CompareMode.Always)) {
                // Returns false when the site's timestamp check is on and IsTimeStampNewer, given
                // the remote time first and the local time second, reports false. ShouldTransfer
                // passes the two times the other way round.
                if ((this.settings.FileUpDownTimeStampCheck && !(this.settings.IsTimeStampNewer(remote.LastWriteTime, local.LastWriteTime)))) {
                    return false;
                }
                // The size check applies only to binary transfers without a charset conversion,
                // because a text transfer can change the size.
                if (((this.settings.FileUpDownSizeCheck && (this.GetTransferType(remote) == MELVALOR.Net.TransferTypes.Binary)) 
                            && (this.GetEncoding(remote) == null))) {
                    // Equal lengths count as unchanged. Two 2048-byte files are skipped even if
                    // their contents differ.
                    if ((local.Length == remote.Length)) {
                        return false;
                    }
                }
            }
            // Uploaded tells the dialog which direction it is confirming.
            return this.Ask(local, remote, App.Files2.FileNode.ItemStatus.Uploaded);
        }
        
        /// <summary>
        /// サーバーのファイルでローカルのファイルを上書きするかどうかを判定します。
        /// </summary>
        public bool ShouldTransfer(System.IO.FileInfo local, MELVALOR.IO.FileInfo remote) {
            if ((this.compareMode != CompareMode.Always)) {
                if ((this.settings.FileUpDownTimeStampCheck && !(this.settings.IsTimeStampNewer(local.LastWriteTime, remote.LastWriteTime)))) {
                    return false;
                }
                // The same test as ShouldOverwrite, except that it looks up the download charset
                // conversion, because here the local file is the one written.
                if (((this.settings.FileUpDownSizeCheck && (this.GetTransferType(remote) == MELVALOR.Net.TransferTypes.Binary)) 
                            && (this.GetConvertEncoding(remote) == null))) {
                    if ((local.Length == remote.Length)) {
                        return false;
                    }
                }
            }
            // Downloaded tells the dialog that the server file would replace the local one.
            return this.Ask(local, remote, App.Files2.FileNode.ItemStatus.Downloaded);
        }
        
        /// <summary>
        /// 回答に従って、必要なら上書きを確認します。
        /// </summary>
        private bool Ask(System.IO.FileInfo local, MELVALOR.IO.FileInfo remote, App.Files2.FileNode.ItemStatus status) {
            // Several connections may ask at once; one prompt at a time, so "to all" reaches the rest.
            lock (this) {
            // The answer is read, and possibly changed, inside the lock. A YesToAll or NoToAll set
            // by one caller is therefore seen by callers waiting on the lock.
            switch (this.answer) {
                case OverwriteChecker.PromptAnswer.Yes:
                    // Yes is returned without changing the answer, so every file that passes the
                    // checks is overwritten without a dialog.
                    return true;
                case OverwriteChecker.PromptAnswer.YesToAll:
                    return true;
                case OverwriteChecker.PromptAnswer.NoToAll:
                    return false;
                case OverwriteChecker.PromptAnswer.Prompt:
                    // The dialog is modal. The caller blocks, still holding the lock, until the
                    // user closes it.
                    App.Resources.ForwardConfirmDialog dialog = new App.Resources.ForwardConfirmDialog(local, remote, status);
                    try {
                        dialog.ShowDialog();
                        // "Apply to all" fixes the answer, so no later file prompts again.
                        if (dialog.NextAllSelected) {
                            if (dialog.Confirmed) {
                                this.answer = OverwriteChecker.PromptAnswer.YesToAll;
                            }
                            else {
                                this.answer = OverwriteChecker.PromptAnswer.NoToAll;
                            }
                        }
                        // Without the "all" option only this file is decided, and the answer stays
                        // Prompt for the next one.
                        return dialog.Confirmed;
                    }
                    finally {
                        if ((dialog != null)) {
                            dialog.Dispose();
                        }
                    }
                // Any other answer overwrites.
                default:
                    return true;
            }
            }
        }
        
        /// <summary>
        /// 同期の対象 (除外されていない) かどうかを判定します。
        /// </summary>
        public bool IsIncluded(MELVALOR.IO.FileSystemInfo remote) {
            return this.settings.FileRules.FileFilter.Accepts(remote);
        }
        
        /// <summary>
        /// 同期の対象 (除外されていない) かどうかを判定します。
        /// </summary>
        public bool IsIncluded(System.IO.FileSystemInfo local) {
            return this.settings.FileRules.FileFilter.Accepts(local);
        }
        
        /// <summary>
        /// フォルダを残すかどうかを判定します。除外されたフォルダは残し、中身だけを処理します。
        /// </summary>
        public bool KeepsDirectory(MELVALOR.IO.DirectoryInfo remote) {
            // A folder the filter rejects is kept, not deleted. IsIncluded returning true gives
            // false here.
            return !(this.IsIncluded(remote));
        }
        
        /// <summary>
        /// フォルダを残すかどうかを判定します。除外されたフォルダは残し、中身だけを処理します。
        /// </summary>
        public bool KeepsDirectory(System.IO.DirectoryInfo local) {
            return !(this.IsIncluded(local));
        }
        
        /// <summary>
        /// 置き換える(削除する)ローカルのファイルをごみ箱に送るかどうかを判定します。
        /// </summary>
        public bool ShouldRecycle(App.Files2.FileNode.ItemStatus access) {
            if ((access == App.Files2.FileNode.ItemStatus.Removed)) {
                // Only Removed uses DeleteToGarbagebox. Any other status, such as a local file
                // replaced by a download, uses CopyToGarbagebox.
                return this.settings.DeleteToGarbagebox;
            }
            return this.settings.CopyToGarbagebox;
        }
        
        /// <summary>
        /// ファイルの転送モードを取得します。同期モードの指定がルールより優先します。
        /// </summary>
        public MELVALOR.Net.TransferTypes GetTransferType(MELVALOR.IO.FileInfo remote) {
            // Binary and Ascii force the type for every file. Auto and Upload reach the default
            // branch and use the site's per-file rules. Forcing Ascii also turns off the size
            // check in both ShouldOverwrite and ShouldTransfer.
            switch (this.syncMode) {
                case OverwriteChecker.SyncMode.Binary:
                    return MELVALOR.Net.TransferTypes.Binary;
                case OverwriteChecker.SyncMode.Ascii:
                    return MELVALOR.Net.TransferTypes.Ascii;
                default:
                    return this.settings.FileRules.TransferTypes.GetTransferType(remote);
            }
        }
        
        /// <summary>
        /// 項目の接続モードを取得します。Default ならサイトの設定に従います。
        /// </summary>
        public MELVALOR.Net.ConnectionModes GetConnectionMode(MELVALOR.Net.ConnectionModes mode) {
            // Only Default is replaced by the site's mode. Any explicit mode passes through
            // unchanged.
            if ((mode == MELVALOR.Net.ConnectionModes.Default)) {
                return this.settings.ConnectionMode;
            }
            return mode;
        }
        
        /// <summary>
        /// アップロードするときに変換する文字コードを取得します。変換しないときは null です。
        /// </summary>
        public System.Text.Encoding GetEncoding(MELVALOR.IO.FileInfo remote) {
            // A null result here is one of the conditions that lets ShouldOverwrite compare sizes.
            return this.settings.FileRules.UploadCharsets.FindEncoding(remote);
        }
        
        /// <summary>
        /// ダウンロードするときに変換する文字コードを取得します。変換しないときは null です。
        /// </summary>
        public System.Text.Encoding GetConvertEncoding(MELVALOR.IO.FileInfo remote) {
            // A null result here is one of the conditions that lets ShouldTransfer compare sizes.
            return this.settings.FileRules.DownloadCharsets.FindEncoding(remote);
        }
        
        /// <summary>
        /// 設定するパーミッションを取得します。設定しないときは null です。
        /// </summary>
        public MELVALOR.IO.Permission GetPermission(MELVALOR.IO.FileSystemInfo remote) {
            // A null result means no permission is set on the file or folder.
            return this.settings.FileRules.Permissions.FindPermission(remote);
        }
        
        /// <summary>
        /// 同期モード
        /// </summary>
        public enum SyncMode {
            
            Auto = 0,
            
            Binary = 1,
            
            Ascii = 2,
            
            /// <summary>
            /// Upload is not tested anywhere in this class. In GetTransferType it falls to the
            /// default branch, like Auto.
            /// </summary>
            Upload = 3,
        }
        
        /// <summary>
        /// 比較モード
        /// </summary>
        public enum CompareMode {
            Newer = 0,
            
            /// <summary>
            /// Always bypasses the timestamp and size checks in both directions. Newer, value 0, is
            /// the mode a new instance starts with.
            /// </summary>
            Always = 1,
        }
        
        /// <summary>
        /// 上書き確認の回答
        /// </summary>
        public enum PromptAnswer {
            
            /// <summary>
            /// 毎回確認する
            /// </summary>
            Prompt = 0,
            
            /// <summary>
            /// 上書きする
            /// </summary>
            Yes = 1,
            
            /// <summary>
            /// 以降すべて上書きする
            /// </summary>
            YesToAll = 2,
            
            /// <summary>
            /// 以降すべて上書きしない
            /// </summary>
            NoToAll = 3,
        }
    }
}
