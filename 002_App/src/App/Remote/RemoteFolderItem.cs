using System;
using System.IO;
using MELVALOR.IO;
using FtpClient = MELVALOR.Net.FtpClient;

// ディレクトリ情報

namespace App.Remote
{
	partial class RemoteFolderItem : RemoteFileNode
	{
		#region "public override MELVALOR.IO.FileSystemInfo RemoteInfo"
		public override MELVALOR.IO.FileSystemInfo RemoteInfo
		{
			get
			{
				return folder;
			}
		}
		#endregion

		#region "public MELVALOR.IO.DirectoryInfo Folder"
		public MELVALOR.IO.DirectoryInfo Folder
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
				return this.folder.Name;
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
				return this.folder.LastWriteTime;
			}
		}
		#endregion

		#region "public override bool IsDirectory"
		// ディレクトリかどうか
		public override bool IsDirectory
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public override Listing2.FileNode Root"
		// ボリュームコントロール
		public override Listing2.FileNode Root
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region "public override bool IsVisible"
		// 「ファイル」-「プロパティ」ダイアログを表示することができるかどうか
		public override bool IsVisible
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public MELVALOR.IO.DirectoryInfo CreateNewFolder( )"
		// 新しいフォルダを作成する
		public MELVALOR.IO.DirectoryInfo CreateNewFolder()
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
				// The numbering follows the same sequence as for local folders: NewFolder, then
				// NewFolder1, NewFolder2 and so on.
				name = "NewFolder" + counter.ToString();
			}

			// A full path is built under this folder and passed to CreateSubdirectory.
			return this.folder.CreateSubdirectory( this.folder.FullName + Config.AppConstants.RemoteSeparator + name );
		}
		#endregion
	}
}
