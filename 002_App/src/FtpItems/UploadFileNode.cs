/*
 * Uploads one local file to a server path, optionally converting its text encoding first.
 * ExecuteOn rebinds the remote file to the client it runs on, records the local length as Size,
 * sets the transfer type from the shared context, and asks the context for an upload encoding.
 * When the converter reports a code page different from that encoding, the converter's output
 * stream is uploaded; otherwise the local file is sent by path. Afterwards a PermissionItem child
 * is created when the context returns a permission. IsQueued is true here, the only such case
 * among these node types.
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
    /// <summary>ファイルをアップロードする処理を表します。</summary>
    public class UploadFileNode : FileNode {
        /// <summary>転送先のファイル情報</summary>
        private MELVALOR.IO.FileInfo remoteFile;
        /// <summary>転送元のファイル情報</summary>
        private System.IO.FileInfo localFile;
        /// <summary>ファイルサイズ</summary>
        private long size;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Upload;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return true;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return this.size;}}
        /// <summary>初期化をします。</summary>
        /// <param name="sourceFile">転送元のファイル情報</param>
        /// <param name="targetFile">転送先のファイル情報</param>
        public UploadFileNode(MELVALOR.IO.FileInfo sourceFile, System.IO.FileInfo targetFile, TransferContext field) : base(field) {
            // The first argument is the server file and the second the local file, despite the
            // parameter names.
            this.remoteFile = sourceFile;
            this.localFile = targetFile;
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
        public override NodeStatus Status{get{return NodeStatus.Uploaded;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return false;}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            #region 実行元
            // The remote file is rebuilt from its full path when bound to a different client, so
            // the upload goes over ftpClient.
            if (this.remoteFile.FtpClient != ftpClient) {
                this.remoteFile = new MELVALOR.IO.FileInfo(ftpClient, this.remoteFile.FullName);
            }
            // Size comes from the local file, the source of the upload, and is 0 until the node
            // runs.
            this.size = this.localFile.Length;
            this.remoteFile.TransferType = this.field.GetTransferType(this.remoteFile);
            // A null encoding skips conversion and uploads the raw bytes.
            Encoding encording = this.field.GetEncordingForUpload(this.remoteFile);
            #endregion
            #region 実行先
            if (encording != null) {
                // The converter is built from the local path and the target encoding. Its reported
                // code page decides whether converted data is sent.
                TextEncodingConverter decoder = new TextEncodingConverter(this.localFile.FullName, encording);
                Encoding remoteEncording = Encoding.GetEncoding(decoder.DetectedCodePage);
                // When the two differ, the message names the reported encoding first and the
                // target encoding second.
                if (remoteEncording != encording) {
                    this.remoteFile.ReadFrom(decoder.ConvertedStream);
                    this.message = "ファイルをアップロードしました。[ " + Encoding.GetEncoding(decoder.DetectedCodePage).EncodingName + " -> " + encording.EncodingName + " ]";
                }
                else {
                    // Equal encodings mean no conversion, and the file is sent unchanged by path,
                    // the same as in the no-encoding case.
                    this.remoteFile.ReadFrom(this.localFile.FullName);
                    this.message = "ファイルをアップロードしました。";
                }
            }
            else {
                this.remoteFile.ReadFrom(this.localFile.FullName);
                this.message = "ファイルをアップロードしました。";
            }
            // The permission child is created only after the content upload returns, so it applies
            // to a file that now exists on the server. children is not assigned when no permission
            // is returned.
            MELVALOR.IO.Permission permission = this.field.GetPermission(this.remoteFile);
            if (permission != null) {
                this.children = new FileNode[]{new PermissionItem(this.remoteFile, permission, this.field)};
            }
            #endregion
        }
    }
}
