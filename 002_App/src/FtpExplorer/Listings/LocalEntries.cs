/*
 * Wraps local entries as LocalDirectoryItem or LocalFileItem objects on this listing's Context,
 * keeping input order. These items act on the local file system, and GetItems does not use the FTP
 * client passed in.
 */
using System.Collections.Generic;
using FtpExplorer.Items;
using Transfers;

namespace FtpExplorer.Listings
{
    /// <summary>
    /// ローカルの項目の一覧を作成します。
    /// </summary>
    public class LocalEntries : ItemListing
    {
        private System.IO.FileSystemInfo[] entries;

        /// <summary>
        /// Wraps the single entry in a one-element array so both constructors share one field.
        /// </summary>
        public LocalEntries(System.IO.FileSystemInfo entry, TransferProfile profile)
            : this(new System.IO.FileSystemInfo[] { entry }, profile)
        {
        }

        public LocalEntries(System.IO.FileSystemInfo[] entries, TransferProfile profile) : base(profile)
        {
            this.entries = entries;
        }

        public override FileSystemItem[] GetItems(MELVALOR.Net.FtpClient client)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            foreach (System.IO.FileSystemInfo entry in entries)
            {
                FileSystemItem item = null;
                if (entry is System.IO.DirectoryInfo)
                {
                    item = new LocalDirectoryItem((System.IO.DirectoryInfo)entry, Context);
                }
                if (entry is System.IO.FileInfo)
                {
                    item = new LocalFileItem((System.IO.FileInfo)entry, Context);
                }
                // An entry that is neither a DirectoryInfo nor a FileInfo adds a null item.
                items.Add(item);
            }
            return items.ToArray();
        }
    }
}
