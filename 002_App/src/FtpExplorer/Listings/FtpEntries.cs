/*
 * Wraps remote entries as FtpDirectoryItem or FtpFileItem objects that share this listing's
 * Context, keeping input order. It does no path mapping or transfer, and GetItems does not use its
 * client argument.
 */
using System.Collections.Generic;
using FtpExplorer.Items;
using Transfers;

namespace FtpExplorer.Listings
{
    /// <summary>
    /// FTP サーバー上の項目の一覧を作成します。
    /// </summary>
    public class FtpEntries : ItemListing
    {
        private MELVALOR.IO.FileSystemInfo[] entries;

        public FtpEntries(MELVALOR.IO.FileSystemInfo[] entries, TransferProfile profile) : base(profile)
        {
            this.entries = entries;
        }

        /// <summary>
        /// Wraps the single entry in a one-element array so both constructors share one field.
        /// </summary>
        public FtpEntries(MELVALOR.IO.FileSystemInfo entry, TransferProfile profile)
            : this(new MELVALOR.IO.FileSystemInfo[] { entry }, profile)
        {
        }

        public override FileSystemItem[] GetItems(MELVALOR.Net.FtpClient client)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            foreach (MELVALOR.IO.FileSystemInfo entry in entries)
            {
                FileSystemItem item = null;
                if (entry is MELVALOR.IO.DirectoryInfo)
                {
                    item = new FtpDirectoryItem((MELVALOR.IO.DirectoryInfo)entry, Context);
                }
                if (entry is MELVALOR.IO.FileInfo)
                {
                    item = new FtpFileItem((MELVALOR.IO.FileInfo)entry, Context);
                }
                // An entry of neither type adds a null item.
                items.Add(item);
            }
            return items.ToArray();
        }
    }
}
