using System;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using i;
using j;
namespace FtpItems {
    /// <summary>ローカルのファイルを削除する処理を表します。</summary>
    public class LocalFileDeleteNode : FileNode {
        /// <summary>対象のファイル情報</summary>
        private System.IO.FileInfo file;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Local;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return 0;}}
        /// <summary>初期化をします。</summary>
        /// <param name="targetFile">対象のファイル情報</param>
        public LocalFileDeleteNode(System.IO.FileInfo targetFile, TransferContext field) : base(field) {
            // Nothing is checked here; a file gone by execution time makes Delete do nothing.
            this.file = targetFile;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return string.Empty;}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{return this.file.Directory.FullName;}}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return null;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return this.file;}}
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
            // FileInfo.Delete raises no error when the file no longer exists.
            this.file.Delete();
            this.message = "ファイルを削除しました。";
        }
    }
}
