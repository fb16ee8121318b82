/*
 * Builds download items for remote entries by mapping each remote path to a local one. The
 * Rules.RemoteRoot prefix is cut off, the remaining separators are converted, and the result is
 * placed under Rules.LocalRoot. Folders become MirroredDirectoryNode and files become
 * DownloadFileNode, both sharing the listing's Context. Entries whose path below the root contains
 * a ".." segment are skipped, so the mapped path cannot climb above LocalRoot. The single-entry
 * constructor wraps its argument in a one-element array.
 */
using System;
using System.Collections;
using MELVALOR.Net;
using Rules;
using FtpItems;
using Ui;

namespace Listings {
	/// <summary>FTPのアイテムからダウンロード用のアイテムを作成する</summary>
	public class FtpEntryListing : EntryListing {
		/// <summary>対象となるFTPのFileSystemInfo配列</summary>
		private MELVALOR.IO.FileSystemInfo[] entries;

		/// <summary>FileSystemInfo配列のコンストラクタ</summary>
		/// <param name="entries">対象となるFileSystemInfo配列</param>
		/// <param name="rules">ルール</param>
		public FtpEntryListing(MELVALOR.IO.FileSystemInfo[] entries, RuleStore rules) : base(rules) {
			this.entries = entries;
		}

		/// <summary>単一のFileSystemInfoのコンストラクタ</summary>
		/// <param name="entry">対象となるFileSystemInfo</param>
		/// <param name="rules">ルール</param>
		public FtpEntryListing(MELVALOR.IO.FileSystemInfo entry, RuleStore rules) : this(new MELVALOR.IO.FileSystemInfo[] { entry }, rules) {
		}

		/// <summary>アイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		public override DropItem[] CreateNodes(FtpClient client) {
			ArrayList nodes = new ArrayList();
			foreach (MELVALOR.IO.FileSystemInfo entry in entries) {
				// Skipped entries produce no node at all, so the result can be shorter than
				// entries.
				if (HasParentSegment(entry.FullName)) {
					continue;
				}
				DropItem node = null;
				if (entry is MELVALOR.IO.DirectoryInfo) {
					System.IO.DirectoryInfo localFolder = new System.IO.DirectoryInfo(ToLocalPath(entry.FullName));
					node = new MirroredDirectoryNode((MELVALOR.IO.DirectoryInfo)entry, localFolder, Context);
				}
				if (entry is MELVALOR.IO.FileInfo) {
					System.IO.FileInfo localFile = new System.IO.FileInfo(ToLocalPath(entry.FullName));
					node = new DownloadFileNode((MELVALOR.IO.FileInfo)entry, localFile, entry.CreationTime, Context);
				}
				nodes.Add(node);
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}

		/// <summary>ルートからの相対パスに親フォルダを指す要素が含まれるか</summary>
		/// <param name="remotePath">FTPのパス</param>
		/// <returns>含まれる場合はtrue</returns>
		private bool HasParentSegment(string remotePath) {
			// The root is removed by length alone, so FullName is expected to start with
			// RemoteRoot. A shorter FullName makes Substring throw.
			string path = remotePath.Substring(Rules.RemoteRoot.Length);
			// Both separator kinds are checked. For example, with RemoteRoot "/pub", "/pub/a/../b"
			// leaves "/a/../b", which has a ".." segment and returns true.
			foreach (string segment in path.Split('/', '\\')) {
				if (segment == "..") {
					return true;
				}
			}
			return false;
		}

		/// <summary>FTPのパスをローカルのパスに変換する</summary>
		/// <param name="remotePath">FTPのパス</param>
		/// <returns>ローカルのパス</returns>
		protected string ToLocalPath(string remotePath) {
			string path = remotePath.Substring(Rules.RemoteRoot.Length);
			path = path.Replace(PathConstants.RemoteSeparator, PathConstants.LocalSeparator);
			// If the separators are '/' remote and '\' local, LocalRoot "C:\dl" and "/pub/a/b.txt"
			// under "/pub" give "C:\dl\\a\b.txt" here.
			path = string.Concat(Rules.LocalRoot, PathConstants.LocalSeparator, path);
			string single = PathConstants.LocalSeparator.ToString();
			string doubled = single + single;
			// The replace runs in a loop because one pass turns a run of three separators into
			// two. The example above becomes "C:\dl\a\b.txt".
			while (path.IndexOf(doubled) != -1) {
				path = path.Replace(doubled, single);
			}
			return path;
		}
	}
}
