/*
 * Builds two kinds of items from one set of local entries: local copies under localPrefix and
 * uploads under remotePrefix. A null prefix turns off that half, and when both are set the local
 * copy nodes come first in the result. Uploads are handed to a separate PathEntryListing that is
 * given the same Rules, set to overwrite with size comparison, and asked through GetNodes. The
 * local copy nodes are built here and share this listing's Context.
 */
using System.Collections;
using MELVALOR.Net;
using Rules;
using FtpItems;
using i;

namespace Listings {
	/// <summary>ローカルのアイテムからローカル複製用とアップロード用のアイテムを作成する</summary>
	public class MixedEntryListing : EntryListing {
		/// <summary>対象となるローカルのFileSystemInfo配列</summary>
		private System.IO.FileSystemInfo[] localEntries;
		/// <summary>ローカルの書き出し先</summary>
		private string localPrefix;
		/// <summary>FTPの書き出し先</summary>
		private string remotePrefix;

		/// <summary>コンストラクタ</summary>
		/// <param name="localEntries">対象となるFileSystemInfo配列</param>
		/// <param name="localPrefix">ローカルの書き出し先</param>
		/// <param name="remotePrefix">FTPの書き出し先</param>
		/// <param name="rules">ルール</param>
		public MixedEntryListing(System.IO.FileSystemInfo[] localEntries, string localPrefix, string remotePrefix, RuleStore rules) : base(rules) {
			this.localEntries = localEntries;
			this.localPrefix = localPrefix;
			this.remotePrefix = remotePrefix;
		}

		/// <summary>アイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		public override DropItem[] CreateNodes(FtpClient client) {
			ArrayList nodes = new ArrayList();
			// With both prefixes null the result is an empty array.
			if (localPrefix != null) {
				nodes.AddRange(CreateLocalNodes());
			}
			if (remotePrefix != null) {
				nodes.AddRange(CreateRemoteNodes(client));
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}

		/// <summary>アップロード用のアイテムを作成する</summary>
		/// <param name="client">FtpClient</param>
		/// <returns>作成したアイテム</returns>
		private DropItem[] CreateRemoteNodes(FtpClient client) {
			// Passing remotePrefix makes PathEntryListing use remotePrefix + item name rather than
			// mapping the path from the local root.
			EntryListing listing = new PathEntryListing(localEntries, remotePrefix, Rules);
			listing.Mode = TransferContext.TransferMode.Overwrite;
			// Size comparison is set only on this inner listing, not on this listing's Context.
			listing.Compare = TransferContext.CompareMode.Size;
			return listing.GetNodes(client);
		}

		/// <summary>ローカル複製用のアイテムを作成する</summary>
		/// <returns>作成したアイテム</returns>
		private DropItem[] CreateLocalNodes() {
			ArrayList nodes = new ArrayList();
			foreach (System.IO.FileSystemInfo entry in localEntries) {
				DropItem node = null;
				if (entry is System.IO.DirectoryInfo) {
					// The prefix and name are joined without a separator, so localPrefix must end
					// with one: "D:\bak\" + "a" gives "D:\bak\a", but "D:\bak" gives "D:\baka".
					System.IO.DirectoryInfo destinationFolder = new System.IO.DirectoryInfo(localPrefix + entry.Name);
					node = new LocalDirectoryCopyNode((System.IO.DirectoryInfo)entry, destinationFolder, Context);
				}
				if (entry is System.IO.FileInfo) {
					System.IO.FileInfo destinationFile = new System.IO.FileInfo(localPrefix + entry.Name);
					node = new LocalFileCopyNode((System.IO.FileInfo)entry, destinationFile, Context);
				}
				// An entry of neither type adds a null entry.
				nodes.Add(node);
			}
			return (DropItem[])nodes.ToArray(typeof(DropItem));
		}
	}
}
