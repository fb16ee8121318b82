/*
 * Copies a local directory tree into another local directory, one level per run. ExecuteOn creates
 * the target directory when it is missing (status Copied) or marks it Listed when it exists. It
 * then builds child nodes: a LocalFileCopyNode for each file and a new LocalDirectoryCopyNode for
 * each subdirectory of the source. Each child directory node repeats the same step when it runs,
 * so the tree is walked as nodes execute rather than up front. The node has no remote side:
 * RemoteInfo is null and RemoteParentPath is empty.
 */
using System;
using System.Collections;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using Ui;
using i;
using j;
namespace FtpItems {
    /// <summary>ディレクトリからディレクトリ情報を取得する処理を表します。</summary>
    public class LocalDirectoryCopyNode : FileNode {
        /// <summary>転送元のディレクトリ情報</summary>
        private System.IO.DirectoryInfo sourceDirectory;
        /// <summary>転送先のディレクトリ情報</summary>
        private System.IO.DirectoryInfo targetDirectory;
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
        /// <param name="sourceDirectory">転送元のディレクトリ情報</param>
        /// <param name="targetDirectory">転送先のディレクトリ情報</param>
        public LocalDirectoryCopyNode(System.IO.DirectoryInfo sourceDirectory, System.IO.DirectoryInfo targetDirectory, TransferContext field) : base(field) {
            // Neither directory is checked here. A missing source only fails later, when GetFiles
            // or GetDirectories throws DirectoryNotFoundException.
            this.sourceDirectory = sourceDirectory;
            this.targetDirectory = targetDirectory;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return string.Empty;}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{
            // A root target such as D:\ has no parent, so an empty string is returned instead of a
            // path.
            if (this.targetDirectory.Parent != null) {
                return this.targetDirectory.Parent.FullName;
            }
            return string.Empty;
        }}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return null;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return this.targetDirectory;}}
        /// <summary>操作対象の FileSystemInfo の Name を取得します。</summary>
        public override string Name{get{return this.sourceDirectory.Name;}}
        /// <summary>操作対象の FileSystemInfo の型を取得します。</summary>
        public override NodeAction Action{get{return NodeAction.Directory;}}
        /// <summary>この処理の作業結果を取得します。</summary>
        public override NodeStatus Status{get{return this.status;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return false;}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            #region 実行先
            // An existing target is reused as is. Its contents are not cleared, and copied files
            // overwrite same-named ones in it.
            if (this.targetDirectory.Exists) {
                this.status = NodeStatus.Listed;
                this.message = "ディレクトリ情報を読み出しました。";
            }
            else {
                this.targetDirectory.Create();
                // Refresh reloads the cached state, so Exists on this DirectoryInfo reports true
                // after Create.
                this.targetDirectory.Refresh();
                this.status = NodeStatus.Copied;
                this.message = "ディレクトリを作成しました。";
            }

            // In the children array, files come first and subdirectories second.
            ArrayList listTemp = new ArrayList();
            listTemp.AddRange(this.GetFileNodes());
            listTemp.AddRange(this.GetDirectoryNodes());
            // children is replaced on every run. It is an empty array when the source has no files
            // and no subdirectories.
            this.children = (FileNode[])listTemp.ToArray(typeof(FileNode));
            #endregion
        }
        /// <summary>
        ///     指定したディレクトリのサブフォルダ情報を取得し、
        ///     処理対象となる処理オブジェクトをコレクションにスタックして返します。
        /// </summary>
        /// <returns>処理対象となる処理オブジェクトのコレクション</returns>
        private FileNode[] GetDirectoryNodes() {
            ArrayList nodes = new ArrayList();
            string path = this.targetDirectory.FullName;
            // The separator is appended only when missing, so a target of D:\dst gives D:\dst\
            // plus the name, and a root such as D:\ gets no doubled separator.
            if (!path.EndsWith(PathConstants.LocalSeparator.ToString())) {
                path += PathConstants.LocalSeparator;
            }
            // Every subdirectory is included. No target filter from the shared context is applied
            // here, unlike in the mirror and sync nodes.
            foreach (System.IO.DirectoryInfo directoryInfo in this.sourceDirectory.GetDirectories()) {
                System.IO.DirectoryInfo targetDirectory = new System.IO.DirectoryInfo(path + directoryInfo.Name);
                FileNode proc = new LocalDirectoryCopyNode(directoryInfo, targetDirectory, this.field);
                nodes.Add(proc);
            }
            return (FileNode[])nodes.ToArray(typeof(FileNode));
        }
        /// <summary>
        ///     指定したディレクトリのファイル情報を取得し、
        ///     処理対象となる処理オブジェクトをコレクションにスタックして返します。
        /// </summary>
        /// <returns>処理対象となる処理オブジェクトのコレクション</returns>
        private FileNode[] GetFileNodes() {
            ArrayList nodes = new ArrayList();
            // Same path construction as in GetDirectoryNodes. For source file a.txt and target
            // D:\dst, the copy goes to D:\dst\a.txt.
            string path = this.targetDirectory.FullName;
            if (!path.EndsWith(PathConstants.LocalSeparator.ToString())) {
                path += PathConstants.LocalSeparator;
            }
            // GetFiles returns only this level's files. Deeper files are reached through the child
            // directory nodes.
            foreach (System.IO.FileInfo fileInfo in this.sourceDirectory.GetFiles()) {
                System.IO.FileInfo targetFile = new System.IO.FileInfo(path + fileInfo.Name);
                FileNode proc = new LocalFileCopyNode(fileInfo, targetFile, this.field);
                nodes.Add(proc);
            }
            return (FileNode[])nodes.ToArray(typeof(FileNode));
        }
    }
}
