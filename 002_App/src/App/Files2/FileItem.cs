/*
 * Removes one local directory as a step of a run. Execute asks the shared checker whether the
 * directory is kept. If it is, Execute only reads the directory, wraps each subdirectory in a new
 * FileItem and each file in a FolderItem with the same checker, and stores them as Children. If it
 * is not, Execute recycles or deletes the whole tree. The status field records which of these
 * happened.
 */
using System;
using System.Collections.Generic;
using App.Connections;

namespace App.Files2
{
    /// <summary>
    /// Removes one local folder. A folder that is kept is only expanded into removal items for its
    /// contents; otherwise the whole tree is removed at once.
    /// </summary>
    class FileItem : FileNode
    {
        private System.IO.DirectoryInfo directory;
        /// <summary>
        /// Holds the default ItemStatus until Execute sets it to Listed or Removed, and Status
        /// reports this field.
        /// </summary>
        private ItemStatus status;

        public override Attributes Options { get { return Attributes.Local; } }
        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return 0; } }
        public override string Description { get { return directory.FullName; } }
        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        public FileItem(System.IO.DirectoryInfo systemDirectoryInfo, Sync.OverwriteChecker checker)
            :base(checker)
        {
            this.directory = systemDirectoryInfo;
        }

        #region 各種ファイルシステム情報の表現内容
        public override bool IsRunning { get { return true; } }
        public override string FullPath { get { return string.Empty; } }
        public override string Name
        {
            get
            {
                // Name is the full path of the parent folder, and a root directory, which has no
                // parent, gives an empty string.
                if (this.directory.Parent != null) return this.directory.Parent.FullName;
                else return string.Empty;
            }
        }
        public override MELVALOR.IO.FileSystemInfo RemoteInfo { get { return null; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return this.directory; } }
        public override string DisplayName { get { return this.directory.Name; } }
        #endregion

        #region アクセス
        public override ItemKind Kind { get { return ItemKind.Directory; } }
        public override ItemStatus Status { get { return this.status; } }
        public override ItemStatus Access { get { return ItemStatus.Removed; } }
        /// <summary>
        /// Execute reads this again when it runs, so the checker's answer at run time decides
        /// between listing and deleting.
        /// </summary>
        public override bool IsHidden { get { return this.Checker.KeepsDirectory(this.directory); } }

        protected override void Execute(MELVALOR.Net.FtpClient ftpClient)
        {
            if (this.IsHidden) {
                List<FileNode> items = new List<FileNode>();
                // Each child gets the same checker, so the keep decision is made again at every
                // level of the tree.
                foreach (System.IO.DirectoryInfo tmp in this.directory.GetDirectories()) items.Add(new FileItem(tmp, this.Checker));
                foreach (System.IO.FileInfo tmp in this.directory.GetFiles()) items.Add(new FolderItem(tmp, this.Checker));
                this.Children = items.ToArray();
                this.status = ItemStatus.Listed;
                this.Prefix = "ディレクトリ情報を読み込みました。";
            }
            else {
                // Access is always Removed, so the checker decides recycling for a removal, and
                // Delete(true) removes the directory together with everything under it.
                if (this.Checker.ShouldRecycle(this.Access)) App.Shell.FileOperations.Recycle(this.directory.FullName, IntPtr.Zero);
                else this.directory.Delete(true);
                this.status = ItemStatus.Removed;
                this.Prefix = "ディレクトリを削除しました。";
            }
        }
        #endregion

        #region ローカルファイルに対する残り操作
        public override void Discard() { }
        #endregion
    }
}
