using App.Encoding;
using App.Files2;
using Sync;
using MELVALOR.Net;

namespace App.Listing
{
    /// FTP 上の項目一覧を取得する処理の基底クラスです。
    internal abstract class TransferTask
    {
        private OverwriteChecker.SyncMode syncMode;
        private FtpSiteSettings       settings;
        private OverwriteChecker     checker;
        public  abstract FileNode [] BuildItems 
                                             (FtpClient client);

        /// サイトの設定
        public  FtpSiteSettings  Settings  { get { return settings; } }
        /// 上書きの判定
        public  OverwriteChecker  Checker  { get { return checker; } }

        /// 同期モード (転送モードの指定)。判定にも渡します。
        public  OverwriteChecker.SyncMode  SyncOption
        {
            get { return syncMode; }
            set { syncMode = value; checker.SyncOption = value; }
        }
        /// 比較モード。判定に渡します。
        public  OverwriteChecker.CompareMode  CompareOption
        {
            get { return checker.CompareOption; }
            set { checker.CompareOption = value; }
        }

        /// <summary>
        /// syncMode is still its default value (Auto) when handed to the checker;
        /// SyncOption passes a later value on.
        /// </summary>
        public TransferTask (FtpSiteSettings settings)
        {
            this.settings =  settings;
            this.checker     =  new OverwriteChecker 
                  (settings, syncMode, 
                   settings.UserOverwriteCheck);
        }
    }
}
