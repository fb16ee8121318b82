/*
 * Lists one remote directory. Execute builds a DirectoryInfo for the stored path on the given
 * client and stores its subdirectories and files. Directories and Files stay null until Execute
 * has run. retryCount is not stored, and the base receives the index and a fixed 10000.
 */
using App.Connections;

namespace App.Session
{
    public class ListDirectoryTask : App.Tasks.TransferJob
    {
        private string directoryPath;
        private MELVALOR.IO.DirectoryInfo[] directories;
        private MELVALOR.IO.FileInfo[] files;

        public string DirectoryPath { get { return directoryPath; } }
        public MELVALOR.IO.DirectoryInfo[] Directories { get { return directories; } }
        public MELVALOR.IO.FileInfo[] Files { get { return files; } }

        public override bool IsRunning { get { return true; } }
        public override Attributes Options { get { return Attributes.ListDirectory; } }
        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }
        public ListDirectoryTask(string targetRelativePath, int index, int retryCount) : base(index, 10000)
        {
            this.directoryPath = targetRelativePath;
        }
        protected override void Execute(MELVALOR.Net.FtpClient ftpClient)
        {
            MELVALOR.IO.DirectoryInfo directory = new MELVALOR.IO.DirectoryInfo(ftpClient, this.directoryPath);
            // Directories and files come from two separate listing calls, so each reflects the
            // server state at the moment of its own call.
            this.directories = directory.GetDirectories();
            this.files = directory.GetFiles();
        }
        public override void Discard() { }
    }
}
