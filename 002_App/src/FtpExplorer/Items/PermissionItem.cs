/*
 * Represents a pending change to the permissions of one remote file or directory. InitialStatus is
 * Pending, Status is Completed, and Run(client) applies the stored permission to the entry. If the
 * entry belongs to another connection, Run first rebuilds it on the given client. ParentPath,
 * ItemType and Run each split files from directories with a type check, treating every entry that
 * is not a FileInfo as a DirectoryInfo.
 */
using Core;
using Processing;

namespace FtpExplorer.Items
{
    /// <summary>
    /// FTP サーバー上の項目の属性変更を表します。
    /// </summary>
    public class PermissionItem : FileSystemItem
    {
        /// <summary>
        /// Replaced in Run when the client differs, so later reads of FullPath, Name or FtpEntry
        /// see the rebuilt entry.
        /// </summary>
        private MELVALOR.IO.FileSystemInfo target;
        private MELVALOR.IO.Permission permission;

        public PermissionItem(MELVALOR.IO.FileSystemInfo target, MELVALOR.IO.Permission permission, ProcessContext context) : base(context)
        {
            this.target = target;
            this.permission = permission;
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
            get { return target.FullName; }
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override string ParentPath
        {
            get
            {
                // A file's parent comes from its Directory, a directory's from its Parent; both
                // are turned into a path by Context.PathResolver.
                if (target is MELVALOR.IO.FileInfo)
                {
                    return Context.PathResolver.GetPath(((MELVALOR.IO.FileInfo)target).Directory);
                }
                return Context.PathResolver.GetPath(((MELVALOR.IO.DirectoryInfo)target).Parent);
            }
        }

        public override string LocalParentPath
        {
            get { return string.Empty; }
        }

        public override MELVALOR.IO.FileSystemInfo FtpEntry
        {
            get { return target; }
        }

        public override System.IO.FileSystemInfo LocalEntry
        {
            get { return null; }
        }

        public override string Name
        {
            get { return target.Name; }
        }

        public override EntryType ItemType
        {
            get
            {
                if (target is MELVALOR.IO.FileInfo)
                {
                    return EntryType.File;
                }
                return EntryType.Directory;
            }
        }

        public override ItemStatus Status
        {
            // The state after processing; InitialStatus gives the Pending state before Run.
            get { return ItemStatus.Completed; }
        }

        public override ItemStatus InitialStatus
        {
            get { return ItemStatus.Pending; }
        }

        public override bool ShouldProcess
        {
            get { return false; }
        }

        /// <summary>
        /// 属性を変更します。
        /// </summary>
        protected override void Run(MELVALOR.Net.FtpClient client)
        {
            // Reference comparison: the rebuilt entry keeps the same kind and FullName but is
            // bound to the client passed in, so the change is applied over that connection.
            if (!object.ReferenceEquals(target.FtpClient, client))
            {
                if (target is MELVALOR.IO.FileInfo)
                {
                    target = new MELVALOR.IO.FileInfo(client, target.FullName);
                }
                else
                {
                    target = new MELVALOR.IO.DirectoryInfo(client, target.FullName);
                }
            }
            target.Permission = permission;
            // The message ends with the applied PermissionCode in square brackets.
            Message = string.Concat("属性を変更しました。[", permission.PermissionCode, "]");
        }

        public override void Run()
        {
        }
    }
}
