/*
 * Downloads one server file into a local file as a leaf node of a transfer tree, then sets the
 * local file's creation, access and write times to the creation time given at construction.
 * ExecuteOn first rebinds the remote file to the client it runs on, records its length as Size and
 * sets its transfer type from the shared context. When the context supplies an encoding for the
 * file, the whole file is buffered in memory and may be swapped for the converter's output before
 * it is written. Otherwise the file is copied straight to the local path. The outcome text is left
 * in the inherited message field.
 */
using System;
using System.IO;
using System.Text;
using MELVALOR.Net;
using MELVALOR.IO;
using ad;
using i;
using j;
namespace FtpItems {
    /// <summary>ファイルをダウンロードする処理を表します。</summary>
    public class DownloadFileNode : FileNode {
        /// <summary>転送元のファイル情報</summary>
        private MELVALOR.IO.FileInfo remoteFile;
        /// <summary>転送先のファイル情報</summary>
        private System.IO.FileInfo localFile;
        /// <summary>作成日時</summary>
        private DateTime creationTime;
        /// <summary>ファイルサイズ</summary>
        private long size;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Download;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return true;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return this.size;}}
        /// <summary>初期化をします。</summary>
        /// <param name="sourceFile">転送元のファイル情報</param>
        /// <param name="targetFile">転送先のファイル情報</param>
        /// <param name="creationTime">作成日時</param>
        public DownloadFileNode(MELVALOR.IO.FileInfo sourceFile, System.IO.FileInfo targetFile, DateTime creationTime, TransferContext field) : base(field) {
            // Both file objects are kept as given. The remote one is replaced in ExecuteOn when
            // the node runs on a client other than the one it was created with.
            this.remoteFile = sourceFile;
            this.localFile = targetFile;
            // This time is written to all three local timestamps after the transfer, so the local
            // copy carries the time passed in here and not the time of the download.
            this.creationTime = creationTime;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return this.field.Settings.GetPath(this.remoteFile.Directory);}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{return this.localFile.Directory.FullName;}}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return this.remoteFile;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return this.localFile;}}
        /// <summary>操作対象の FileSystemInfo の Name を取得します。</summary>
        public override string Name{get{return this.remoteFile.Name;}}
        /// <summary>操作対象の FileSystemInfo の型を取得します。</summary>
        public override NodeAction Action{get{return NodeAction.File;}}
        /// <summary>この処理の作業結果を取得します。</summary>
        public override NodeStatus Status{get{return NodeStatus.Downloaded;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return false;}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            #region 実行元
            // A FileInfo is bound to the client it was built with. When the node runs on another
            // client, a new one is built from the same full path so that Length, the transfer and
            // later calls go over the client passed in.
            if (this.remoteFile.FtpClient != ftpClient) {
                this.remoteFile = new MELVALOR.IO.FileInfo(ftpClient, this.remoteFile.FullName);
            }
            // Size is only known once the node runs. Before that it stays 0, even though HasSize
            // is true.
            this.size = this.remoteFile.Length;
            this.remoteFile.TransferType = this.field.GetTransferType(this.remoteFile);
            // A null encoding means no text conversion, and the else branch below copies the bytes
            // unchanged.
            Encoding remoteEncording = this.field.GetEncording(this.remoteFile);
            #endregion
            #region 実行先
            if (remoteEncording != null) {
                // The whole file is read into memory so the converter can work on it, which needs
                // memory equal to the file's size.
                MemoryStream memoryStream = new MemoryStream();
                this.remoteFile.WriteTo(memoryStream);
                // Writing leaves the position at the end of the buffer, so it is rewound to let
                // reading start at the first byte.
                memoryStream.Position = 0;
                TextEncodingConverter decoder = new TextEncodingConverter(memoryStream, remoteEncording);
                Encoding localEncording = Encoding.GetEncoding(decoder.DetectedCodePage);
                string message;
                // When the code page reported by the converter differs from the configured
                // encoding, the converted stream replaces the buffer. The message then names the
                // reported encoding first and the configured one second.
                if (localEncording != remoteEncording) {
                    // If ConvertedStream is not a MemoryStream, this cast throws
                    // InvalidCastException. From here on only the converted buffer is referenced
                    // and closed.
                    memoryStream = (MemoryStream)decoder.ConvertedStream;
                    message = "ファイルをダウンロードしました。[ " + Encoding.GetEncoding(decoder.DetectedCodePage).EncodingName + " -> " + remoteEncording.EncodingName + " ]";
                }
                else {
                    message = "ファイルをダウンロードしました。";
                }
                // FileMode.Create truncates an existing local file, so an earlier copy is replaced
                // entirely.
                FileStream fileStream = new FileStream(this.localFile.FullName, FileMode.Create, FileAccess.Write);
                try {
                    // MemoryStream.WriteTo writes the whole buffer regardless of Position, so the
                    // converted stream's position does not matter here.
                    memoryStream.WriteTo(fileStream);
                }
                finally {
                    // Both streams are closed even when writing throws, which releases the local
                    // file handle.
                    memoryStream.Close();
                    fileStream.Close();
                }
                // message is only assigned after a successful write. A failure leaves it as it
                // was.
                this.message = message;
            }
            else {
                // Without an encoding the file goes from the server to the local path with no
                // in-memory buffer.
                this.remoteFile.CopyTo(this.localFile.FullName, true);
                this.message = "ファイルをダウンロードしました。";
            }
            // The timestamps are set after the content is written, because writing the file would
            // itself update the last write and access times.
            File.SetCreationTime(this.localFile.FullName, this.creationTime);
            File.SetLastAccessTime(this.localFile.FullName, this.creationTime);
            File.SetLastWriteTime(this.localFile.FullName, this.creationTime);
            #endregion
        }
    }
}
