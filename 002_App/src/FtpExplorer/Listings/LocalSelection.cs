/*
 * Builds download tasks that mirror remote entries to the matching place under the profile's
 * LocalRoot. HasParentReference checks each entry's FullName first and skips it if any segment
 * below RemoteRoot is "..". Each remaining entry is mapped by ToLocalPath and wrapped as a
 * DownloadDirectoryTask or DownloadFileTask. Both helpers cut the first RemoteRoot.Length
 * characters off the path, so every FullName must begin with RemoteRoot.
 */
using System.Collections.Generic;
using FtpExplorer.Items;
using Transfers;
using Utilities;

namespace FtpExplorer.Listings
{
    /// <summary>
    /// FTP サーバー上の項目をローカルへダウンロードする一覧を作成します。
    /// </summary>
    public class LocalSelection : ItemListing
    {
        private MELVALOR.IO.FileSystemInfo[] entries;

        public LocalSelection(MELVALOR.IO.FileSystemInfo[] entries, TransferProfile profile) : base(profile)
        {
            this.entries = entries;
        }

        public LocalSelection(MELVALOR.IO.FileSystemInfo entry, TransferProfile profile)
            : this(new MELVALOR.IO.FileSystemInfo[] { entry }, profile)
        {
        }

        public override FileSystemItem[] GetItems(MELVALOR.Net.FtpClient client)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            foreach (MELVALOR.IO.FileSystemInfo entry in entries)
            {
                // Skipping these entries keeps a ".." segment from lifting the mapped local path
                // above LocalRoot.
                if (HasParentReference(entry.FullName))
                {
                    continue;
                }
                FileSystemItem item = null;
                if (entry is MELVALOR.IO.DirectoryInfo)
                {
                    System.IO.DirectoryInfo localDirectory = new System.IO.DirectoryInfo(ToLocalPath(entry.FullName));
                    item = new DownloadDirectoryTask((MELVALOR.IO.DirectoryInfo)entry, localDirectory, Context);
                }
                if (entry is MELVALOR.IO.FileInfo)
                {
                    System.IO.FileInfo localFile = new System.IO.FileInfo(ToLocalPath(entry.FullName));
                    item = new DownloadFileTask((MELVALOR.IO.FileInfo)entry, localFile, entry.CreationTime, Context);
                }
                items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>
        /// サーバー上のパスのルート以下に親ディレクトリ参照が含まれるかどうかを返します。
        /// </summary>
        private bool HasParentReference(string remotePath)
        {
            // Only the part after RemoteRoot is checked; a FullName shorter than RemoteRoot makes
            // Substring throw ArgumentOutOfRangeException.
            string relative = remotePath.Substring(Profile.RemoteRoot.Length);
            // Both slash kinds are split on, so a/../b and a\..\b are both caught, while a segment
            // such as ..x is not treated as a parent reference.
            foreach (string segment in relative.Split('/', '\\'))
            {
                if (segment == "..")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// サーバー上のパスを対応するローカルのパスに変換します。
        /// </summary>
        protected string ToLocalPath(string remotePath)
        {
            string path = remotePath.Substring(Profile.RemoteRoot.Length);
            path = path.Replace(PathChars.RemoteSeparator, PathChars.LocalSeparator);
            path = string.Concat(Profile.LocalRoot, PathChars.LocalSeparator, path);
            string single = PathChars.LocalSeparator.ToString();
            string doubled = string.Concat(single, single);
            // A LocalRoot such as \\server\share begins with a doubled separator that the loop
            // would cut to one, so this flag records it and one separator is put back below.
            bool isUnc = path.StartsWith(doubled);
            // Replace makes one pass, so three separators in a row become two and the loop
            // repeats. Example with RemoteRoot /pub, LocalRoot C:\data and separators / and \:
            // /pub/a/b.txt becomes /a/b.txt, then \a\b.txt, then C:\data\\a\b.txt, and finally
            // C:\data\a\b.txt.
            while (path.IndexOf(doubled) != -1)
            {
                path = path.Replace(doubled, single);
            }
            if (isUnc)
            {
                path = string.Concat(single, path);
            }
            return path;
        }
    }
}
