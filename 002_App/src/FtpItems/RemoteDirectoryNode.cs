/*
 * Deletes a server directory tree, deferring each directory's removal until everything beneath it
 * is done. On its first run a node lists the directory, adds a RemoteFileDeleteNode per file and a
 * RemoteDirectoryNode per subdirectory, and appends a follow-up node for the same directory that
 * shares its childNodes list. Each child directory node, when run, raises StatusChanged with its
 * own follow-up, and the parent's handler adds that follow-up to the list. The follow-up's
 * IsSelectable stays false until every listed node is completed. When run, the follow-up deletes
 * the directory or, if HasPermission is true, only marks it Listed.
 */
using System;
using System.Collections;
using System.IO;
using MELVALOR.Net;
using MELVALOR.IO;
using i;
using j;
namespace FtpItems {
    /// <summary>ディレクトリからディレクトリ情報を取得する処理を表します。</summary>
    public class RemoteDirectoryNode : FileNode {
        /// <summary>対象のディレクトリ</summary>
        private MELVALOR.IO.DirectoryInfo directory;
        /// <summary>サブプロセスのコレクション</summary>
        private ArrayList childNodes;
        /// <summary>この処理の作業結果</summary>
        private NodeStatus status;
        /// <summary>StatusChanged イベントを処理するメソッドを表します。</summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントのデータ</param>
        private delegate void ChildAddedHandler(object sender, ChildAddedArgs e);
        /// <summary>サブプロセスの状況に変更があったとき</summary>
        private event ChildAddedHandler StatusChanged;
        /// <summary>サブプロセスの状況に変更があったときのイベントを発生させます。</summary>
        /// <param name="e">イベントのデータ</param>
        private void OnStatusChanged(ChildAddedArgs e) {
            // Within this class the event is only subscribed when a node is created as a child
            // directory, so a top-level node raises it with no handler attached.
            if (this.StatusChanged != null) {
                this.StatusChanged(this, e);
            }
        }
        /// <summary>処理コマンドを取得します。</summary>
        public override ItemType ItemKind {get{return ItemType.Download;}}
        /// <summary>処理をキャンセルできる場合 true、それ以外の場合は false。</summary>
        public override bool IsQueued{get{return false;}}
        /// <summary>処理の進捗状況を Ratio で知らせることができる場合 true、それ以外の場合は false。</summary>
        public override bool HasSize{get{return false;}}
        /// <summary>処理の進捗状況の取得方法を Ratio で取得します。</summary>
        public override long Size{get{return 0;}}
        /// <summary>初期化をします。</summary>
        /// <param name="targetDirectory">対象のディレクトリ</param>
        public RemoteDirectoryNode(MELVALOR.IO.DirectoryInfo targetDirectory, TransferContext field) : base(field) {
            // Follow-up nodes created in ExecuteOn are given this same directory object.
            this.directory = targetDirectory;
            // A null childNodes marks a node that has not listed yet. A follow-up gets the shared
            // list right after construction, which sends its run into the second branch of
            // ExecuteOn.
            this.childNodes = null;
        }
        /// <summary>処理結果をもとに、サブプロセスを取得できるかを判断し 返します。</summary>
        /// <remarks>
        ///     処理を継続して取得するには、
        ///     サブプロセスが取得可能である
        ///     処理が正常に終了している
        /// </remarks>
        /// <value>処理結果</value>
        public override bool IsSelectable {get{
            // A node that has not listed yet is always selectable.
            if (this.childNodes == null) {
                return true;
            }
            // Example: with one file node completed and one child directory node pending, this
            // returns false. After the child directory runs, its follow-up joins the list, so the
            // result stays false until that follow-up completes too.
            foreach (FileNode proc in this.childNodes) {
                if (!proc.IsCompleted) {
                    return false;
                }
            }
            return true;
        }}
        /// <summary>実行元フォルダのパスを取得します。</summary>
        public override string RemoteParentPath {get{return this.field.Settings.GetPath(this.directory.Parent);}}
        /// <summary>実行先フォルダのパスを取得します。</summary>
        public override string LocalParentPath {get{return string.Empty;}}
        /// <summary>実行元を表す FileSystemInfo を取得します。</summary>
        public override MELVALOR.IO.FileSystemInfo RemoteInfo{get{return this.directory;}}
        /// <summary>実行先を表す FileSystemInfo を取得します。</summary>
        public override System.IO.FileSystemInfo LocalInfo{get{return null;}}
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
            #region 実行元
            // The directory is rebuilt from its full path when bound to a different client, so
            // listing and deletion go over the client passed in.
            if (this.directory.FtpClient != ftpClient) {
                this.directory = new MELVALOR.IO.DirectoryInfo(ftpClient, this.directory.FullName);
            }
            if (this.childNodes == null) {
                ArrayList procTemp = new ArrayList();
                foreach (MELVALOR.IO.FileInfo fileInfo in this.directory.GetFiles()) {
                    procTemp.Add(new RemoteFileDeleteNode(fileInfo, this.field));
                }
                // Subscribing before the child runs ensures that the child's follow-up lands in
                // this node's shared childNodes list.
                foreach (MELVALOR.IO.DirectoryInfo directoryInfo in this.directory.GetDirectories()) {
                    RemoteDirectoryNode proc = new RemoteDirectoryNode(directoryInfo, this.field);
                    procTemp.Add(proc);
                    proc.StatusChanged += this.AddChildNode;
                }

                // A copy is taken because procTemp receives the follow-up below. If the follow-up
                // were in its own childNodes list, it would wait on itself and never become
                // selectable.
                this.childNodes = new ArrayList(procTemp);
                // An empty directory is handled at once without a follow-up: it is deleted, or
                // only listed when HasPermission is true.
                if (this.childNodes.Count == 0) {
                    if (this.HasPermission) {
                        this.message = "ディレクトリ情報を取得しました。";
                        this.children = new FileNode[0];
                        this.status = NodeStatus.Listed;
                    }
                    else {
                        // The listing just made found no files or subdirectories, so the directory
                        // is removed here and the node gets no children.
                        this.directory.Delete(false);
                        this.message = "ディレクトリを削除しました。";
                        this.children = new FileNode[0];
                        this.status = NodeStatus.Deleted;
                    }
                }
                else {
                    // The follow-up shares childNodes by reference, so nodes added later through
                    // AddChildNode also delay it.
                    RemoteDirectoryNode followUp = new RemoteDirectoryNode(this.directory, this.field);
                    followUp.childNodes = this.childNodes;
                    procTemp.Add(followUp);
                    this.children = (FileNode[])procTemp.ToArray(typeof(FileNode));
                    this.message = "ディレクトリ情報を取得しました。";
                    this.status = NodeStatus.Listed;
                    // Raised after children is set, so a parent adds this follow-up to its own
                    // shared list and waits for it.
                    this.OnStatusChanged(new ChildAddedArgs(followUp));
                }
            }
            else {
                // This branch runs only for a follow-up, after IsSelectable has seen every listed
                // node completed.
                if (this.HasPermission) {
                    this.message = "ディレクトリ情報を取得しました。";
                    this.children = new FileNode[0];
                    this.status = NodeStatus.Listed;
                }
                else {
                    this.directory.Delete(false);
                    this.message = "ディレクトリを削除しました。";
                    this.children = new FileNode[0];
                    this.status = NodeStatus.Deleted;
                }
            }
            #endregion
        }
        /// <summary>サブプロセスの状況に変更があったときのイベントを処理します。</summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベントのデータ</param>
        private void AddChildNode(object sender, ChildAddedArgs e) {
            // Runs on the parent for each child directory's follow-up. It appends to the list
            // shared with the parent's follow-up.
            this.childNodes.Add(e.Node);
        }
        /// <summary>StatusChanged イベントのデータを提供します。</summary>
        private class ChildAddedArgs {
            /// <summary>追加された処理</summary>
            public readonly RemoteDirectoryNode Node;
            /// <summary>初期化をします。</summary>
            /// <param name="process">処理</param>
            public ChildAddedArgs(RemoteDirectoryNode process) {
                this.Node = process;
            }
        }
    }
}
