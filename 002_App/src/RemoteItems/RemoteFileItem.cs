/*
 * A list item for a single remote file. Its name, size and last-write time are read from the
 * wrapped remote FileInfo each time they are asked for, and it reports itself as not local and not
 * a folder. Its transfer hooks do nothing.
 */
using System;
using MELVALOR.IO;
using Rules;

namespace RemoteItems {
	///<summary>FTPファイルリストアイテムのデータモデル</summary>
	public class RemoteFileItem : RemoteItem {
		/// <summary>対象のFTPのFileInfo</summary>
		private FileInfo file;

		///<summary>対象のFileSystemInfo</summary>
		public override FileSystemInfo Info { get { return file; } }
		///<summary>対象のFileInfo</summary>
		public FileInfo File { get { return file; } }
		///<summary>ファイル名とかディレクトリ名とかドライブ名</summary>
		protected override string ItemName { get { return file.Name; } }
		///<summary>ファイルサイズ</summary>
		protected override long Size { get { return file.Length; } }
		///<summary>最終更新時間</summary>
		protected override DateTime LastModified { get { return file.LastWriteTime; } }
		///<summary>ローカルのアイテムか</summary>
		public override bool IsLocal { get { return false; } }
		///<summary>フォルダか</summary>
		public override bool IsFolder { get { return false; } }

		/// <summary>対象のFileInfoを取得するコンストラクタ</summary>
		/// <param name="file">取得対象のFtp用 FileInfo</param>
		/// <param name="rules">ルール</param>
		public RemoteFileItem(FileInfo file, RuleStore rules) : base(rules) {
			this.file = file;
		}

		/// <summary>
		/// Nothing has to be prepared before transferring a remote file.
		/// </summary>
		protected override void PrepareTransfer() {
		}

		/// <summary>
		/// Nothing has to be done after transferring a remote file.
		/// </summary>
		protected override void CompleteTransfer() {
		}
	}
}
