/*
 * A list item for a single local file. Its name, size and last-write time are read from the
 * wrapped FileInfo each time they are asked for, and it reports itself as local and not a folder.
 * Its transfer hooks do nothing.
 */
using System;
using System.IO;
using Rules;

namespace LocalItems {
	///<summary>ローカルファイルリストアイテムのデータモデル</summary>
	public class LocalFileItem : LocalItem {
		/// <summary>対象のローカルFileInfo</summary>
		private FileInfo file;

		///<summary>ファイル名とかディレクトリ名とかドライブ名</summary>
		protected override string ItemName { get { return file.Name; } }
		///<summary>対象のFileInfo</summary>
		public FileInfo File { get { return file; } }
		///<summary>対象のFileSystemInfo</summary>
		public override FileSystemInfo Info { get { return file; } }
		///<summary>ファイルサイズ</summary>
		protected override long Size { get { return file.Length; } }
		///<summary>最終更新時間</summary>
		protected override DateTime LastModified { get { return file.LastWriteTime; } }
		///<summary>ローカルのアイテムか</summary>
		public override bool IsLocal { get { return true; } }
		///<summary>フォルダか</summary>
		public override bool IsFolder { get { return false; } }

		/// <summary>対象のFileInfoを取得するコンストラクタ</summary>
		/// <param name="file">取得対象のローカルFileInfo</param>
		/// <param name="rules">ルール</param>
		public LocalFileItem(FileInfo file, RuleStore rules) : base(rules) {
			this.file = file;
		}

		/// <summary>
		/// Nothing has to be prepared before transferring a local file.
		/// </summary>
		protected override void PrepareTransfer() {
		}

		/// <summary>
		/// Nothing has to be done after transferring a local file.
		/// </summary>
		protected override void CompleteTransfer() {
		}
	}
}
