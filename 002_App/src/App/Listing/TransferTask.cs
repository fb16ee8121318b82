using App.Encoding;
using App.Files2;
using Sync;
using MELVALOR.Net;

namespace App.Listing
{
    /// FTP 上の項目一覧を取得する処理の基底クラスです。
    internal abstract class TransferTask
    {
        private OverwriteChecker.SyncMode resourceAccessHelper;
        private FtpSiteSettings       applicationObject;
        private OverwriteChecker     debugOutputer;
        public  abstract FileNode [] BuildItems 
                                             (FtpClient client);

        /// サイトの設定
        public  FtpSiteSettings  Settings  { get { return applicationObject; } }
        /// 上書きの判定
        public  OverwriteChecker  Checker  { get { return debugOutputer; } }

        /// 同期モード (転送モードの指定)。判定にも渡します。
        public  OverwriteChecker.SyncMode  SyncOption
        {
            get { return resourceAccessHelper; }
            set { resourceAccessHelper = value; debugOutputer.SyncOption = value; }
        }
        /// 比較モード。判定に渡します。
        public  OverwriteChecker.CompareMode  CompareOption
        {
            get { return debugOutputer.CompareOption; }
            set { debugOutputer.CompareOption = value; }
        }

        /// <summary>
        /// resourceAccessHelper is still its default value (Auto) when handed to the checker;
        /// SyncOption passes a later value on.
        /// </summary>
        public TransferTask (FtpSiteSettings applicationObject)
        {
            this.applicationObject =  applicationObject;
            this.debugOutputer     =  new OverwriteChecker 
                  (applicationObject, resourceAccessHelper, 
                   applicationObject.UserOverwriteCheck);
        }
    }
}
