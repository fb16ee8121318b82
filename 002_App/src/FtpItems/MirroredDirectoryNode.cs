/*
 * Mirrors a server directory into a local directory, one level per run. ExecuteOn rebinds the
 * server directory to the running client, creates the local directory when missing, and compares
 * the two listings by name. Server files to download and server subdirectories become
 * DownloadFileNode and MirroredDirectoryNode children. Local entries with no server counterpart
 * become delete nodes unless deletion is skipped. Names are matched with case-sensitive ordinal
 * equality, and server names that are empty, dot entries or contain invalid file-name characters
 * are never turned into local paths.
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
    /// <summary>FTPリストからディレクトリ情報を取得する処理を表します。</summary>
    public class MirroredDirectoryNode : FileNode {
        /// <summary>転送元のディレクトリ情報</summary>
        private MELVALOR.IO.DirectoryInfo remoteDirectory;
        /// <summary>転送先のディレクトリ情報</summary>
        private System.IO.DirectoryInfo localDirectory;
        /// <summary>この処理の作業結果</summary>
        private NodeStatus status;
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Download;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return 0;}}
        /// <summary>初期化をします。</summary>
        /// <param name="sourceDirectory">転送元のディレクトリ情報</param>
        /// <param name="targetDirectory">転送先のディレクトリ情報</param>
        public MirroredDirectoryNode(MELVALOR.IO.DirectoryInfo sourceDirectory, System.IO.DirectoryInfo targetDirectory, TransferContext field) : base(field) {
            // sourceDirectory is the server side and targetDirectory the local side.
            this.remoteDirectory = sourceDirectory;
            this.localDirectory = targetDirectory;
        }
        /// <summary>サブプロセスを取得できる場合 true、それ以外の場合は false。</summary>
        public override bool IsSelectable{get{return true;}}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return this.field.Settings.GetPath(this.remoteDirectory.Parent);}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{
            // A root local directory has no parent, so an empty string is returned for it.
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
            // Listing below must go over the client this node runs on, so a directory object bound
            // to another client is rebuilt from its full path.
            if (this.remoteDirectory.FtpClient != ftpClient) {
                this.remoteDirectory = new MELVALOR.IO.DirectoryInfo(ftpClient, this.remoteDirectory.FullName);
            }
            #endregion
            #region 実行先
            // An existing local directory is kept and only listed. Downloaded here means the
            // directory itself had to be created.
            if (this.localDirectory.Exists) {
                this.status = NodeStatus.Listed;
                this.message = "ディレクトリ情報を読み出しました。";
            }
            else {
                this.localDirectory.Create();
                // Refresh updates the cached state so Exists on this object reports true after
                // Create.
                this.localDirectory.Refresh();
                this.status = NodeStatus.Downloaded;
                this.message = "ディレクトリを作成しました。";
            }
            // Files come before subdirectories in children, and within each list the delete nodes
            // come last.
            ArrayList listTemp = new ArrayList();
            listTemp.AddRange(this.GetFileNodes());
            listTemp.AddRange(this.GetDirectoryNodes());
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
            // dest starts with every local subdirectory. Each one matched by a server name is
            // removed, so what remains are local directories with no server counterpart.
            ArrayList dest = new ArrayList();
            dest.AddRange(this.localDirectory.GetDirectories());
            foreach (MELVALOR.IO.DirectoryInfo directoryInfoSrc in this.remoteDirectory.GetDirectories()) {
                foreach (System.IO.DirectoryInfo directoryInfoDest in dest) {
                    if (directoryInfoSrc.Name.Equals(directoryInfoDest.Name)) {
                        // Removing inside the foreach only works because of the break right after
                        // it. Continuing to enumerate the modified ArrayList would throw
                        // InvalidOperationException.
                        dest.Remove(directoryInfoDest);
                        break;
                    }
                }
                // A matched server directory that is not plain or not a target is still removed
                // from dest above. It is therefore neither mirrored nor deleted.
                if (IsPlainName(directoryInfoSrc.Name) && this.field.IsTarget(directoryInfoSrc)) {
                    // IsPlainName has already rejected names such as '..' or ones containing
                    // separators, so joining the server name here keeps the path inside this local
                    // directory.
                    string path = this.localDirectory.FullName + PathConstants.LocalSeparator + directoryInfoSrc.Name + "\\";
                    System.IO.DirectoryInfo targetDirectory = new System.IO.DirectoryInfo(path);
                    nodes.Add(new MirroredDirectoryNode(directoryInfoSrc, targetDirectory, this.field));
                }
            }
            foreach (System.IO.DirectoryInfo directoryInfo in dest) {
                // Leftover local directories are deleted only when SkipDelete is off and the
                // context treats them as targets. Otherwise they are left in place.
                if (!this.field.Settings.SkipDelete && this.field.IsTarget(directoryInfo)) {
                    nodes.Add(new LocalDirectoryDeleteNode(directoryInfo, this.field));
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
            // The same matching as for directories: dest ends up holding local files with no
            // server file of the same name.
            dest.AddRange(this.localDirectory.GetFiles());
            foreach (MELVALOR.IO.FileInfo srcFile in this.remoteDirectory.GetFiles()) {
                // isReceive stays true for a server file with no local counterpart. For a file
                // that also exists locally, the context's ShouldDownload decides.
                bool isReceive = true;
                foreach (System.IO.FileInfo destFile in dest) {
                    if (srcFile.Name.Equals(destFile.Name)) {
                        isReceive = this.field.ShouldDownload(destFile, srcFile);
                        // A local file whose download ShouldDownload declined is still taken out
                        // of dest here, so the loop further down never deletes it.
                        dest.Remove(destFile);
                        break;
                    }
                }
                if (isReceive && IsPlainName(srcFile.Name) && this.field.IsTarget(srcFile)) {
                    string path = this.localDirectory.FullName + PathConstants.LocalSeparator + srcFile.Name;
                    System.IO.FileInfo targetFile = new System.IO.FileInfo(path);
                    // The server file's CreationTime is passed so the downloaded copy gets that
                    // time on all three of its timestamps.
                    nodes.Add(new DownloadFileNode(srcFile, targetFile, srcFile.CreationTime, this.field));
                }
            }
            // Only local files with no server counterpart remain in dest at this point.
            foreach (System.IO.FileInfo fileInfo in dest) {
                if (!this.field.Settings.SkipDelete && this.field.IsTarget(fileInfo)) {
                    nodes.Add(new LocalFileDeleteNode(fileInfo, this.field));
                }
            }
            return (FileNode[])nodes.ToArray(typeof(FileNode));
        }
        /// <summary>名前がディレクトリ内の単一の要素を表すかを判断します。</summary>
        /// <param name="name">サーバー上の名前</param>
        /// <returns>単一の要素の名前である場合 true、それ以外の場合は false。</returns>
        private static bool IsPlainName(string name) {
            // Rejects null or empty names, the '.' and '..' entries, and any name containing a
            // character from GetInvalidFileNameChars. For example, 'a/b' and '..' both return
            // false.
            return !string.IsNullOrEmpty(name)
                && name != "."
                && name != ".."
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
