/*
 * Copies one local file to a target path, overwriting any existing file. It then stamps the copy's
 * creation, access and write times with the current time. Size reads the source length, which
 * Execute records before copying, so it stays 0 until Execute has run.
 */
using System;
using System.IO;
using App.Connections;

namespace App.Files2
{
    class LocalFileItem : FileNode
    {
        private FileInfo source;
        private FileInfo target;
        private long size;

        public override Attributes Options { get { return Attributes.Local; } }
        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return size; } }
        public override string Description { get { return source.FullName; } }
        public override bool IsPaused { get { return true; } }
        public override long TotalBytes { get { return 0; } }

        public LocalFileItem(FileInfo source, FileInfo target, Sync.OverwriteChecker checker)
            :base(checker)
        {
            this.source = source;
            this.target = target;
        }

        #region 各種ファイルシステム情報の表現内容
        public override bool IsRunning { get { return true; } }
        public override string FullPath { get { return string.Empty; } }
        public override string Name { get { return this.target.Directory.FullName; } }
        public override MELVALOR.IO.FileSystemInfo RemoteInfo { get { return null; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return this.target; } }
        public override string DisplayName { get { return this.source.Name; } }
        #endregion

        #region アクセス
        public override ItemKind Kind { get { return ItemKind.File; } }
        public override ItemStatus Status { get { return ItemStatus.Copied; } }
        public override ItemStatus Access { get { return ItemStatus.Copied; } }
        public override bool IsHidden { get { return false; } }

        protected override void Execute(MELVALOR.Net.FtpClient ftpClient)
        {
            // The length is taken before the copy, so Size reports the source size even if the
            // copy then fails.
            this.size = this.source.Length;
            // Passing true overwrites an existing target file instead of throwing.
            this.source.CopyTo(this.target.FullName, true);
            // DateTime.Now is read separately for each of the three timestamps, so the values may
            // differ slightly.
            System.IO.File.SetCreationTime(this.target.FullName, DateTime.Now);
            System.IO.File.SetLastAccessTime(this.target.FullName, DateTime.Now);
            System.IO.File.SetLastWriteTime(this.target.FullName, DateTime.Now);
            this.Prefix = "ファイルをコピーしました。";
        }
        #endregion

        #region ローカルファイルに対する残り操作
        /// <summary>
        /// Discard does not remove the copied file.
        /// </summary>
        public override void Discard() { }
        #endregion
    }
}
