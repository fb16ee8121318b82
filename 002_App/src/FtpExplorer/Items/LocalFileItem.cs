/*
 * Represents a local file as an item that needs no processing: ShouldProcess is false and Status
 * is always Completed. It exposes the file's name, full path and containing folder, and reports an
 * empty remote ParentPath.
 */
using Processing;

namespace FtpExplorer.Items
{
    /// <summary>
    /// ローカルのファイルを表す項目です。
    /// </summary>
    public class LocalFileItem : FileSystemItem
    {
        private System.IO.FileInfo localFile;

        public LocalFileItem(System.IO.FileInfo file, ProcessContext context) : base(context)
        {
            localFile = file;
        }

        public override bool IsUploadKind
        {
            get { return false; }
        }

        public override bool IsDownloadKind
        {
            get { return false; }
        }

        public override string FullPath
        {
            get { return localFile.FullName; }
        }

        public override string ParentPath
        {
            get { return string.Empty; }
        }

        public override string LocalParentPath
        {
            // FileInfo.Directory is the folder holding the file, so this is that folder's full
            // path.
            get { return localFile.Directory.FullName; }
        }

        public override string Name
        {
            get { return localFile.Name; }
        }

        public override ItemStatus Status
        {
            get { return ItemStatus.Completed; }
        }

        public override bool ShouldProcess
        {
            get { return false; }
        }
    }
}
