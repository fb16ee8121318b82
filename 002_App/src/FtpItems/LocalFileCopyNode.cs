/*
 * Copies one local file to another local path, replacing any existing target, and then sets the
 * target's creation, last access and last write times to the current time. Size becomes the source
 * length once the node runs, although HasSize reports false.
 */
using System;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using i;
using j;
namespace FtpItems {
    /// <summary>ファイルをコピーする処理を表します。</summary>
    public class LocalFileCopyNode : FileNode {
        /// <summary>転送元のファイル情報</summary>
        private System.IO.FileInfo sourceFile;
        /// <summary>転送先のファイル情報</summary>
        private System.IO.FileInfo targetFile;
        /// <summary>ファイルサイズ</summary>
        private long size;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Local;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return this.size;}}
        /// <summary>初期化をします。</summary>
        /// <param name="sourceFile">転送元のファイル情報</param>
        /// <param name="targetFile">転送先のファイル情報</param>
        public LocalFileCopyNode(System.IO.FileInfo sourceFile, System.IO.FileInfo targetFile, TransferContext field) : base(field) {
            // Both file objects are kept as given. Nothing is checked until ExecuteOn runs.
            this.sourceFile = sourceFile;
            this.targetFile = targetFile;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return string.Empty;}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{return this.targetFile.Directory.FullName;}}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return null;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return this.targetFile;}}
        /// <summary>操作対象の FileSystemInfo の Name を取得します。</summary>
        public override string Name{get{return this.sourceFile.Name;}}
        /// <summary>操作対象の FileSystemInfo の型を取得します。</summary>
        public override NodeAction Action{get{return NodeAction.File;}}
        /// <summary>この処理の作業結果を取得します。</summary>
        public override NodeStatus Status{get{return NodeStatus.Copied;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return false;}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            #region 実行元
            // Length is read before the copy. It throws FileNotFoundException if the source is
            // gone, so no copy is attempted in that case.
            this.size = this.sourceFile.Length;
            #endregion
            #region 実行先
            // The true argument lets CopyTo replace a file already at the target path. Without it,
            // an existing target would make the copy throw IOException.
            this.sourceFile.CopyTo(this.targetFile.FullName, true);
            // The three timestamps come from three separate reads of DateTime.Now, so they can
            // differ slightly. They are set after the copy so that the copy itself cannot replace
            // them.
            File.SetCreationTime(this.targetFile.FullName, DateTime.Now);
            File.SetLastAccessTime(this.targetFile.FullName, DateTime.Now);
            File.SetLastWriteTime(this.targetFile.FullName, DateTime.Now);
            // The message is set only when the copy and all three timestamp updates have
            // succeeded.
            this.message = "ファイルをコピーしました。";
            #endregion
        }
    }
}
