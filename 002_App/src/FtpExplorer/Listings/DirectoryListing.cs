/*
 * Builds download tasks that place the given remote entries directly inside one chosen local
 * directory. The constructor sets the context to no synchronisation, overwriting and no mirrored
 * deletes. GetItems turns each entry with a plain name into a DownloadDirectoryTask or
 * DownloadFileTask aimed at targetDirectory plus that name. IsPlainName is the filter that keeps
 * each local path a direct child of targetDirectory.
 */
using System.Collections.Generic;
using FtpExplorer.Items;
using Processing;
using Transfers;
using Utilities;

namespace FtpExplorer.Listings
{
    /// <summary>
    /// FTP サーバー上の項目を指定のローカルディレクトリへダウンロードする一覧を作成します。
    /// </summary>
    public class DirectoryListing : ItemListing
    {
        private MELVALOR.IO.FileSystemInfo[] entries;
        private System.IO.DirectoryInfo targetDirectory;

        public DirectoryListing(MELVALOR.IO.FileSystemInfo[] entries, System.IO.DirectoryInfo targetDirectory, TransferProfile profile)
            : base(profile)
        {
            this.entries = entries;
            this.targetDirectory = targetDirectory;
            Context.SyncMode = ProcessContext.SyncPolicy.None;
            OverwriteMode = ProcessContext.OverwritePolicy.Overwrite;
            Context.MirrorDeletes = false;
        }

        public override FileSystemItem[] GetItems(MELVALOR.Net.FtpClient client)
        {
            List<FileSystemItem> items = new List<FileSystemItem>();
            foreach (MELVALOR.IO.FileSystemInfo entry in entries)
            {
                // Entries whose names fail IsPlainName are dropped without notice, so the result
                // can be shorter than entries.
                if (!IsPlainName(entry.Name))
                {
                    continue;
                }
                FileSystemItem item = null;
                if (entry is MELVALOR.IO.DirectoryInfo)
                {
                    System.IO.DirectoryInfo localDirectory = new System.IO.DirectoryInfo(
                        string.Concat(targetDirectory.FullName, PathChars.LocalSeparator, entry.Name));
                    item = new DownloadDirectoryTask((MELVALOR.IO.DirectoryInfo)entry, localDirectory, Context);
                }
                if (entry is MELVALOR.IO.FileInfo)
                {
                    System.IO.FileInfo localFile = new System.IO.FileInfo(
                        string.Concat(targetDirectory.FullName, PathChars.LocalSeparator, entry.Name));
                    // The file task also receives the remote entry's CreationTime.
                    item = new DownloadFileTask((MELVALOR.IO.FileInfo)entry, localFile, entry.CreationTime, Context);
                }
                // An entry that is neither a DirectoryInfo nor a FileInfo leaves item null, and
                // that null is still added.
                items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>
        /// 名前がディレクトリ区切りや親ディレクトリ参照を含まない単独の名前かどうかを返します。
        /// </summary>
        private static bool IsPlainName(string name)
        {
            // For example "..", "a/b", "a\b" and, on Windows, "C:x" are rejected while
            // "report.txt" passes; the check uses the platform's directory, alternate and volume
            // separator characters.
            return !string.IsNullOrEmpty(name) && name != "." && name != ".."
                && name.IndexOfAny(new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.VolumeSeparatorChar }) < 0;
        }
    }
}
