/*
 * Wraps local files and folders as work items, one for each input in input order, all using this
 * builder's Checker. Each DirectoryInfo becomes a FileItem and each FileInfo a FolderItem. The
 * single-item constructor wraps its argument in a one-element array.
 */
using System.Collections.Generic;
using System.IO;
using MELVALOR.Net;
using App.Files2;
using App.Encoding;

// ファイル情報

namespace App.Listing
{
	partial class LocalEntryBuilder : TransferTask
	{
		// 操作するファイル情報やディレクトリ情報
		private System.IO.FileSystemInfo[] items;

		#region "public LocalEntryBuilder( System.IO.FileSystemInfo _info, FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">情報</param>
		/// <param name="_option">オプション</param>
		public LocalEntryBuilder( System.IO.FileSystemInfo _info, FtpSiteSettings _option ) : this( new System.IO.FileSystemInfo[] { _info }, _option ) { }
		#endregion
		#region "public LocalEntryBuilder( System.IO.FileSystemInfo[] _info, FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">情報</param>
		/// <param name="_option">オプション</param>
		public LocalEntryBuilder( System.IO.FileSystemInfo[] _info, FtpSiteSettings _option ) : base( _option )
		{
			items = _info;
		}
		#endregion


		#region "public override FileNode[] BuildItems( FtpClient _ftp_info )"
		// 情報を変換する
		/// <param name="_ftp_info"></param>
		/// <returns></returns>
		public override FileNode[] BuildItems( FtpClient _ftp_info )
		{
			List<FileNode> result = new List<FileNode>();

			// ファイル情報やディレクトリ情報を取得する
			FileNode _file;
			foreach( System.IO.FileSystemInfo _info in items )
			{
				// ファイル型
				_file = null;
				if( _info is System.IO.DirectoryInfo )
				{
					// ディレクトリ情報を取得する
					_file = new FileItem( (System.IO.DirectoryInfo)_info, this.Checker );
				}
				if( _info is System.IO.FileInfo )
				{
					// ファイル情報を取得する
					_file = new FolderItem( (System.IO.FileInfo)_info, this.Checker );
				}
				// An input of any other type leaves null in its slot, so the result has one entry
				// per input.
				result.Add( _file );
			}

			return result.ToArray();
		}
		#endregion
	}
}
