/*
 * Builds upload items from local files and folders. Each item's remote path is either its local
 * path mapped from Rules.LocalRoot to Rules.RemoteRoot, or, when a prefix is given, that prefix
 * followed by the item's name. A folder becomes a SyncDirectoryNode and a file becomes an
 * UploadFileNode, each paired with a remote DirectoryInfo or FileInfo bound to the given client
 * and sharing the listing's Context. All four constructors lead to the array-and-prefix one, with
 * a null prefix meaning root mapping.
 */
using System;
using System.Collections;
using MELVALOR.Net;
using Rules;
using FtpItems;
using Ui;

namespace Listings {
	/// <summary>ローカルのアイテムからアップロード用のアイテムを作成する</summary>
	public class PathEntryListing : EntryListing {
		/// <summary>対象となるローカルのFileSystemInfo配列</summary>
		private System.IO.FileSystemInfo[] sourceItems;
		/// <summary>FTPの書き出し先（nullの場合はルートからの相対パス）</summary>
		private string targetPrefix;

		/// <summary>単一のFileSystemInfoのコンストラクタ</summary>
		/// <param name="item">対象となるFileSystemInfo</param>
		/// <param name="rules">ルール</param>
		public PathEntryListing(System.IO.FileSystemInfo item, RuleStore rules) : this(new System.IO.FileSystemInfo[] { item }, null, rules) {
		}

		/// <summary>単一のFileSystemInfoと書き出し先のコンストラクタ</summary>
		/// <param name="item">対象となるFileSystemInfo</param>
		/// <param name="prefix">FTPの書き出し先</param>
		/// <param name="rules">ルール</param>
		public PathEntryListing(System.IO.FileSystemInfo item, string prefix, RuleStore rules) : this(new System.IO.FileSystemInfo[] { item }, prefix, rules) {
		}

		/// <summary>FileSystemInfo配列のコンストラクタ</summary>
		/// <param name="items">対象となるFileSystemInfo配列</param>
		/// <param name="rules">ルール</param>
		public PathEntryListing(System.IO.FileSystemInfo[] items, RuleStore rules) : this(items, null, rules) {
		}

		/// <summary>FileSystemInfo配列と書き出し先のコンストラクタ</summary>
		/// <param name="items">対象となるFileSystemInfo配列</param>
		/// <param name="prefix">FTPの書き出し先</param>
		/// <param name="rules">ルール</param>
		public PathEntryListing(System.IO.FileSystemInfo[] items, string prefix, RuleStore rules) : base(rules) {
			sourceItems = items;
			targetPrefix = prefix;
		}

		/// <summary>アイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		public override DropItem[] CreateNodes(FtpClient client) {
			ArrayList nodes = new ArrayList();
			foreach (System.IO.FileSystemInfo item in sourceItems) {
				// With prefix "/up/", "C:\x\a.txt" maps to "/up/a.txt"; only the name is kept and
				// the prefix must end with a separator.
				string remotePath = targetPrefix == null ? ToRemotePath(item.FullName) : targetPrefix + item.Name;
				DropItem node = null;
				if (item is System.IO.DirectoryInfo) {
					MELVALOR.IO.DirectoryInfo remoteFolder = new MELVALOR.IO.DirectoryInfo(client, remotePath);
					node = new SyncDirectoryNode(remoteFolder, (System.IO.DirectoryInfo)item, Context);
				}
				if (item is System.IO.FileInfo) {
					MELVALOR.IO.FileInfo remoteFile = new MELVALOR.IO.FileInfo(client, remotePath);
					node = new UploadFileNode(remoteFile, (System.IO.FileInfo)item, Context);
				}
				// An item of neither type adds a null entry.
				nodes.Add(node);
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}

		/// <summary>ローカルのパスをFTPのパスに変換する</summary>
		/// <param name="localPath">ローカルのパス</param>
		/// <returns>FTPのパス</returns>
		protected string ToRemotePath(string localPath) {
			// The local root is cut off by length only, so localPath is expected to start with
			// LocalRoot; a shorter path makes Substring throw.
			string path = localPath.Substring(Rules.LocalRoot.Length);
			path = path.Replace(PathConstants.LocalSeparator, PathConstants.RemoteSeparator);
			// If the separators are '\' local and '/' remote, LocalRoot "C:\work", RemoteRoot
			// "/site" and "C:\work\img\a.png" give "/site//img/a.png" here.
			path = string.Concat(Rules.RemoteRoot, PathConstants.RemoteSeparator, path);
			string single = PathConstants.RemoteSeparator.ToString();
			string doubled = single + single;
			// Repeats until no doubled separator is left, since one Replace pass turns three in a
			// row into two. The example above becomes "/site/img/a.png".
			while (path.IndexOf(doubled) != -1) {
				path = path.Replace(doubled, single);
			}
			return path;
		}
	}
}
