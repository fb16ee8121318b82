/*
 * Builds work items that send one selection of local files and folders to two places at once, a
 * local copy folder and an FTP folder. BuildItems adds the local copy items when localPath is set
 * and then the upload items when remotePath is set, so local items come first. If both paths are
 * null it returns an empty array. The upload half is handed to a LocalToRemoteBuilder set to
 * compare Always in Upload mode.
 */
using System.Collections.Generic;
using MELVALOR.IO;
using App.Files2;
using App.Encoding;

// 操作する情報取得クラス

namespace App.Listing
{
	// 操作する情報取得クラス
	partial class CombinedEntryBuilder : TransferTask
	{
		// 操作するファイル情報やディレクトリ情報
		private System.IO.FileSystemInfo[] items;
		// ローカル側のパス
		private string localPath;
		// FTP側のパス
		private string remotePath;

		#region "public CombinedEntryBuilder( System.IO.FileSystemInfo[] _info, string _local_path, string _ftp_path, FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_local_path">ローカル側のパス</param>
		/// <param name="_ftp_path">FTP側のパス</param>
		/// <param name="_option">オプション情報</param>
		public CombinedEntryBuilder( System.IO.FileSystemInfo[] _info, string _local_path, string _ftp_path, FtpSiteSettings _option ) : base( _option )
		{
			items = _info;
			localPath = _local_path;
			remotePath = _ftp_path;
		}
		#endregion


		#region "public override FileNode[] BuildItems( MELVALOR.Net.FtpClient _ftp_info )"
		// 情報を変換する
		/// <param name="_ftp_info"></param>
		/// <returns></returns>
		public override FileNode[] BuildItems( MELVALOR.Net.FtpClient _ftp_info )
		{
			List<FileNode> result = new List<FileNode>();
			if( localPath != null )
			{
				// ローカル側にコピーする情報を取得する
				result.AddRange( this.BuildLocalItems() );
			}
			if( remotePath != null )
			{
				// FTP側に転送する情報を取得する
				result.AddRange( this.BuildRemoteItems( _ftp_info ) );
			}
			return result.ToArray();
		}
		#endregion


		#region "private FileNode[] BuildRemoteItems( MELVALOR.Net.FtpClient _ftp_info )"
		// FTP側に転送する情報を取得する
		/// <param name="_ftp_info"></param>
		/// <returns></returns>
		private FileNode[] BuildRemoteItems( MELVALOR.Net.FtpClient _ftp_info )
		{
			TransferTask task = new LocalToRemoteBuilder( items, remotePath, this.Settings );
			// These two options are set on the inner builder; nothing from this builder's own
			// CompareOption or SyncOption is copied across.
			task.CompareOption = Sync.OverwriteChecker.CompareMode.Always;
			task.SyncOption = Sync.OverwriteChecker.SyncMode.Upload;
			return task.BuildItems( _ftp_info );
		}
		#endregion
		#region "private FileNode[] BuildLocalItems()"
		// ローカル側にコピーする情報を取得する
		private FileNode[] BuildLocalItems()
		{
			List<FileNode> result = new List<FileNode>();
			FileNode item;
			System.IO.DirectoryInfo _info;
			System.IO.FileInfo _file;
			foreach( System.IO.FileSystemInfo _local in items )
			{
				// 情報を取得する
				item = null;
				// The copy target is localPath with the item name appended and no separator added,
				// so localPath has to end with a separator.
				if( _local is System.IO.DirectoryInfo )
				{
					// ディレクトリ情報を作る
					_info = new System.IO.DirectoryInfo( localPath + _local.Name );

					// ディレクトリ情報を取得する
					item = new LocalDirectoryItem( (System.IO.DirectoryInfo)_local, _info, this.Checker );
				}
				if( _local is System.IO.FileInfo )
				{
					// ファイル情報を作る
					_file = new System.IO.FileInfo( localPath + _local.Name );

					// ファイル情報を取得する
					item = new LocalFileItem( (System.IO.FileInfo)_local, _file, this.Checker );
				}
				// An input that is neither a DirectoryInfo nor a FileInfo adds null here, so the
				// result keeps one slot for each input.
				result.Add( item );
			}

			return result.ToArray();
		}
		#endregion
	}
}
