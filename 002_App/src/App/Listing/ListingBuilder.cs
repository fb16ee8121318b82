/*
 * Turns a fixed array of remote entries into top-level download nodes under one local directory.
 * The constructor presets the checker to answer Yes without confirmation and to compare by Newer,
 * so the listed transfers run without prompting. BuildItems skips invalid or "." and ".." names.
 * It maps remote directories to FtpDirectoryItem and remote files to FtpFileItem, and each gets a
 * local path made from the local directory and the remote name.
 */
using System;
using App.Config;

namespace App.Listing
{
    class ListingBuilder : TransferTask
    {
        private MELVALOR.IO.FileSystemInfo[] remoteItems;
        private System.IO.DirectoryInfo localDirectory;

        public ListingBuilder(MELVALOR.IO.FileSystemInfo[] ftpInfos, System.IO.DirectoryInfo localDirectory, App.Encoding.FtpSiteSettings settings) : base(settings)
        {
            this.remoteItems = ftpInfos;
            this.localDirectory = localDirectory;

            this.Checker.Answer = Sync.OverwriteChecker.PromptAnswer.Yes;
            CompareOption = Sync.OverwriteChecker.CompareMode.Newer;
            this.Checker.Confirm = false;
        }
        public override App.Files2.FileNode[] BuildItems(MELVALOR.Net.FtpClient ftpClient)
        {
            System.Collections.Generic.List<App.Files2.FileNode> items = new System.Collections.Generic.List<App.Files2.FileNode>();

            foreach (MELVALOR.IO.FileSystemInfo tmp in remoteItems) {
                App.Files2.FileNode item = null;

                // Names with characters invalid for a local file name are skipped, so they never
                // reach the local file system.
                if (tmp.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1 || tmp.Name == "." || tmp.Name == "..") continue;

                if (tmp is MELVALOR.IO.DirectoryInfo) {
                    System.IO.DirectoryInfo sDir = new System.IO.DirectoryInfo(localDirectory.FullName + AppConstants.SystemSeparator + tmp.Name);
                    item = new App.Files2.FtpDirectoryItem((MELVALOR.IO.DirectoryInfo)tmp, sDir, this.Checker);
                }
                if (tmp is MELVALOR.IO.FileInfo) {
                    System.IO.FileInfo sFile = new System.IO.FileInfo(localDirectory.FullName + AppConstants.SystemSeparator + tmp.Name);
                    // The remote creation time is handed to the file item for optional timestamp
                    // syncing.
                    item = new App.Files2.FtpFileItem((MELVALOR.IO.FileInfo)tmp, sFile, tmp.CreationTime, this.Checker);
                }

                items.Add(item);
            }

            return items.ToArray();
        }
    }
}
