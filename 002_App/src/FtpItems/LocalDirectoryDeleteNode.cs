/*
 * Either lists or removes a local directory, depending on HasPermission from the shared context.
 * When HasPermission is true, ExecuteOn deletes nothing: it creates a LocalDirectoryDeleteNode for
 * each subdirectory and a LocalFileDeleteNode for each file, and marks itself Listed. When it is
 * false, the whole directory is deleted recursively in one call and the node is marked Deleted.
 * Contents are enumerated only when the node runs.
 */
using System;
using System.Collections;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using i;
using j;
namespace FtpItems {
    /// <summary>ファイルシステムからディレクトリ情報を取得する処理を表します。</summary>
    public class LocalDirectoryDeleteNode : FileNode {
        /// <summary>対象のディレクトリ情報</summary>
        private System.IO.DirectoryInfo directory;
        /// <summary>この処理の作業結果</summary>
        private NodeStatus status;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Local;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return 0;}}
        /// <summary>初期化をします。</summary>
        /// <param name="targetDirectory">対象のディレクトリ情報</param>
        public LocalDirectoryDeleteNode(System.IO.DirectoryInfo targetDirectory, TransferContext field) : base(field) {
            // Only the directory is stored. Its subdirectories and files are read in ExecuteOn,
            // not at construction.
            this.directory = targetDirectory;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return string.Empty;}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{return this.directory.Parent.FullName;}}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return null;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return this.directory;}}
        /// <summary>操作対象の FileSystemInfo の Name を取得します。</summary>
        public override string Name{get{return this.directory.Name;}}
        /// <summary>操作対象の FileSystemInfo の型を取得します。</summary>
        public override NodeAction Action{get{return NodeAction.Directory;}}
        /// <summary>この処理の作業結果を取得します。</summary>
        public override NodeStatus Status{get{return this.status;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return this.field.HasPermission(this.directory);}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            // HasPermission asks the context on every call, so the branch taken depends on the
            // context's answer at execution time.
            if (this.HasPermission) {
                ArrayList nodes = new ArrayList();
                // Subdirectory nodes are added before file nodes, the reverse of the order used by
                // the copy and mirror nodes.
                foreach (System.IO.DirectoryInfo directoryInfo in this.directory.GetDirectories()) {
                    nodes.Add(new LocalDirectoryDeleteNode(directoryInfo, this.field));
                }
                foreach (System.IO.FileInfo fileInfo in this.directory.GetFiles()) {
                    nodes.Add(new LocalFileDeleteNode(fileInfo, this.field));
                }
                // children is only assigned in this branch. The delete branch leaves it as it was.
                this.children = (FileNode[])nodes.ToArray(typeof(FileNode));
                // Listed here means the directory itself is kept, and only its entries were handed
                // on as child nodes.
                this.status = NodeStatus.Listed;
                this.message = "ディレクトリ情報を読み込みました。";
            }
            else {
                // Delete(true) also removes every file and subdirectory inside. It throws
                // DirectoryNotFoundException if the directory is gone by the time the node runs.
                this.directory.Delete(true);
                this.status = NodeStatus.Deleted;
                this.message = "ディレクトリを削除しました。";
            }
        }
    }
}
