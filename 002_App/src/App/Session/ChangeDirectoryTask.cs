using App.Connections;

namespace App.Session
{
    /// <summary>
    /// Job that carries a target folder path; retryCount is accepted but not stored.
    /// </summary>
    public class ChangeDirectoryTask : App.Tasks.TransferJob
    {
        private string targetPath;

        public string TargetPath { get { return targetPath; } }

        public override bool IsRunning { get { return true; } }
        public override Attributes Options { get { return Attributes.ChangeDirectory; } }
        public override bool IsPaused { get { return false; } }
        public override long TotalBytes { get { return 0; } }

        /// <summary>
        /// Base is given the index and a fixed 10000.
        /// </summary>
        public ChangeDirectoryTask(string folderPath, int index, int retryCount) : base(index, 10000)
        {
            this.targetPath = folderPath;
        }
        /// <summary>
        /// Only carries the path; nothing is sent to the server.
        /// </summary>
        protected override void Execute(MELVALOR.Net.FtpClient ftpClient) { }
        public override void Discard() { }
    }
}
