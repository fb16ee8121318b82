/*
 * Builds, from one set of local sources, copy tasks into a local folder and upload tasks to a
 * remote folder. Either destination is optional: a null localDir or remoteDir skips that half.
 * GetItems returns the local copies first and the uploads after them. The upload half is delegated
 * to an UploadListing set to overwrite and to compare by date.
 */
using System.Collections.Generic;
using FtpExplorer.Items;
using Processing;
using Transfers;

namespace FtpExplorer.Listings
{
    /// <summary>
    /// ローカルの項目をローカルとサーバーの両方へ転送する一覧を作成します。
    /// </summary>
    public class LocalListing : ItemListing
    {
        private System.IO.FileSystemInfo[] sources;
        private string localDir;
        private string remoteDir;

        public LocalListing(System.IO.FileSystemInfo[] sources, string localDir, string remoteDir, TransferProfile profile)
            : base(profile)
        {
            this.sources = sources;
            this.localDir = localDir;
            this.remoteDir = remoteDir;
        }

        public override FileSystemItem[] GetItems(MELVALOR.Net.FtpClient client)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            // With both directories null the result is an empty array.
            if (localDir != null)
            {
                items.AddRange(CreateLocalItems());
            }
            if (remoteDir != null)
            {
                items.AddRange(CreateRemoteItems(client));
            }
            return items.ToArray();
        }

        private FileSystemItem[] CreateRemoteItems(MELVALOR.Net.FtpClient client)
        {
            // Passing remoteDir explicitly makes the nested listing map each source to remoteDir
            // plus its name instead of through ToRemotePath.
            ItemListing listing = new UploadListing(sources, remoteDir, Profile);
            listing.OverwriteMode = ProcessContext.OverwritePolicy.Overwrite;
            listing.CompareMode = ProcessContext.ComparePolicy.ByDate;
            return listing.BuildItems(client);
        }

        private FileSystemItem[] CreateLocalItems()
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            foreach (System.IO.FileSystemInfo source in sources)
            {
                FileSystemItem item = null;
                if (source is System.IO.DirectoryInfo)
                {
                    // The name is appended without a separator, so localDir must end in one:
                    // D:\backup\ plus a.txt gives D:\backup\a.txt, while D:\backup would give
                    // D:\backupa.txt.
                    System.IO.DirectoryInfo destination = new System.IO.DirectoryInfo(string.Concat(localDir, source.Name));
                    item = new LocalDirectoryTask((System.IO.DirectoryInfo)source, destination, Context);
                }
                if (source is System.IO.FileInfo)
                {
                    System.IO.FileInfo destination = new System.IO.FileInfo(string.Concat(localDir, source.Name));
                    // Files become CopyFileTask and directories LocalDirectoryTask, each from the
                    // source to its destination on this listing's Context.
                    item = new CopyFileTask((System.IO.FileInfo)source, destination, Context);
                }
                items.Add(item);
            }
            return items.ToArray();
        }
    }
}
