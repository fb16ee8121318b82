/*
 * A list item for a remote folder that also serves as its own container for listing its contents.
 * It reports a size of 0 and its last-write time from the remote DirectoryInfo. CreateNewFolder
 * makes a subfolder with the first "NewFolder" name not already taken on the server.
 */
using System;
using MELVALOR.IO;
using Rules;
using Ui;

namespace RemoteItems {
	///<summary>FTPフォルダリストアイテムのデータモデル</summary>
	public class RemoteFolderItem : RemoteItem {
		/// <summary>対象のFTPのDirectoryInfo</summary>
		private DirectoryInfo folder;

		///<summary>対象のFileSystemInfo</summary>
		public override FileSystemInfo Info { get { return folder; } }
		///<summary>対象のDirectoryInfo</summary>
		public DirectoryInfo Folder { get { return folder; } }
		///<summary>ファイル名とかディレクトリ名とかドライブ名</summary>
		protected override string ItemName { get { return folder.Name; } }
		///<summary>ファイルサイズ</summary>
		protected override long Size { get { return 0; } }
		///<summary>最終更新時間</summary>
		protected override DateTime LastModified { get { return folder.LastWriteTime; } }
		///<summary>ローカルのアイテムか</summary>
		public override bool IsLocal { get { return false; } }
		///<summary>格納先</summary>
		public override Controllers.ItemContainer Container { get { return this; } }
		///<summary>フォルダか</summary>
		public override bool IsFolder { get { return true; } }

		/// <summary>対象のDirectoryInfoを取得するコンストラクタ</summary>
		/// <param name="folder">取得対象のFtp用 DirectoryInfo</param>
		/// <param name="rules">ルール</param>
		public RemoteFolderItem(DirectoryInfo folder, RuleStore rules) : base(rules) {
			this.folder = folder;
		}

		/// <summary>ＦＴＰソースに新しく作る</summary>
		public DirectoryInfo CreateNewFolder() {
			string str = "NewFolder";
			int num = 0;
			// The server is asked for subfolders matching the candidate name. With "NewFolder" and
			// "NewFolder1" taken, the loop ends at "NewFolder2".
			while(folder.GetDirectories(str).Length != 0) {
				num++;
				str = "NewFolder" + num.ToString();
			}
			// The argument passed in is the full path of the new folder, built from this folder's
			// FullName, not just the bare name.
			return folder.CreateSubdirectory(folder.FullName + PathConstants.RemoteSeparator + str);
		}
	}
}
