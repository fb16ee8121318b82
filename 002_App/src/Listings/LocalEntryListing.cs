/*
 * Builds deletion items for local files and folders, keeping the input order. Each DirectoryInfo
 * becomes a LocalDirectoryDeleteNode and each FileInfo a LocalFileDeleteNode, and both share the
 * listing's Context. The client argument is not used when building these nodes, and both
 * constructors lead to the array form.
 */
using System.Collections;
using MELVALOR.Net;
using Rules;
using FtpItems;

namespace Listings {
	/// <summary>ローカルのアイテムから削除用のアイテムを作成する</summary>
	public class LocalEntryListing : EntryListing {
		/// <summary>対象となるローカルのFileSystemInfo配列</summary>
		private System.IO.FileSystemInfo[] localItems;

		/// <summary>単一のFileSystemInfoのコンストラクタ</summary>
		/// <param name="item">対象となるFileSystemInfo</param>
		/// <param name="rules">ルール</param>
		public LocalEntryListing(System.IO.FileSystemInfo item, RuleStore rules) : this(new System.IO.FileSystemInfo[] { item }, rules) {
		}

		/// <summary>FileSystemInfo配列のコンストラクタ</summary>
		/// <param name="items">対象となるFileSystemInfo配列</param>
		/// <param name="rules">ルール</param>
		public LocalEntryListing(System.IO.FileSystemInfo[] items, RuleStore rules) : base(rules) {
			localItems = items;
		}

		/// <summary>アイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		public override DropItem[] CreateNodes(FtpClient client) {
			ArrayList nodes = new ArrayList();
			foreach (System.IO.FileSystemInfo item in localItems) {
				DropItem node = null;
				if (item is System.IO.DirectoryInfo) {
					node = new LocalDirectoryDeleteNode((System.IO.DirectoryInfo)item, Context);
				}
				if (item is System.IO.FileInfo) {
					node = new LocalFileDeleteNode((System.IO.FileInfo)item, Context);
				}
				// An item that is neither a DirectoryInfo nor a FileInfo adds a null entry.
				nodes.Add(node);
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}
	}
}
