/*
 * Mirrors one remote FTP directory into a local directory and expands it into child nodes. Execute
 * creates the local directory if it is missing. It then matches remote files and subdirectories
 * against the local listing by name. Remote files that the checker lets through become FtpFileItem
 * downloads, and remote subdirectories become nested FtpDirectoryItem nodes. Local entries with no
 * remote match become extra nodes unless MirrorDeleteProtected is set. Children is filled only by
 * Execute, so it holds nothing useful before that call.
 */
using System;
using App.Config;
using App.Connections;
using MELVALOR.IO;
using MELVALOR.Net;
using System.Collections.Generic;

namespace App.Files2
{
    class FtpDirectoryItem : FileNode
    {
        /// <summary>
        /// Replaced in Execute when the item runs on a different FtpClient than the one it was
        /// listed with.
        /// </summary>
        private DirectoryInfo remoteDirectory;
        private System.IO.DirectoryInfo localDirectory;
        /// <summary>
        /// Holds its default value until Execute sets Existing or Downloaded.
        /// </summary>
        private ItemStatus status;

        public override Attributes Options { get { return Attributes.Remote; } }
        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return 0; } }
        public override string Description { get { return remoteDirectory.FullName; } }
        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        public FtpDirectoryItem(DirectoryInfo ftpDirectory, System.IO.DirectoryInfo systemDirectoryInfo, Sync.OverwriteChecker checker) 
            :base(checker) 
        {
            this.remoteDirectory = ftpDirectory;
            this.localDirectory = systemDirectoryInfo;
        }

        #region 各種ファイルシステム情報の表現内容
        public override bool IsRunning { get { return true; } }
        /// <summary>
        /// The settings map the remote parent directory to the matching local path.
        /// </summary>
        public override string FullPath { get { return this.Checker.Settings.ToLocalPath(this.remoteDirectory.Parent); } }
        public override string Name
        {
            get
            {
                // Falls back to an empty string when the local directory is a root and has no
                // parent.
                if (this.localDirectory.Parent != null) return this.localDirectory.Parent.FullName;
                else return string.Empty;
            }
        }
        public override MELVALOR.IO.FileSystemInfo RemoteInfo { get { return this.remoteDirectory; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return this.localDirectory; } }
        public override string DisplayName { get { return this.remoteDirectory.Name; } }
        #endregion

        #region アクセス
        public override ItemKind Kind { get { return ItemKind.Directory; } }
        public override ItemStatus Status { get { return this.status; } }
        public override ItemStatus Access { get { return ItemStatus.Downloaded; } }
        public override bool IsHidden
        {
            // Hiding is decided entirely by the checker's KeepsDirectory rule for the remote
            // directory.
            get { return this.Checker.KeepsDirectory(this.remoteDirectory); }
        }
        protected override void Execute(FtpClient ftpClient)
        {
            // Rebinds to the given client with the same full path, so the listing calls below go
            // through the current connection.
            if (this.remoteDirectory.FtpClient != ftpClient) this.remoteDirectory = new DirectoryInfo(ftpClient, this.remoteDirectory.FullName);

            // An existing directory is only read (Existing). A missing one is created and marked
            // Downloaded.
            if (this.localDirectory.Exists) {
                this.status = ItemStatus.Existing;
                this.Prefix = "ディレクトリ情報を読み出しました。";
            }
            else {
                this.localDirectory.Create();
                // Refresh updates the cached Exists and attributes after Create, so later reads
                // see the new directory.
                this.localDirectory.Refresh();
                this.status = ItemStatus.Downloaded;
                this.Prefix = "ディレクトリを作成しました。";
            }

            // Files are listed before subdirectories, and the whole Children array is replaced on
            // each run.
            List<FileNode> items = new List<FileNode>();
            items.AddRange(this.GetFileItems());
            items.AddRange(this.GetDirectoryItems());
            this.Children = items.ToArray();
        }
        private FileNode[] GetDirectoryItems()
        {
            List<FileNode> items = new List<FileNode>();
            List<System.IO.DirectoryInfo> localDirectories = new List<System.IO.DirectoryInfo>();
            // A working copy of the local subdirectories. Each match is removed from it, so what
            // remains afterwards exists only locally.
            localDirectories.AddRange(this.localDirectory.GetDirectories());

            foreach (DirectoryInfo remote in this.remoteDirectory.GetDirectories())
            {
                // Names are compared with ordinal, case-sensitive Equals, so remote "Docs" does
                // not match local "docs" and both are kept.
                foreach (System.IO.DirectoryInfo local in localDirectories) {
                    if (remote.Name.Equals(local.Name)) {
                        // Breaking right after Remove is required, because continuing a foreach
                        // over a modified list throws.
                        localDirectories.Remove(local);
                        break;
                    }
                }
                // Matching happens before this filter, so an excluded or badly named remote
                // directory still removes its local twin from the leftovers.
                if (this.Checker.IsIncluded(remote) && remote.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1 && remote.Name != "." && remote.Name != "..") {
                    // A trailing backslash is appended to the child directory path.
                    string localPath = this.localDirectory.FullName + AppConstants.SystemSeparator + remote.Name + "\\";
                    System.IO.DirectoryInfo target = new System.IO.DirectoryInfo(localPath);
                    items.Add(new FtpDirectoryItem(remote, target, this.Checker));
                }
            }
            foreach (System.IO.DirectoryInfo local in localDirectories) {
                // Local-only directories are skipped entirely when MirrorDeleteProtected is on or
                // the checker excludes them.
                if (this.Checker.Settings.MirrorDeleteProtected || !this.Checker.IsIncluded(local)) continue;
                items.Add(new FileItem(local, this.Checker));
            }
            return items.ToArray();
        }
        private FileNode[] GetFileItems()
        {
            List<FileNode> items = new List<FileNode>();
            List<System.IO.FileInfo> localFiles = new List<System.IO.FileInfo>();
            localFiles.AddRange(this.localDirectory.GetFiles());

            foreach (FileInfo remote in this.remoteDirectory.GetFiles())
            {
                // A remote file with no local file of the same name is always a transfer
                // candidate.
                bool transfer = true;
                foreach (System.IO.FileInfo local in localFiles) {
                    if (remote.Name.Equals(local.Name)) {
                        // With a local copy present, the checker compares the two and decides
                        // whether to download again.
                        transfer = this.Checker.ShouldTransfer(local, remote);
                        localFiles.Remove(local);
                        break;
                    }
                }
                // Even a file chosen for transfer is dropped if excluded, if its name has
                // characters invalid on this file system, or if it is "." or "..".
                if (!transfer || !this.Checker.IsIncluded(remote) || remote.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1 || remote.Name == "." || remote.Name == "..") continue;
                string localPath = this.localDirectory.FullName + AppConstants.SystemSeparator + remote.Name;
                System.IO.FileInfo target = new System.IO.FileInfo(localPath);
                // The remote creation time is passed along, so the download can stamp it onto the
                // local file.
                items.Add(new FtpFileItem(remote, target, remote.CreationTime, this.Checker));
            }
            foreach (System.IO.FileInfo local in localFiles) {
                if(this.Checker.Settings.MirrorDeleteProtected || !this.Checker.IsIncluded(local)) continue;
                items.Add(new FolderItem(local, this.Checker));
            }
            return items.ToArray();
        }
        #endregion

        #region ローカルファイルに対する残り操作
        /// <summary>
        /// Discard leaves the local directory in place.
        /// </summary>
        public override void Discard() { }
        #endregion
    }
}
