/*
 * One step of an upload mirror: makes sure a remote directory exists and compares its contents
 * with a local directory to produce the next jobs. Execute rebinds to the running client and
 * creates the remote directory if it is missing. It then sets Children to UploadFileItem jobs for
 * new or changed local files, DeleteFileItem jobs for remote-only files, RemoteDirectory jobs for
 * local subdirectories and DirectoryItem jobs for remote-only subdirectories, plus a permission
 * job when the checker gives one. The OverwriteChecker decides inclusion, overwriting, hidden
 * state and permission, and its settings can forbid deletions.
 */
using System;
using System.Collections.Generic;
using MELVALOR.IO;
using MELVALOR.Net;

using App.Connections;
using App.Encoding;
using Sync;

namespace App.Files2
{
    internal class RemoteDirectory : FileNode
    {
        DirectoryInfo remoteInfo;
        System.IO.DirectoryInfo localInfo;
        /// <summary>
        /// Set by Execute: Loaded if the directory already existed, Created if Execute made it.
        /// </summary>
        ItemStatus status;

        public override App.Connections.Attributes Options
        {
            get { return App.Connections.Attributes.Write | App.Connections.Attributes.Execute; }
        }

        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return 0; } }

        public override bool IsRunning { get { return true; } }

        public override string FullPath
        {
            get
            {
                DirectoryInfo parent = remoteInfo.Parent;

                // The remote root has no parent and is shown as "[root]".
                if (parent == null) return "[root]";

                return Checker.Settings.ToLocalPath(parent);
            }
        }

        public override string Name
        {
            get
            {
                // The local directory's parent path, or empty when the local directory is a root.
                if (localInfo.Parent == null) return string.Empty;

                return localInfo.Parent.FullName;
            }
        }
        
        public override string Description { get { return localInfo.FullName; } }

        public override FileSystemInfo RemoteInfo { get { return remoteInfo; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return localInfo; } }

        public override string DisplayName { get { return remoteInfo.Name; } }

        public override ItemKind Kind { get { return ItemKind.Directory; } }
        public override ItemStatus Status { get { return status; } }
        public override ItemStatus Access { get { return ItemStatus.Created; } }

        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        public override bool IsHidden { get { return Checker.KeepsDirectory(remoteInfo); } }

        public RemoteDirectory(DirectoryInfo remote, System.IO.DirectoryInfo local, OverwriteChecker checker)
            : base(checker)
        {
            remoteInfo = remote;
            localInfo = local;
        }

        protected override void Execute(FtpClient client)
        {
            // A directory object made for another connection is recreated for the client running
            // this job, so listing and creation use that client.
            if (!ReferenceEquals(remoteInfo.FtpClient, client))
                remoteInfo = new DirectoryInfo(client, remoteInfo.FullName);

            if (remoteInfo.Exists)
            {
                status = ItemStatus.Loaded;
                Prefix = "ディレクトリ情報を読み出しました。";
            }
            else
            {
                // A missing directory is created before its contents are compared, so the listings
                // below run against an existing directory.
                status = ItemStatus.Created;

                remoteInfo.Create();
                Prefix = "ディレクトリを作成しました。";
            }

            // Children are ordered files first, then subdirectories, then the permission job if
            // there is one.
            List<FileNode> children = new List<FileNode>();

            children.AddRange(CollectFiles());
            children.AddRange(CollectDirectories());

            // A permission job is added only when the checker returns a permission for this
            // directory.
            Permission permission = Checker.GetPermission(remoteInfo);
            if (permission != null) children.Add(new PermissionEntry(remoteInfo, permission, Checker));

            Children = children.ToArray();
        }

        private FileNode[] CollectDirectories()
        {
            List<FileNode> items = new List<FileNode>();

            List<DirectoryInfo> remoteDirs = new List<DirectoryInfo>();
            remoteDirs.AddRange(remoteInfo.GetDirectories());

            DirectoryInfo match;

            foreach (System.IO.DirectoryInfo local in localInfo.GetDirectories())
            {
                match = null;

                foreach (DirectoryInfo remote in remoteDirs)
                {
                    // Names match by exact, case-sensitive comparison. Removing inside the loop
                    // works only because of the immediate break. The matched remote directory is
                    // removed before the inclusion check, so even an excluded local directory
                    // keeps its same-named remote one out of the remote-only list below.
                    if (remote.Name.Equals(local.Name))
                    {
                        remoteDirs.Remove(remote);
                        match = remote;
                        break;
                    }
                }

                if (Checker.IsIncluded(local))
                {
                    if (match == null)
                        match = new DirectoryInfo(remoteInfo.FtpClient, remoteInfo.FullName + App.Config.AppConstants.RemoteSeparator + local.Name + App.Config.AppConstants.RemoteSeparator);

                    items.Add(new RemoteDirectory(match, local, Checker));
                }
            }

            foreach (DirectoryInfo remote in remoteDirs)
            {
                // Remote-only directories are listed only when mirror deletion is allowed and the
                // checker includes them.
                if (!Checker.Settings.MirrorDeleteProtected)
                {
                    if (Checker.IsIncluded(remote))
                        items.Add(new DirectoryItem(remote, Checker));
                }
            }

            return items.ToArray();
        }

        private FileNode[] CollectFiles()
        {
            List<FileNode> items = new List<FileNode>();

            List<FileInfo> remoteFiles = new List<FileInfo>();
            remoteFiles.AddRange(remoteInfo.GetFiles());

            FileInfo match;
            bool include;

            foreach (System.IO.FileInfo local in localInfo.GetFiles())
            {
                match = null;
                include = true;

                foreach (FileInfo remote in remoteFiles)
                {
                    if (remote.Name.Equals(local.Name))
                    {
                        match = remote;

                        // For a same-named pair the checker decides whether the local file
                        // replaces the remote one. A local file with no remote pair keeps include
                        // true.
                        include = Checker.ShouldOverwrite(local, remote);

                        remoteFiles.Remove(remote);
                        break;
                    }
                }

                if (include && Checker.IsIncluded(local))
                {
                    if (match == null)
                        match = new FileInfo(remoteInfo.FtpClient, remoteInfo.FullName + App.Config.AppConstants.RemoteSeparator + local.Name);

                    items.Add(new UploadFileItem(match, local, Checker));
                }
            }

            // Example: local a.txt and b.txt against remote b.txt and c.txt. a.txt is uploaded to
            // a new path, b.txt only if ShouldOverwrite agrees, and c.txt gets a DeleteFileItem
            // unless deletion is protected or the checker excludes it.
            foreach (FileInfo remote in remoteFiles)
            {
                if (!Checker.Settings.MirrorDeleteProtected)
                {
                    if (Checker.IsIncluded(remote))
                        items.Add(new DeleteFileItem(remote, Checker));
                }
            }

            return items.ToArray();
        }

        public override void Discard()
        { }
    }
}
