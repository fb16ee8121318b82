/*
 * Represents one remote file as a processing item whose only action is deleting that file on the
 * server. Status and InitialStatus are both Completed and ShouldProcess is false. It reports a
 * size of 0, no local entry and an empty local parent, and it resolves its remote parent path
 * through Context.PathResolver. Run(client) rebinds the entry to the given connection if needed
 * before deleting it.
 */
using Core;
using Processing;

namespace FtpExplorer.Items
{
    /// <summary>
    /// FTP サーバー上のファイルを表す項目です。
    /// </summary>
    public class FtpFileItem : FileSystemItem
    {
        private MELVALOR.IO.FileInfo ftpFile;

        public FtpFileItem(MELVALOR.IO.FileInfo file, ProcessContext context) : base(context)
        {
            ftpFile = file;
        }

        public override ItemLocation Kind
        {
            get { return ItemLocation.Remote; }
        }

        public override bool IsUploadKind
        {
            get { return false; }
        }

        public override bool IsDownloadKind
        {
            get { return false; }
        }

        public override long Size
        {
            get { return 0L; }
        }

        public override string FullPath
        {
            get { return ftpFile.FullName; }
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string ParentPath
        {
            // The parent is the entry's Directory, turned into a path string by the context's
            // resolver.
            get { return Context.PathResolver.GetPath(ftpFile.Directory); }
        }

        public override string LocalParentPath
        {
            get { return string.Empty; }
        }

        public override MELVALOR.IO.FileSystemInfo FtpEntry
        {
            get { return ftpFile; }
        }

        public override System.IO.FileSystemInfo LocalEntry
        {
            get { return null; }
        }

        public override string Name
        {
            get { return ftpFile.Name; }
        }

        public override EntryType ItemType
        {
            get { return EntryType.File; }
        }

        public override ItemStatus Status
        {
            get { return ItemStatus.Completed; }
        }

        public override ItemStatus InitialStatus
        {
            get { return ItemStatus.Completed; }
        }

        public override bool ShouldProcess
        {
            get { return false; }
        }

        /// <summary>
        /// ファイルを削除します。
        /// </summary>
        protected override void Run(MELVALOR.Net.FtpClient client)
        {
            // Compared by reference, not value: an entry created on another client object is
            // rebuilt from its FullName on the client passed in, so the delete goes over that
            // connection.
            if (!object.ReferenceEquals(ftpFile.FtpClient, client))
            {
                ftpFile = new MELVALOR.IO.FileInfo(client, ftpFile.FullName);
            }
            // After a rebind the field keeps the new entry, so FtpEntry afterwards returns the
            // object bound to this client.
            ftpFile.Delete();
            Message = "ファイルを削除しました。";
        }

        public override void Run()
        {
        }
    }
}
