/*
 * Builds upload tasks that send local files and directories to the FTP server as UploadFileTask or
 * UploadDirectoryTask objects bound to the given client. Without a remoteDirectory, ToRemotePath
 * maps each source's local path from LocalRoot to RemoteRoot. With one, the remote path is
 * remoteDirectory followed by the source name. All four constructors end in the
 * array-and-directory form, with null meaning no remoteDirectory.
 */
using System.Collections.Generic;
using FtpExplorer.Items;
using Transfers;
using Utilities;

namespace FtpExplorer.Listings
{
    /// <summary>
    /// ローカルの項目を FTP サーバーへアップロードする一覧を作成します。
    /// </summary>
    public class UploadListing : ItemListing
    {
        private System.IO.FileSystemInfo[] sources;
        /// <summary>
        /// Null selects root mapping; otherwise names are appended to it without a separator, so it
        /// must end with the remote separator.
        /// </summary>
        private string remoteDirectory;

        public UploadListing(System.IO.FileSystemInfo source, TransferProfile profile)
            : this(new System.IO.FileSystemInfo[] { source }, (string)null, profile)
        {
        }

        public UploadListing(System.IO.FileSystemInfo source, string remoteDirectory, TransferProfile profile)
            : this(new System.IO.FileSystemInfo[] { source }, remoteDirectory, profile)
        {
        }

        public UploadListing(System.IO.FileSystemInfo[] sources, TransferProfile profile)
            : this(sources, (string)null, profile)
        {
        }

        public UploadListing(System.IO.FileSystemInfo[] sources, string remoteDirectory, TransferProfile profile)
            : base(profile)
        {
            this.sources = sources;
            this.remoteDirectory = remoteDirectory;
        }

        public override FileSystemItem[] GetItems(MELVALOR.Net.FtpClient client)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            foreach (System.IO.FileSystemInfo source in sources)
            {
                string remotePath;
                if (remoteDirectory == null)
                {
                    remotePath = ToRemotePath(source.FullName);
                }
                else
                {
                    remotePath = string.Concat(remoteDirectory, source.Name);
                }
                FileSystemItem item = null;
                if (source is System.IO.DirectoryInfo)
                {
                    // Remote objects are created on the client passed in, so each task acts over
                    // that connection.
                    MELVALOR.IO.DirectoryInfo remote = new MELVALOR.IO.DirectoryInfo(client, remotePath);
                    item = new UploadDirectoryTask(remote, (System.IO.DirectoryInfo)source, Context);
                }
                if (source is System.IO.FileInfo)
                {
                    MELVALOR.IO.FileInfo remote = new MELVALOR.IO.FileInfo(client, remotePath);
                    item = new UploadFileTask(remote, (System.IO.FileInfo)source, Context);
                }
                // A source of neither type adds a null item.
                items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>
        /// ローカルのパスを対応するサーバー上のパスに変換します。
        /// </summary>
        protected string ToRemotePath(string localPath)
        {
            // localPath must begin with LocalRoot; a path shorter than LocalRoot makes Substring
            // throw ArgumentOutOfRangeException.
            string path = localPath.Substring(Profile.LocalRoot.Length);
            path = path.Replace(PathChars.LocalSeparator, PathChars.RemoteSeparator);
            path = string.Concat(Profile.RemoteRoot, PathChars.RemoteSeparator, path);
            string single = PathChars.RemoteSeparator.ToString();
            string doubled = string.Concat(single, single);
            // Runs of separators collapse over repeated passes. With LocalRoot C:\data and
            // RemoteRoot /pub, C:\data\a\b.txt becomes \a\b.txt, then /a/b.txt, then /pub//a/b.txt
            // and finally /pub/a/b.txt; unlike ToLocalPath, no leading double separator is
            // restored.
            while (path.IndexOf(doubled) != -1)
            {
                path = path.Replace(doubled, single);
            }
            return path;
        }
    }
}
