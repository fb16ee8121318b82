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
        public  abstract FileNode [] ListItems 
                                             (FtpClient client);

        /// <summary>
        /// resourceAccessHelper is still its default value when handed to the checker, because no
        /// code here assigns it before this point.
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
