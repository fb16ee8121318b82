/*
 * Copies a local directory tree into another local directory. Execute creates the target if it is
 * missing. It then builds a LocalFileItem for each source file and a nested LocalDirectoryItem for
 * each source subdirectory. Each child's target path is the target directory joined with the
 * source entry's name. No checker filtering or leftover handling is done here; every source entry
 * becomes a child.
 */
using System.IO;
using App.Config;
using App.Connections;

namespace App.Files2
{
    class LocalDirectoryItem : FileNode
    {
        private DirectoryInfo source;
        private DirectoryInfo target;
        /// <summary>
        /// Unset until Execute marks the directory Copied (newly created) or Existing.
        /// </summary>
        private ItemStatus status;

        public override Attributes Options { get { return Attributes.Local; } }
        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return 0; } }
        public override string Description { get { return source.FullName; } }
        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        public LocalDirectoryItem(DirectoryInfo source, DirectoryInfo target, Sync.OverwriteChecker checker)
            :base(checker)
        {
            this.source = source;
            this.target = target;
        }

        #region 各種ファイルシステム情報の表現内容
        public override bool IsRunning { get { return true; } }
        /// <summary>
        /// Has no remote-mapped path, so FullPath is always empty.
        /// </summary>
        public override string FullPath { get { return string.Empty; } }
        public override string Name
        {
            get
            {
                // Empty when the target is a root with no parent.
                if (this.target.Parent != null) return this.target.Parent.FullName;
                else return string.Empty;
            }
        }
        /// <summary>
        /// Purely local, so there is no remote counterpart.
        /// </summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo { get { return null; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return this.target; } }
        public override string DisplayName { get { return this.source.Name; } }
        #endregion

        #region アクセス
        public override ItemKind Kind { get { return ItemKind.Directory; } }
        public override ItemStatus Status { get { return status; } }
        public override ItemStatus Access { get { return ItemStatus.Copied; } }
        public override bool IsHidden { get { return false; } }

        protected override void Execute(MELVALOR.Net.FtpClient ftpClient)
        {
            // Refresh after Create updates the cached state, so LocalInfo reflects that the
            // directory now exists.
            if (!this.target.Exists) {
                this.target.Create();
                this.target.Refresh();
                this.status = ItemStatus.Copied;
                this.Prefix = "ディレクトリを作成しました。";
            }
            else {
                this.status = ItemStatus.Existing;
                this.Prefix = "ディレクトリ情報を読み出しました。";
            }

            // Files are added before subdirectories, and Children is replaced on each run.
            System.Collections.Generic.List<FileNode> items = new System.Collections.Generic.List<FileNode>();
            items.AddRange(this.GetFileItems());
            items.AddRange(this.GetDirectoryItems());

            this.Children = items.ToArray();
        }
        private FileNode[] GetDirectoryItems()
        {
            System.Collections.Generic.List<FileNode> items = new System.Collections.Generic.List<FileNode>();
            // Adds the separator only if it is missing. For example, with separator '\', "D:\out"
            // becomes "D:\out\" and child "a" maps to "D:\out\a", while "D:\out\" is left as is.
            string targetPath = (this.target.FullName.EndsWith(AppConstants.SystemSeparator.ToString()) == false) ?
                this.target.FullName + AppConstants.SystemSeparator : this.target.FullName;
            foreach (DirectoryInfo tmp in this.source.GetDirectories()) {
                DirectoryInfo targetDirectory = new DirectoryInfo(targetPath + tmp.Name);
                items.Add(new LocalDirectoryItem(tmp, targetDirectory, this.Checker));
            }
            return items.ToArray();
        }
        private FileNode[] GetFileItems()
        {
            System.Collections.Generic.List<FileNode> items = new System.Collections.Generic.List<FileNode>();
            string targetPath = (this.target.FullName.EndsWith(AppConstants.SystemSeparator.ToString()) == false) ?
                this.target.FullName + AppConstants.SystemSeparator : this.target.FullName;
            // The source is read when Execute runs, so files added later are not included.
            foreach (FileInfo tmp in this.source.GetFiles()) {
                FileInfo targetFile = new FileInfo(targetPath + tmp.Name);
                items.Add(new LocalFileItem(tmp, targetFile, this.Checker));
            }
            return items.ToArray();
        }
        #endregion

        #region ローカルファイルに対する残り操作
        /// <summary>
        /// Discard keeps the copied directory.
        /// </summary>
        public override void Discard() { }
        #endregion
    }
}
