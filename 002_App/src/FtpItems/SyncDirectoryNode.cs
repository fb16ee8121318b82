/*
 * Synchronises a local directory up to a server directory, one level per run. Despite the
 * constructor's parameter names, the first argument is the server directory and the second the
 * local one. ExecuteOn rebinds the server directory to the running client, creates it when
 * missing, and compares the listings by name. Local files to upload and local subdirectories
 * become UploadFileNode and SyncDirectoryNode children. Server entries with no local counterpart
 * become RemoteFileDeleteNode or RemoteDirectoryNode children unless deletion is skipped. A
 * PermissionItem is appended last when the context returns a permission.
 */
using System;
using System.Collections;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using ad;
using Ui;
using i;
using j;
namespace FtpItems {
    /// <summary>ディレクトリからディレクトリ情報を取得する処理を表します。</summary>
    public class SyncDirectoryNode : FileNode {
        /// <summary>転送先のディレクトリ情報</summary>
        private MELVALOR.IO.DirectoryInfo remoteDirectory;
        /// <summary>転送元のディレクトリ情報</summary>
        private System.IO.DirectoryInfo localDirectory;
        /// <summary>この処理の作業結果</summary>
        private NodeStatus status;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Upload;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return 0;}}
        /// <summary>初期化をします。</summary>
        /// <param name="sourceDirectory">転送元のディレクトリ情報</param>
        /// <param name="targetDirectory">転送先のディレクトリ情報</param>
        public SyncDirectoryNode(MELVALOR.IO.DirectoryInfo sourceDirectory, System.IO.DirectoryInfo targetDirectory, TransferContext field) : base(field) {
            // GetDirectoryNodes passes the server directory first and the local one second,
            // matching the order stored here.
            this.remoteDirectory = sourceDirectory;
            this.localDirectory = targetDirectory;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{
            // A server directory with no parent, the top of the server tree, is shown as [root]
            // instead of a path.
            MELVALOR.IO.DirectoryInfo parent = this.remoteDirectory.Parent;
            if (parent == null) {
                return "[root]";
            }
            return this.field.Settings.GetPath(parent);
        }}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{
            // A root local directory has no parent, so an empty string is returned.
            if (this.localDirectory.Parent != null) {
                return this.localDirectory.Parent.FullName;
            }
            return string.Empty;
        }}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return this.remoteDirectory;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return this.localDirectory;}}
        /// <summary>操作対象の FileSystemInfo の Name を取得します。</summary>
        public override string Name{get{return this.remoteDirectory.Name;}}
        /// <summary>操作対象の FileSystemInfo の型を取得します。</summary>
        public override NodeAction Action{get{return NodeAction.Directory;}}
        /// <summary>この処理の作業結果を取得します。</summary>
        public override NodeStatus Status{get{return this.status;}}
        /// <summary>操作対象の FileSystemInfo の編集権限を持つ場合 true、それ以外の場合は false。</summary>
        public override bool HasPermission {get{return this.field.HasPermission(this.remoteDirectory);}}
        /// <summary>この処理を継続します。</summary>
        /// <param name="ftpClient">実行する FtpClient オブジェクト</param>
        protected override void ExecuteOn(FtpClient ftpClient) {
            #region 実行元
            // Listing, creation and child nodes must use the client this node runs on, so a
            // directory bound to another client is rebuilt from its full path.
            if (this.remoteDirectory.FtpClient != ftpClient) {
                this.remoteDirectory = new MELVALOR.IO.DirectoryInfo(ftpClient, this.remoteDirectory.FullName);
            }
            #endregion
            #region 実行先
            // An existing server directory is only listed. Otherwise it is created on the server
            // and reported as Uploaded.
            if (this.remoteDirectory.Exists) {
                this.status = NodeStatus.Listed;
                this.message = "ディレクトリ情報を読み出しました。";
            }
            else {
                this.status = NodeStatus.Uploaded;
                this.remoteDirectory.Create();
                this.message = "ディレクトリを作成しました。";
            }
            // Files come first, then subdirectories, then the permission item, so the permission
            // change is the last child.
            ArrayList listTemp = new ArrayList();
            listTemp.AddRange(this.GetFileNodes());
            listTemp.AddRange(this.GetDirectoryNodes());
            // A null permission means no permission item is added for this directory.
            MELVALOR.IO.Permission permission = this.field.GetPermission(this.remoteDirectory);
            if (permission != null) {
                listTemp.Add(new PermissionItem(this.remoteDirectory, permission, this.field));
            }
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
            ArrayList dest = new ArrayList();
            // dest holds every server subdirectory. Matched ones are removed, leaving server
            // directories with no local counterpart.
            dest.AddRange(this.remoteDirectory.GetDirectories());
            foreach (System.IO.DirectoryInfo directoryInfoSrc in this.localDirectory.GetDirectories()) {
                MELVALOR.IO.DirectoryInfo targetDirectory = null;
                foreach (MELVALOR.IO.DirectoryInfo directoryInfoDest in dest) {
                    if (directoryInfoDest.Name.Equals(directoryInfoSrc.Name)) {
                        // The break right after Remove stops the enumeration, which would
                        // otherwise throw InvalidOperationException on the modified ArrayList.
                        dest.Remove(directoryInfoDest);
                        targetDirectory = directoryInfoDest;
                        break;
                    }
                }
                // A matched server directory whose local twin is not a target is still removed
                // from dest above, so it is neither synchronised nor deleted.
                if (this.field.IsTarget(directoryInfoSrc)) {
                    if (targetDirectory == null) {
                        // For an unmatched local directory, the server path is built from the
                        // parent's FullName, the name and a trailing remote separator, on the same
                        // client. No separator is inserted before the name, so this relies on
                        // FullName already ending with one. The directory itself is created when
                        // that child node runs.
                        targetDirectory = new MELVALOR.IO.DirectoryInfo(this.remoteDirectory.FtpClient, this.remoteDirectory.FullName + directoryInfoSrc.Name + PathConstants.RemoteSeparator);
                    }
                    nodes.Add(new SyncDirectoryNode(targetDirectory, directoryInfoSrc, this.field));
                }
            }
            foreach (MELVALOR.IO.DirectoryInfo directoryInfo in dest) {
                if (!this.field.Settings.SkipDelete && this.field.IsTarget(directoryInfo)) {
                    // A server directory missing locally gets a RemoteDirectoryNode, which removes
                    // the tree below it bottom-up before removing the directory.
                    nodes.Add(new RemoteDirectoryNode(directoryInfo, this.field));
                }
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
            ArrayList dest = new ArrayList();
            // dest holds every server file. Each one matched by a local name is removed below.
            dest.AddRange(this.remoteDirectory.GetFiles());
            foreach (System.IO.FileInfo localFile in this.localDirectory.GetFiles()) {
                MELVALOR.IO.FileInfo targetFile = null;
                // isSend stays true for a local file with no server counterpart. For a matched
                // file ShouldUpload decides, and a declined file is still removed from dest so it
                // is not deleted.
                bool isSend = true;
                foreach (MELVALOR.IO.FileInfo fileTarget in dest) {
                    if (fileTarget.Name.Equals(localFile.Name)) {
                        targetFile = fileTarget;
                        isSend = this.field.ShouldUpload(localFile, fileTarget);
                        dest.Remove(fileTarget);
                        break;
                    }
                }
                if (isSend && this.field.IsTarget(localFile)) {
                    if (targetFile == null) {
                        // The new remote path is the directory's FullName directly followed by the
                        // local name, again with no separator added.
                        targetFile = new MELVALOR.IO.FileInfo(this.remoteDirectory.FtpClient, this.remoteDirectory.FullName + localFile.Name);
                    }
                    // The remote file is passed first, because UploadFileNode stores its first
                    // argument as the server file.
                    nodes.Add(new UploadFileNode(targetFile, localFile, this.field));
                }
            }
            foreach (MELVALOR.IO.FileInfo fileInfo in dest) {
                // Server files are deleted only when SkipDelete is off and the context treats them
                // as targets.
                if (!this.field.Settings.SkipDelete && this.field.IsTarget(fileInfo)) {
                    nodes.Add(new RemoteFileDeleteNode(fileInfo, this.field));
                }
            }
            return (FileNode[])nodes.ToArray(typeof(FileNode));
        }
    }
}
