/*
 * A list item for a local folder that also serves as its own container, so items inside it are
 * listed through this object. It reports a size of 0 and its last-write time from the
 * DirectoryInfo. CreateNewFolder makes a subfolder with the first free "NewFolder" name.
 */
using System;
using System.IO;
using Rules;
using Ui;

namespace LocalItems {
	///<summary>ローカルフォルダリストアイテムのデータモデル</summary>
	public class LocalFolderItem : LocalItem {
		/// <summary>対象のローカルDirectoryInfo</summary>
		private DirectoryInfo folder;

		///<summary>対象のDirectoryInfo</summary>
		public DirectoryInfo Folder { get { return folder; } }
		///<summary>対象のFileSystemInfo</summary>
		public override FileSystemInfo Info { get { return folder; } }
		///<summary>ファイル名とかディレクトリ名とかドライブ名</summary>
		protected override string ItemName { get { return folder.Name; } }
		///<summary>ファイルサイズ</summary>
		protected override long Size { get { return 0; } }
		///<summary>最終更新時間</summary>
		protected override DateTime LastModified { get { return folder.LastWriteTime; } }
		///<summary>ローカルのアイテムか</summary>
		public override bool IsLocal { get { return true; } }
		///<summary>格納先</summary>
		public override Controllers.ItemContainer Container { get { return this; } }
		///<summary>フォルダか</summary>
		public override bool IsFolder { get { return true; } }

		/// <summary>対象のDirectoryInfoを取得するコンストラクタ</summary>
		/// <param name="folder">取得対象のローカルDirectoryInfo</param>
		/// <param name="rules">ルール</param>
		public LocalFolderItem(DirectoryInfo folder, RuleStore rules) : base(rules) {
			this.folder = folder;
		}

		/// <summary>ローカルに新しいフォルダを作成する</summary>
		public DirectoryInfo CreateNewFolder() {
			string name = "NewFolder";
			int number = 0;
			// The name is used as a search pattern with no wildcards, so it matches only a
			// subfolder with that exact name. With "NewFolder" and "NewFolder1" present, the loop
			// stops at "NewFolder2". Files with that name are not checked.
			while(folder.GetDirectories(name).Length != 0) {
				number++;
				name = "NewFolder" + number.ToString();
			}
			// The new folder is created under this folder's full path, and the returned
			// DirectoryInfo describes it.
			return Directory.CreateDirectory(folder.FullName + PathConstants.RemoteSeparator + name);
		}
	}
}
