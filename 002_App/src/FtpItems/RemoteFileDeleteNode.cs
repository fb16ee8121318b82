/*
 * Deletes one file on the server. When run, the node rebinds the file to the given client if
 * needed and deletes it. Its status is always Deleted, and it has no local side, so LocalInfo is
 * null and LocalParentPath is empty.
 */
using System;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using i;
using j;
namespace FtpItems {
    /// <summary>サーバー上のファイルを削除する処理を表します。</summary>
    public class RemoteFileDeleteNode : FileNode {
        /// <summary>対象のファイル情報</summary>
        private MELVALOR.IO.FileInfo file;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Download;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return 0;}}
        /// <summary>初期化をします。</summary>
        /// <param name="targetFile">対象のファイル情報</param>
        public RemoteFileDeleteNode(MELVALOR.IO.FileInfo targetFile, TransferContext field) : base(field) {
            // The file object may belong to the client used for listing. It is replaced in
            // ExecuteOn when the node runs on a different one.
            this.file = targetFile;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return this.field.Settings.GetPath(this.file.Directory);}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{return string.Empty;}}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return this.file;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return null;}}
        /// <summary>操作対象の FileSystemInfo の Name を取得します。</summary>
        public override string Name{get{return this.file.Name;}}
        /// <summary>操作対象の FileSystemInfo の型を取得します。</summary>
        public override NodeAction Action{get{return NodeAction.File;}}
        /// <summary>この処理の作業結果を取得します。</summary>
        public override NodeStatus Status{get{return NodeStatus.Deleted;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return false;}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            #region 実行元
            // A client other than the one the file was created with triggers a rebuild from
            // FullName, so the delete goes over ftpClient.
            if (this.file.FtpClient != ftpClient) {
                this.file = new MELVALOR.IO.FileInfo(ftpClient, this.file.FullName);
            }
            #endregion
            #region 実行先
            // If Delete throws, message is not set and the exception leaves ExecuteOn.
            this.file.Delete();
            this.message = "ファイルを削除しました。";
            #endregion
        }
    }
}
