/*
 * Removes one local file. Execute asks the shared checker, with Access always Removed, whether to
 * send the file to the recycle path or to delete it outright, then sets the message prefix. The
 * file has no children to list.
 */
using System;
using App.Connections;

namespace App.Files2
{
    /// <summary>
    /// Removes one local file.
    /// </summary>
    class FolderItem : FileNode
    {
        private System.IO.FileInfo file;

        public override Attributes Options { get { return Attributes.Local; } }
        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return 0; } }
        public override string Description { get { return file.FullName; } }
        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        public FolderItem(System.IO.FileInfo systemFileInfo, Sync.OverwriteChecker checker)
            :base(checker)
        {
            this.file = systemFileInfo;
        }

        #region 各種ファイルシステム情報の表現内容
        public override bool IsRunning { get { return true; } }
        public override string FullPath { get { return string.Empty; } }
        /// <summary>
        /// Name is the full path of the folder that holds the file.
        /// </summary>
        public override string Name { get { return this.file.Directory.FullName; } }
        public override MELVALOR.IO.FileSystemInfo RemoteInfo { get { return null; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return this.file; } }
        public override string DisplayName { get { return this.file.Name; } }
        #endregion

        #region アクセス
        public override ItemKind Kind { get { return ItemKind.File; } }
        /// <summary>
        /// Status is fixed at Removed, even before Execute runs, unlike FileItem, which tracks its
        /// status in a field.
        /// </summary>
        public override ItemStatus Status { get { return ItemStatus.Removed; } }
        public override ItemStatus Access { get { return ItemStatus.Removed; } }
        public override bool IsHidden { get { return false; } }

        protected override void Execute(MELVALOR.Net.FtpClient ftpClient)
        {
            // FileInfo.Delete does nothing when the file no longer exists, so the direct path does
            // not fail on a file that has already gone.
            if (this.Checker.ShouldRecycle(this.Access)) App.Shell.FileOperations.Recycle(this.file.FullName, IntPtr.Zero);
            else this.file.Delete();
            this.Prefix = "ファイルを削除しました。";
        }
        #endregion

        #region ローカルファイルに対する残り操作
        public override void Discard() { }
        #endregion
    }
}
