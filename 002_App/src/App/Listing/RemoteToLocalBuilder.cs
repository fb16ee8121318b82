/*
 * Turns FTP-side files and directories into download work items. Each input's local target comes
 * from ToLocalPath, which maps its place under the site's remote folder onto the site's local
 * folder. Directories become FtpDirectoryItem items, and files become FtpFileItem items that are
 * also given the remote file's CreationTime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELVALOR.IO;

// 操作する情報取得クラス

namespace App.Listing
{
	// 操作する情報取得クラス
	partial class RemoteToLocalBuilder : TransferTask
	{
		// 操作するファイル情報やディレクトリ情報
		private MELVALOR.IO.FileSystemInfo[] items;

		#region "public RemoteToLocalBuilder( MELVALOR.IO.FileSystemInfo[] _info, Encoding.FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_option">オプション情報</param>
		public RemoteToLocalBuilder( MELVALOR.IO.FileSystemInfo[] _info, Encoding.FtpSiteSettings _option ) : base( _option )
		{
			items = _info;
		}
		#endregion
		#region "public RemoteToLocalBuilder( MELVALOR.IO.FileSystemInfo _info, Encoding.FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_option">オプション情報</param>
		public RemoteToLocalBuilder( MELVALOR.IO.FileSystemInfo _info, Encoding.FtpSiteSettings _option ) : this( new MELVALOR.IO.FileSystemInfo[] { _info }, _option ) { }
		#endregion


		#region "public override Files2.FileNode[] BuildItems( FtpClient _ftp_info )"
		// 情報を変換する
		/// <param name="_ftp_info"></param>
		/// <returns></returns>
		public override Files2.FileNode[] BuildItems( MELVALOR.Net.FtpClient _ftp_info )
		{
			List<Files2.FileNode> result = new List<Files2.FileNode>();

			// ファイル情報やディレクトリ情報を取得する
			Files2.FileNode _file;
			System.IO.DirectoryInfo localDirectory;
			System.IO.FileInfo localFile;
			foreach( MELVALOR.IO.FileSystemInfo _info in items )
			{
				// ファイル型
				_file = null;
				if( _info is MELVALOR.IO.DirectoryInfo )
				{
					// ディレクトリ情報を生成する
					localDirectory = new System.IO.DirectoryInfo( this.ToLocalPath( _info.FullName ) );

					// ディレクトリ情報を取得する
					_file = new Files2.FtpDirectoryItem( (MELVALOR.IO.DirectoryInfo)_info, localDirectory, this.Checker );
				}
				if( _info is MELVALOR.IO.FileInfo )
				{
					// ファイル情報を生成する
					localFile = new System.IO.FileInfo( this.ToLocalPath( _info.FullName ) );

					// ファイル情報を取得する
					_file = new Files2.FtpFileItem( (MELVALOR.IO.FileInfo)_info, localFile, _info.CreationTime, this.Checker );
				}
				result.Add( _file );
			}

			return result.ToArray();
		}
		#endregion
		#region "protected string ToLocalPath( string _path )"
		// ファイル名を作成する
		/// <param name="_path">パス</param>
		/// <returns></returns>
		protected string ToLocalPath( string _path )
		{
			// FTPのフォルダからの相対位置を取得する (フォルダ自身のパスは末尾の / がない)
			string relative = _path.Length < this.Settings.RemoteFolder.Length ? string.Empty : _path.Substring( this.Settings.RemoteFolder.Length );

			// path のパス区切り文字に戻す
			relative = relative.Replace( Config.AppConstants.RemoteSeparator, Config.AppConstants.SystemSeparator );

			// ローカルのパス + FTPの相対位置
			relative = this.Settings.LocalFolderFullPath + Config.AppConstants.SystemSeparator + relative;

			// 2重にバックスラッシュが並んでいたら、1つにする
			string single = Config.AppConstants.SystemSeparator.ToString();
			// With remote folder /www and local folder C:\site, the path /www/img/a.png gives
			// /img/a.png, then \img\a.png, then C:\site\\img\a.png, which the loop reduces to
			// C:\site\img\a.png. A path shorter than the remote folder, such as /www when the
			// setting is /www/, gives an empty part and so maps to the local folder itself.
			string twice = single + single;

			// UNCパスチェック。 \\ から始まる場合 2 文字目以降をチェックする
			bool isUnc = relative.StartsWith( twice );

			// The search starts at index 1, so a leading \\ by itself does not keep the loop
			// going. Replace still acts on the whole string, though, including its start, which is
			// why the UNC fix below is needed.
			while( relative.IndexOf( twice, 1 ) != -1 )
			{
				relative = relative.Replace( twice, single );
			}

			// UNC の場合は先頭を2つに戻す
			if( isUnc && !relative.StartsWith( twice ) )
			{
				// The second leading backslash of a UNC path is restored when Replace took it. For
				// example, "\\srv\share\\a" becomes "\srv\share\a" and then "\\srv\share\a".
				relative = single + relative;
			}

			return relative;
		}
		#endregion
	}
}
