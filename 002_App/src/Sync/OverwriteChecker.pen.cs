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
            // compareMode is never assigned here, so it starts as Disabled and the checks in
            // ShouldOverwrite apply.
            this.settings = settings;
            this.syncMode = syncMode;
            this.pending = true;
            // Without prompting, every file is overwritten once it passes the timestamp and size
            // checks.
            if (prompt) {
                this.answer = PromptAnswer.Prompt;
            }
            else {
                this.answer = PromptAnswer.Yes;
            }
        }
        
        /// <summary>
        /// ファイルを上書きするかどうかを判定します。
        /// </summary>
        public bool ShouldOverwrite(System.IO.FileInfo local, MELVALOR.IO.FileInfo remote) {
            if ((this.compareMode != CompareMode.Enabled)) {
                if ((this.settings.FileUpDownTimeStampCheck && !(this.settings.IsTimeStampNewer(remote.LastWriteTime, local.LastWriteTime)))) {
                    return false;
                }
                // The size check applies only to binary transfers with a null bme result, because
                // a text transfer can change the size.
                if (((this.settings.FileUpDownSizeCheck && (this.bmd(remote) == MELVALOR.Net.TransferTypes.Binary)) 
                            && (this.bme(remote) == null))) {
                    if ((local.Length == remote.Length)) {
                        return false;
                    }
                }
            }
            switch (this.answer) {
                case OverwriteChecker.PromptAnswer.Yes:
                    return true;
                case OverwriteChecker.PromptAnswer.YesToAll:
                    return true;
                case OverwriteChecker.PromptAnswer.NoToAll:
                    return false;
                case OverwriteChecker.PromptAnswer.Prompt:
                    App.Resources.ForwardConfirmDialog dialog = new App.Resources.ForwardConfirmDialog(local, remote, App.Files2.FileNode.ItemStatus.bti);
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
        
        /// <summary>
        /// 同期モード
        /// </summary>
        public enum SyncMode {
            
            Default = 0,
            
            Newer = 1,
            
            Older = 2,
        }
        
        /// <summary>
        /// 比較モード
        /// </summary>
        public enum CompareMode {
            Disabled = 0,
            
            Enabled = 1,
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
