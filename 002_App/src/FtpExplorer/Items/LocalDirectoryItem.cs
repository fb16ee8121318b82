/*
 * Represents a local directory that Run either expands into child items or deletes. ShouldProcess
 * decides which, by asking Context.IsExpandable for this directory. The private status field
 * records the outcome (Expanded or Completed) that Status reports. Expansion creates new
 * LocalDirectoryItem and LocalFileItem objects on the same Context, so each Run walks one level of
 * the tree.
 */
using System.Collections.Generic;
using Core;
using Processing;

namespace FtpExplorer.Items
{
    /// <summary>
    /// ローカルのディレクトリを表す項目です。
    /// </summary>
    public class LocalDirectoryItem : FileSystemItem
    {
        private System.IO.DirectoryInfo localDirectory;
        /// <summary>
        /// Holds the enum's default value until Run assigns it, so before processing Status can
        /// differ from InitialStatus, which is Completed.
        /// </summary>
        private ItemStatus status;

        public LocalDirectoryItem(System.IO.DirectoryInfo directory, ProcessContext context) : base(context)
        {
            localDirectory = directory;
        }

        public override ItemLocation Kind
        {
            get { return ItemLocation.Local; }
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

        public override bool IsValid
        {
            get { return true; }
        }

        public override string ParentPath
        {
            get { return string.Empty; }
        }

        public override string LocalParentPath
        {
            get { return localDirectory.Parent.FullName; }
        }

        public override MELVALOR.IO.FileSystemInfo FtpEntry
        {
            get { return null; }
        }

        public override System.IO.FileSystemInfo LocalEntry
        {
            get { return localDirectory; }
        }

        public override string Name
        {
            get { return localDirectory.Name; }
        }

        public override EntryType ItemType
        {
            get { return EntryType.Directory; }
        }

        public override ItemStatus Status
        {
            get { return status; }
        }

        public override ItemStatus InitialStatus
        {
            get { return ItemStatus.Completed; }
        }

        public override bool ShouldProcess
        {
            get { return Context.IsExpandable(localDirectory); }
        }

        public override string FullPath
        {
            get { return localDirectory.FullName; }
        }

        /// <summary>
        /// ディレクトリの内容を読み込むか、ディレクトリを削除します。
        /// </summary>
        protected override void Run(MELVALOR.Net.FtpClient client)
        {
            // Expanding and deleting are exclusive: an expandable directory is only listed in this
            // call, never removed.
            if (ShouldProcess)
            {
                List<FileSystemItem> children = new List<FileSystemItem>();
                // Subdirectories are added before files; for folders x, y and a file a.txt,
                // Children becomes x, y, a.txt, each group in the order GetDirectories and
                // GetFiles return it.
                foreach (System.IO.DirectoryInfo directory in localDirectory.GetDirectories())
                {
                    children.Add(new LocalDirectoryItem(directory, Context));
                }
                foreach (System.IO.FileInfo file in localDirectory.GetFiles())
                {
                    children.Add(new LocalFileItem(file, Context));
                }
                Children = children.ToArray();
                status = ItemStatus.Expanded;
                Message = "ディレクトリ情報を読み込みました。";
                // Returning here skips the delete below.
                return;
            }
            // Delete(true) removes the directory together with everything inside it; a
            // non-recursive delete would throw on a non-empty directory.
            localDirectory.Delete(true);
            status = ItemStatus.Completed;
            Message = "ディレクトリを削除しました。";
        }

        public override void Run()
        {
        }
    }
}
