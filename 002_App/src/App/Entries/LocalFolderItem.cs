using System;
using System.IO;

// ローカル側のフォルダを管理する

namespace App.Entries
{
	partial class LocalFolderItem : FileEntryNode
	{
		/// <summary>
		/// DeleteKey works by reading the whole section, clearing it, and writing back every key
		/// except the one named, compared without regard to case.
		/// </summary>
		public DirectoryInfo Folder
		{
			get
			{
				return folder;
			}
		}


		#region "public override FileSystemInfo Info"
		public override FileSystemInfo Info
		{
			get
			{
				return folder;
			}
		}
		#endregion

		#region "protected override string DisplayName"
		// ファイル名
		protected override string DisplayName
		{
			get
			{
				return folder.Name;
			}
		}
		#endregion

		#region "protected override long SizeBytes"
		// ファイルサイズ
		protected override long SizeBytes
		{
			get
			{
				return 0;
			}
		}
		#endregion

		#region "protected override DateTime ModifiedAt"
		// 最終更新日時
		protected override DateTime ModifiedAt
		{
			get
			{
				return folder.LastWriteTime;
			}
		}
		#endregion

		#region "public override bool IsDirectory { get; }"
		// ディレクトリかどうか
		public override bool IsDirectory
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public override Listing2.FileNode Root { get; }"
		// ボリュームコントロール
		public override Listing2.FileNode Root
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region "public override bool IsVisible { get; }"
		// 「ファイル」-「プロパティ」ダイアログを表示することができるかどうか
		public override bool IsVisible
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public DirectoryInfo CreateNewFolder()"
		/// <summary>
		/// Names are tried in the order NewFolder, NewFolder1, NewFolder2 and so on, until the
		/// first name not already present under this folder.
		/// </summary>
		public DirectoryInfo CreateNewFolder()
		{
			// この下で作成するディレクトリの名前を検索する
			string name = "NewFolder";

			// 重複を防ぐカウンタ
			int counter = 0;

			// ディレクトリが存在する限り
			while( this.folder.GetDirectories( name ).Length != 0 )
			{
				// 次に使用するディレクトリ名を作成する
				counter += 1;
				name = "NewFolder" + counter.ToString();
			}

			// The new folder is created directly under this folder.
			return Directory.CreateDirectory( this.folder.FullName + Config.AppConstants.RemoteSeparator + name );
		}
		#endregion
	}
}
