/*
 * Represents one local file as a leaf in the file tree, taking its name, size and time from a
 * FileInfo. The child-related overrides do nothing because a file has no children. NotifyChanged
 * re-reads the file from disk before updating the label, and Root climbs the parent nodes
 * recursively.
 */
using System;
using System.Text;
using System.IO;
using MELVALOR.Net;

using App.Files2;
using App.Connections;
using App.Entries;
using App.Tasks;

namespace App.Entries
{
    internal class LocalFile : FileEntryNode
    {
        private FileInfo file;

        public FileInfo File { get { return file; } }

        protected override string DisplayName { get { return file.Name; } }

        public override FileSystemInfo Info { get { return file; } }

        protected override long SizeBytes { get { return file.Length; } }
        protected override DateTime ModifiedAt { get { return file.LastWriteTime; } }

        /// <summary>
        /// A file is no directory; IsVisible is false for it.
        /// </summary>
        public override bool IsDirectory { get { return false; } }
        public override bool IsVisible { get { return false; } }

        /// <summary>
        /// The root of the tree this file is in (the file itself when it has no parent).
        /// </summary>
        public override Listing2.FileNode Root
        {
            get
            {
                // A parent that is not a Listing2.FileNode counts as no parent, so the climb ends
                // at this file.
                Listing2.FileNode parent = Parent as Listing2.FileNode;
                return parent == null ? this : parent.Root;
            }
        }

        public LocalFile(FileInfo info, App.Encoding.FtpSiteSettings settings)
            : base(settings)
        {
            file = info;
        }

        protected override void ClearChildren()
        { }

        protected override void ExpandNode()
        { }

        protected override string GetKey()
        {
            // The full path is the key, so two nodes for the same file share one key.
            return file.FullName;
        }

        protected override void NotifyChanged(string name)
        {
            // Refresh is needed because FileInfo keeps the length and write time it last read;
            // without it the label would show the old size and time.
            file.Refresh();
            UpdateLabel();
        }

        protected override void LoadChildren()
        { }

        public override void Rebuild()
        { }
    }
}
