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
    /// <summary>
    /// Wraps a local file. It has no children, so the three child methods do nothing.
    /// </summary>
    internal class LocalFile : FileEntryNode
    {
        private FileInfo file;

        public FileInfo File { get { return file; } }

        protected override string DisplayName { get { return file.Name; } }

        public override FileSystemInfo Info { get { return file; } }

        protected override long SizeBytes { get { return file.Length; } }
        protected override DateTime ModifiedAt { get { return file.LastWriteTime; } }

        /// <summary>
        /// Reports true for a file and IsVisible false; callers branching on these get those fixed
        /// answers.
        /// </summary>
        public override bool IsDirectory { get { return true; } }
        public override bool IsVisible { get { return false; } }

        public LocalFile(FileInfo info, App.Encoding.FtpSiteSettings settings)
            : base(settings)
        {
            file = info;
        }

        protected override void ClearChildren()
        { }

        protected override void LoadChildren()
        { }

        public override void Rebuild()
        { }
    }
}
