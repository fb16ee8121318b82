/*
 * Execute rebinds the remote file to the current client and records its size. It then takes the
 * transfer type and connection mode from the checker. The file is saved either by a direct copy or
 * through an in-memory buffer that may re-encode the text. Afterwards, the remote creation time
 * can be written onto the local file. Prefix receives a status message that notes any non-default
 * connection mode and any encoding change.
 */
using System;
using MELVALOR.IO;
using MELVALOR.Net;
using App.Config;
using App.Connections;
using App.Files;

namespace App.Files2
{
    /// <summary>
    /// Download item for one remote file; the local path comes from the parent listing, and Execute
    /// overwrites it, recycling the old copy first when the checker asks for that.
    /// </summary>
    class FtpFileItem : FileNode
    {
        private FileInfo remoteFile;
        private System.IO.FileInfo localFile;
        private DateTime remoteCreationTime;
        /// <summary>
        /// Stays 0 until Execute reads the remote length, so Size reports 0 before a run.
        /// </summary>
        private long size;

        public override Attributes Options { get { return Attributes.Remote; } }
        public override bool IsDirectory { get { return false; } }
        public override bool IsReadOnly { get { return true; } }
        public override long Size { get { return size; } }
        public override string Description { get { return remoteFile.FullName; } }
        public override bool IsPaused { get { return true; } }
        public override long TotalBytes { get { return remoteFile.Length; } }

        public FtpFileItem(FileInfo ftpFile, System.IO.FileInfo systemFileInfo, DateTime ftpFileCreatedTime, Sync.OverwriteChecker checker)
            :base(checker)
        {
            this.remoteFile = ftpFile;
            this.localFile = systemFileInfo;
            this.remoteCreationTime = ftpFileCreatedTime;
        }

        #region 各種ファイルシステム情報の表現内容
        public override bool IsRunning { get { return true; } }
        public override string FullPath { get { return Checker.Settings.ToLocalPath(remoteFile.Directory); } }
        public override string Name { get { return localFile.Directory.FullName; } }
        public override FileSystemInfo RemoteInfo { get { return remoteFile; } }
        public override System.IO.FileSystemInfo LocalInfo { get { return localFile; } }
        public override string DisplayName { get { return remoteFile.Name; } }
        #endregion

        #region アクセス
        public override ItemKind Kind { get { return ItemKind.File; } }
        public override ItemStatus Status { get { return ItemStatus.Downloaded; } }
        public override ItemStatus Access { get { return ItemStatus.Downloaded; } }
        public override bool IsHidden { get { return false; } }

        protected override void Execute(FtpClient ftpClient)
        {
            // Rebinding with the same full path keeps the transfer on the connection that is
            // actually running it.
            if (this.remoteFile.FtpClient != ftpClient) this.remoteFile = new FileInfo(ftpClient, this.remoteFile.FullName);
            this.size = this.remoteFile.Length;
            this.remoteFile.TransferType = Checker.GetTransferType(this.remoteFile);
            this.remoteFile.ConnectionMode = Checker.GetConnectionMode(this.ConnectionSetting);
            string modeMessage = string.Empty;
            // A note is added only for an explicit mode that differs from the site default. For
            // example, with a site set to Passive and this file set to Active, the Active note is
            // appended; Auto adds nothing.
            if (this.remoteFile.ConnectionMode != ConnectionModes.Auto && this.remoteFile.ConnectionMode != Checker.Settings.ConnectionMode) {
                switch (this.remoteFile.ConnectionMode) {
                    case ConnectionModes.Active: modeMessage = "(Activeモードで処理しました)"; break;
                    case ConnectionModes.Passive: modeMessage = "(Passiveモードで処理しました)"; break;
                }
            }
            // The old local copy goes to the recycle bin before being overwritten, but only when
            // the checker asks for it for Downloaded access.
            if (this.localFile.Exists && Checker.ShouldRecycle(this.Access)) App.Shell.FileOperations.Recycle(this.localFile.FullName, IntPtr.Zero);
            System.Text.Encoding encoding = Checker.GetConvertEncoding(remoteFile);
            // A null encoding means no conversion, so the remote file is copied straight over any
            // existing local file.
            if (encoding == null) {
                this.remoteFile.CopyTo(this.localFile.FullName, true);
                this.Prefix = "ファイルをダウンロードしました。" + modeMessage;
            }
            else {
                System.IO.MemoryStream buffer = new System.IO.MemoryStream();

                // The whole file is held in memory. Position is reset to 0 so the decoder reads
                // from the start.
                this.remoteFile.WriteTo(buffer);
                buffer.Position = 0;
                DecodedFile decoder = new DecodedFile(buffer, encoding);

                // decoder.Text is passed to Encoding.GetEncoding as an encoding name, giving the
                // detected source encoding.
                System.Text.Encoding detectedEncoding = System.Text.Encoding.GetEncoding(decoder.Text);
                string message;
                // When the detected encoding differs, the converted stream replaces the raw buffer
                // and the message records "source -> target". Otherwise the original bytes are
                // written unchanged.
                if (detectedEncoding != encoding) {
                    buffer = (System.IO.MemoryStream)decoder.ContentStream;
                    message = "ファイルをダウンロードしました。" + modeMessage + "[ "
                        + System.Text.Encoding.GetEncoding(decoder.Text).EncodingName + " -> "
                        + encoding.EncodingName + " ]";
                }
                else message = "ファイルをダウンロードしました。" + modeMessage;

                // FileMode.Create truncates an existing file, so the old contents never survive
                // past the written length.
                System.IO.FileStream output = new System.IO.FileStream(this.localFile.FullName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                try {
                    buffer.WriteTo(output);
                }
                finally {
                    buffer.Close();
                    output.Close();
                }
                this.Prefix = message;
            }
            // All three local timestamps are set to the remote creation time, not to the download
            // time.
            if (Checker.Settings.SyncFileTimeStampDown) {
                System.IO.File.SetCreationTime(localFile.FullName, this.remoteCreationTime);
                System.IO.File.SetLastAccessTime(localFile.FullName, this.remoteCreationTime);
                System.IO.File.SetLastWriteTime(localFile.FullName, this.remoteCreationTime);
            }
        }
        #endregion

        #region ローカルファイルに対する残り操作
        public override void Discard()
        {
            // Discard removes the downloaded local file if it exists.
            if(this.localFile.Exists) this.localFile.Delete();
        }
        #endregion
    }
}
