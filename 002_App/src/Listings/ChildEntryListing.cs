/*
 * Builds download items for a set of remote children into one local folder. Each child's local
 * path is parentFolder plus the local separator plus the child's name. Folders become
 * MirroredDirectoryNode and files become DownloadFileNode. Children whose names could point
 * outside that folder are skipped. The constructor sets the shared Context to no confirmation,
 * overwrite and non-recursive, so every node created from this listing uses those settings.
 */
using System.Collections;
using MELVALOR.Net;
using Rules;
using FtpItems;
using Ui;
using i;

namespace Listings {
	/// <summary>FTPの子アイテムからローカルフォルダへのダウンロード用のアイテムを作成する</summary>
	public class ChildEntryListing : EntryListing {
		/// <summary>対象となるFTPの子アイテム</summary>
		private MELVALOR.IO.FileSystemInfo[] children;
		/// <summary>書き出し先のローカルフォルダ</summary>
		private System.IO.DirectoryInfo parentFolder;

		/// <summary>コンストラクタ</summary>
		/// <param name="children">対象となるFileSystemInfo配列</param>
		/// <param name="parentFolder">書き出し先のローカルフォルダ</param>
		/// <param name="rules">ルール</param>
		public ChildEntryListing(MELVALOR.IO.FileSystemInfo[] children, System.IO.DirectoryInfo parentFolder, RuleStore rules) : base(rules) {
			this.children = children;
			this.parentFolder = parentFolder;
			// No confirmation plus overwrite means existing local files are replaced without
			// asking.
			Context.Confirm = TransferContext.ConfirmMode.None;
			Mode = TransferContext.TransferMode.Overwrite;
			Context.Recursive = false;
		}

		/// <summary>アイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		public override DropItem[] CreateNodes(FtpClient client) {
			ArrayList nodes = new ArrayList();
			foreach (MELVALOR.IO.FileSystemInfo child in children) {
				// Skipping unsafe names keeps the built local path inside parentFolder; for
				// example "..", "." and "a/b" are all skipped.
				if (!IsPlainName(child.Name)) {
					continue;
				}
				DropItem node = null;
				string localPath = string.Concat(parentFolder.FullName, PathConstants.LocalSeparator, child.Name);
				if (child is MELVALOR.IO.DirectoryInfo) {
					node = new MirroredDirectoryNode((MELVALOR.IO.DirectoryInfo)child, new System.IO.DirectoryInfo(localPath), Context);
				}
				if (child is MELVALOR.IO.FileInfo) {
					node = new DownloadFileNode((MELVALOR.IO.FileInfo)child, new System.IO.FileInfo(localPath), child.CreationTime, Context);
				}
				// A child that is neither a DirectoryInfo nor a FileInfo adds a null entry.
				nodes.Add(node);
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}

		/// <summary>フォルダの外を指さない単一の名前か</summary>
		/// <param name="name">名前</param>
		/// <returns>単一の名前ならtrue</returns>
		private static bool IsPlainName(string name) {
			if (string.IsNullOrEmpty(name) || name == "." || name == "..") {
				return false;
			}
			// Both separators are rejected, so a name counts as plain only if it is a single path
			// segment on either side.
			return name.IndexOfAny(new char[] { '/', '\\' }) == -1;
		}
	}
}
