/*
 * Orders list rows by a chosen column, for local and for remote entries. Each comparer casts the
 * row to its node type and takes the entry information. It puts directories before files, then
 * applies Comparer, inherited from ComparerBase, multiplied by Direction. Every criterion falls
 * back to name on a tie, so entries that are otherwise equal still get a fixed order.
 */
using System;
using System.Collections.Generic;

namespace App.Listing2
{
    internal partial class ColumnSorter
    {
        public class LocalEntryComparer : ComparerBase<System.IO.FileSystemInfo>, IComparer<System.IO.FileSystemInfo>
        {
            public override int Compare(App.Items.ListItem x, App.Items.ListItem y)
            {
                // The casts assume every row is a FileEntryNode, and a row of another type throws
                // InvalidCastException.
                return Compare(((App.Entries.FileEntryNode)x).Info, ((App.Entries.FileEntryNode)y).Info);
            }

            /// <summary>
            /// Folders come before files; entries of one kind are ordered by the chosen comparison.
            /// </summary>
            public int Compare(System.IO.FileSystemInfo x, System.IO.FileSystemInfo y)
            {
                bool xIsDirectory = x is System.IO.DirectoryInfo;
                // The return comes before Direction is applied, so a folder compared with a file
                // gives -1 in either sort direction and folders stay on top.
                if (xIsDirectory != (y is System.IO.DirectoryInfo))
                    return xIsDirectory ? -1 : 1;
                // With Direction at -1, names "a" and "b" give 1, which reverses the order within
                // one kind.
                return Direction * Comparer(x, y);
            }

            protected override int CompareByName(System.IO.FileSystemInfo left, System.IO.FileSystemInfo right)
            {
                // string.CompareTo uses the current culture's comparison, not an ordinal one.
                return left.Name.CompareTo(right.Name);
            }

            protected override int CompareBySize(System.IO.FileSystemInfo left, System.IO.FileSystemInfo right)
            {
                // Folders are ordered by name only; Compare puts folders before files, so both
                // are folders here.
                if (left is System.IO.DirectoryInfo)
                    return left.Name.CompareTo(right.Name);

                // Equal sizes fall back to name so the order is stable.
                int result = ((System.IO.FileInfo)left).Length.CompareTo(((System.IO.FileInfo)right).Length);

                // For example, two 100-byte files "b.txt" and "a.txt" are ordered as "a.txt"
                // first.
                if (result == 0)
                    return CompareByName(left, right);

                return result;
            }

            protected override int CompareByDate(System.IO.FileSystemInfo left, System.IO.FileSystemInfo right)
            {
                int result = left.LastWriteTime.CompareTo(right.LastWriteTime);

                // Entries written at the same moment are ordered by name.
                if (result == 0)
                    return CompareByName(left, right);

                return result;
            }

            /// <summary>
            /// Local entries have no permission here, so this falls back to name.
            /// </summary>
            protected override int CompareByAttribute(System.IO.FileSystemInfo left, System.IO.FileSystemInfo right)
            {
                return CompareByName(left, right);
            }
        }

        /// <summary>
        /// Mirrors LocalEntryComparer, using the remote info types and real permissions.
        /// </summary>
        public class RemoteEntryComparer : ComparerBase<MELVALOR.IO.FileSystemInfo>, IComparer<MELVALOR.IO.FileSystemInfo>
        {
            public override int Compare(App.Items.ListItem x, App.Items.ListItem y)
            {
                // The casts assume every row is a RemoteFileNode.
                return Compare(((App.Remote.RemoteFileNode)x).RemoteInfo, ((App.Remote.RemoteFileNode)y).RemoteInfo);
            }

            public int Compare(MELVALOR.IO.FileSystemInfo x, MELVALOR.IO.FileSystemInfo y)
            {
                bool xIsDirectory = x is MELVALOR.IO.DirectoryInfo;
                if (xIsDirectory != (y is MELVALOR.IO.DirectoryInfo))
                    return xIsDirectory ? -1 : 1;
                return Direction * Comparer(x, y);
            }

            protected override int CompareByName(MELVALOR.IO.FileSystemInfo left, MELVALOR.IO.FileSystemInfo right)
            {
                return left.Name.CompareTo(right.Name);
            }

            protected override int CompareBySize(MELVALOR.IO.FileSystemInfo left, MELVALOR.IO.FileSystemInfo right)
            {
                // Both entries are directories here because Compare sorted mixed pairs before this
                // point.
                if (left is MELVALOR.IO.DirectoryInfo)
                    return left.Name.CompareTo(right.Name);

                int result = ((MELVALOR.IO.FileInfo)left).Length.CompareTo(((MELVALOR.IO.FileInfo)right).Length);

                if (result == 0)
                    return CompareByName(left, right);

                return result;
            }

            protected override int CompareByDate(MELVALOR.IO.FileSystemInfo left, MELVALOR.IO.FileSystemInfo right)
            {
                int result = left.LastWriteTime.CompareTo(right.LastWriteTime);

                if (result == 0)
                    return CompareByName(left, right);

                return result;
            }

            protected override int CompareByAttribute(MELVALOR.IO.FileSystemInfo left, MELVALOR.IO.FileSystemInfo right)
            {
                // Directories still come before files, because Compare checks that before it calls
                // this method.
                MELVALOR.IO.Permission leftPermission = left.Permission;
                MELVALOR.IO.Permission rightPermission = right.Permission;

                // Ordered by numeric permission code, ties broken by name.
                int result = leftPermission.PermissionCode.CompareTo(rightPermission.PermissionCode);

                if (result == 0)
                    return CompareByName(left, right);

                return result;
            }
        }
    }
}
