using MELVALOR.IO;
using MELVALOR.Net;

using App.Connections;
using App.Entries;
using App.Encoding;
using Sync;

namespace App.Files2
{
    /// <summary>
    /// A node for applying a permission to one remote file or folder.
    /// </summary>
    internal class PermissionEntry : FileNode
    {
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
                // Files show their folder's path and folders their parent's; a root folder would
                // pass a null parent.
                if (target is FileInfo)
                    return Session.Settings.ToLocalPath(((FileInfo)target).Directory);

                return Session.Settings.ToLocalPath(((DirectoryInfo)target).Parent);
            }
        }

        public override string Name { get { return string.Empty; } }

        public override string Description { get { return target.FullName; } }

        public override string DisplayName { get { return target.Name; } }

        public override ItemStatus Status { get { return ItemStatus.PermissionChanged; } }

        public override bool IsHidden { get { return false; } }

        public PermissionEntry(FileSystemInfo entry, Permission perm, OverwriteChecker session)
            : base(session)
        {
            target = entry;

            permission = perm;
        }
    }
}
