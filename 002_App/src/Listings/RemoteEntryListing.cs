/*
 * Builds deletion items for remote files and folders, keeping the input order. Each remote
 * DirectoryInfo becomes a RemoteDirectoryNode and each remote FileInfo a RemoteFileDeleteNode, and
 * both share the listing's Context. The single-item constructor wraps its argument in a
 * one-element array before handing it on.
 */
using System.Collections;
using MELVALOR.Net;
using Rules;
using FtpItems;

namespace Listings {
	/// <summary>FTPのアイテムから削除用のアイテムを作成する</summary>
	public class RemoteEntryListing : EntryListing {
		/// <summary>対象となるFTPのFileSystemInfo配列</summary>
		private MELVALOR.IO.FileSystemInfo[] remoteItems;

		/// <summary>FileSystemInfo配列のコンストラクタ</summary>
		/// <param name="items">対象となるFileSystemInfo配列</param>
		/// <param name="rules">ルール</param>
		public RemoteEntryListing(MELVALOR.IO.FileSystemInfo[] items, RuleStore rules) : base(rules) {
			remoteItems = items;
		}

		/// <summary>単一のFileSystemInfoのコンストラクタ</summary>
		/// <param name="item">対象となるFileSystemInfo</param>
		/// <param name="rules">ルール</param>
		public RemoteEntryListing(MELVALOR.IO.FileSystemInfo item, RuleStore rules) : this(new MELVALOR.IO.FileSystemInfo[] { item }, rules) {
		}

		/// <summary>アイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		public override DropItem[] CreateNodes(FtpClient client) {
			ArrayList nodes = new ArrayList();
			foreach (MELVALOR.IO.FileSystemInfo item in remoteItems) {
				DropItem node = null;
				if (item is MELVALOR.IO.DirectoryInfo) {
					node = new RemoteDirectoryNode((MELVALOR.IO.DirectoryInfo)item, Context);
				}
				if (item is MELVALOR.IO.FileInfo) {
					node = new RemoteFileDeleteNode((MELVALOR.IO.FileInfo)item, Context);
				}
				// An item of neither remote type adds a null entry to the result.
				nodes.Add(node);
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}
	}
}
