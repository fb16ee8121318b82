/*
 * Turns local files and folders into upload work items. For each input BuildItems works out the
 * remote path in one of two ways: the fixed remotePath plus the item's name, or, when no
 * remotePath was given, the item's place under the site's local folder mapped onto the site's
 * remote folder by ToRemotePath. A new remote DirectoryInfo or FileInfo is made on the given
 * connection and paired with the local one: folders become RemoteDirectory items and files become
 * UploadFileItem items. The constructors without a path pass null, which selects the mapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELVALOR.IO;
using MELVALOR.Net;
using System.Windows.Forms;

// 操作する情報取得クラス

namespace App.Listing
{
	// 操作する情報取得クラス
	partial class LocalToRemoteBuilder : TransferTask
	{
		// 操作するファイル情報やディレクトリ情報
		private System.IO.FileSystemInfo[] items;
		// 転送先のパス (null ならローカルのフォルダの設定から作る)
		private string remotePath;

		#region "public LocalToRemoteBuilder( System.IO.FileSystemInfo _info, Encoding.FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_option">オプション情報</param>
		public LocalToRemoteBuilder( System.IO.FileSystemInfo _info, Encoding.FtpSiteSettings _option ) : this( new System.IO.FileSystemInfo[] { _info }, null, _option ) {}
		#endregion
		#region "public LocalToRemoteBuilder( System.IO.FileSystemInfo _info, string _ftp_path, Encoding.FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_ftp_path">転送先のパス</param>
		/// <param name="_option">オプション情報</param>
		public LocalToRemoteBuilder( System.IO.FileSystemInfo _info, string _ftp_path, Encoding.FtpSiteSettings _option ) : this( new System.IO.FileSystemInfo[] { _info }, _ftp_path, _option ) {}
		#endregion
		#region "public LocalToRemoteBuilder( System.IO.FileSystemInfo[] _info, Encoding.FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_option">オプション情報</param>
		public LocalToRemoteBuilder( System.IO.FileSystemInfo[] _info, Encoding.FtpSiteSettings _option ) : this( _info, null, _option ) { }
		#endregion
		#region "public LocalToRemoteBuilder( System.IO.FileSystemInfo[] _info, string _ftp_path, Encoding.FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_ftp_path">転送先のパス</param>
		/// <param name="_option">オプション情報</param>
		public LocalToRemoteBuilder( System.IO.FileSystemInfo[] _info, string _ftp_path, Encoding.FtpSiteSettings _option ) : base( _option )
		{
			items = _info;
			remotePath = _ftp_path;
		}
		#endregion


		#region "public override Files2.FileNode[] BuildItems( FtpClient _ftp_info )"
		// 情報を変換する
		/// <param name="_ftp_info"></param>
		/// <returns></returns>
		public override Files2.FileNode[] BuildItems( FtpClient _ftp_info )
		{
			List<Files2.FileNode> result = new List<Files2.FileNode>();

			// ファイル情報やディレクトリ情報を取得する
			string path;
			Files2.FileNode _file;
			MELVALOR.IO.DirectoryInfo remoteDirectory;
			MELVALOR.IO.FileInfo remoteFile;
			// With a fixed remotePath the name is appended directly, so that path has to end with
			// the remote separator.
			foreach( System.IO.FileSystemInfo _info in items )
			{
				// 転送先のパス
				if( remotePath == null ) { path = this.ToRemotePath( _info.FullName ); }
				else                     { path = remotePath + _info.Name; }

				// ファイル型
				_file = null;
				if( _info is System.IO.DirectoryInfo )
				{
					// FTPのディレクトリ情報を生成する
					remoteDirectory = new MELVALOR.IO.DirectoryInfo( _ftp_info, path );

					// ディレクトリ情報を取得する
					_file = new Files2.RemoteDirectory( remoteDirectory, (System.IO.DirectoryInfo)_info, this.Checker );
				}
				if( _info is System.IO.FileInfo )
				{
					// FTPのファイル情報を生成する
					remoteFile = new MELVALOR.IO.FileInfo( _ftp_info, path );

					// ファイル情報を取得する
					_file = new Files2.UploadFileItem( remoteFile, (System.IO.FileInfo)_info, this.Checker );
				}
				result.Add( _file );
			}

			return result.ToArray();
		}
		#endregion
		#region "protected string ToRemotePath( string _path )"
		// ファイル名を作成する
		/// <param name="_path"></param>
		/// <returns></returns>
		protected string ToRemotePath( string _path )
		{
			// ローカルのフォルダからの相対位置を取得する
			string relative = _path.Substring( this.Settings.LocalFolderFullPath.Length );

			// ftp用のパス区切り文字に置換する
			relative = relative.Replace( Config.AppConstants.SystemSeparator, Config.AppConstants.RemoteSeparator );

			// FTPのルートパス + / + 相対位置
			relative = this.Settings.RemoteFolder + Config.AppConstants.RemoteSeparator + relative;

			// 2重にスラッシュが並んでいたら、1つにする
			string single = Config.AppConstants.RemoteSeparator.ToString();
			// _path has to start with LocalFolderFullPath, or the Substring above cuts it in the
			// wrong place or throws. With local folder C:\site, remote folder /www and _path
			// C:\site\img\a.png, the part \img\a.png becomes /img/a.png, then /www//img/a.png, and
			// the loop reduces it to /www/img/a.png.
			string twice = single + single;
			// Replace runs again and again because one pass turns /// into //; a///b becomes a//b
			// and then a/b.
			while( relative.IndexOf( twice ) != -1 )
			{
				relative = relative.Replace( twice, single );
			}

			// FTPのディレクトリ情報
			return relative;
		}
		#endregion
	}
}
