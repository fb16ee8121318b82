/*
 * A transfer job that changes the permissions of one remote file or directory. It has no size and
 * no bytes to transfer, and it reports the permission-changed state for both status and access.
 * Its path is the directory that holds its target. Execute rebinds the target to the client that
 * runs the job when needed, then applies the permission.
 */
using MELVALOR.IO;
using MELVALOR.Net;

using App.Connections;
using App.Entries;
using App.Encoding;
using Sync;

namespace App.Files2
{
    internal class PermissionEntry : FileNode
    {
        /// <summary>
        /// Either a FileInfo or a DirectoryInfo; Kind, FullPath and Execute each branch on which
        /// one it is, and Execute may replace it.
        /// </summary>
        FileSystemInfo target;
        Permission permission;

        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override long Size { get { return 0; } }

        public override bool IsRunning { get { return true; } }

        public override string FullPath
        {
            get
            {
                // The path shown is the containing directory: a file's Directory or a directory's
                // Parent, converted by the site settings.
                if (target is FileInfo)
                    return Checker.Settings.ToLocalPath(((FileInfo)target).Directory);

                return Checker.Settings.ToLocalPath(((DirectoryInfo)target).Parent);
            }
        }

        public override string Name { get { return string.Empty; } }

        public override string Description { get { return target.FullName; } }

        public override string DisplayName { get { return target.Name; } }

        public override ItemStatus Status { get { return ItemStatus.PermissionChanged; } }
        public override ItemStatus Access { get { return ItemStatus.PermissionChanged; } }

        public override ItemKind Kind { get { return target is FileInfo ? ItemKind.File : ItemKind.Directory; } }

        public override Attributes Options { get { return Attributes.Upload; } }

        public override FileSystemInfo RemoteInfo { get { return target; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return null; } }

        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        public override bool IsHidden { get { return false; } }

        public PermissionEntry(FileSystemInfo entry, Permission perm, OverwriteChecker checker)
            : base(checker)
        {
            target = entry;

            permission = perm;
        }

        /// <summary>
        /// Rebinds the target to the given client, keeping its kind, and sets the permission there
        /// (SITE CHMOD).
        /// </summary>
        protected override void Execute(FtpClient client)
        {
            // A target made for another connection is recreated for this client with the same full
            // path and kind, so the change goes through the client running the job.
            if (!ReferenceEquals(target.FtpClient, client))
            {
                if (target is FileInfo)
                    target = new FileInfo(client, target.FullName);
                else
                    target = new DirectoryInfo(client, target.FullName);
            }

            target.Permission = permission;
            // Prefix carries a status message that includes the permission code applied.
            Prefix = "属性を変更しました。[" + permission.PermissionCode + "]";
        }

        public override void Discard()
        { }
    }
}
