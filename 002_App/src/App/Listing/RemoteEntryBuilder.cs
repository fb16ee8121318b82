/*
 * Turns FTP-side files and directories into delete work items, one for each input in input order.
 * A directory becomes a DirectoryItem, which lists and deletes its contents when it runs, and a
 * file becomes a DeleteFileItem. All the items share this builder's Checker.
 */
using System.Collections.Generic;
using MELVALOR.IO;
using MELVALOR.Net;
using App.Files2;
using App.Encoding;
// 削除する情報取得クラス

namespace App.Listing
{
	// 削除する情報取得クラス
	partial class RemoteEntryBuilder : TransferTask
	{
		// 操作するファイル情報やディレクトリ情報
		private MELVALOR.IO.FileSystemInfo[] items;

		#region "public RemoteEntryBuilder( MELVALOR.IO.FileSystemInfo[] _info, FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_option">オプション</param>
		public RemoteEntryBuilder( MELVALOR.IO.FileSystemInfo[] _info, FtpSiteSettings _option ) : base( _option )
		{
			items = _info;
		}
		#endregion
		#region "public RemoteEntryBuilder( MELVALOR.IO.FileSystemInfo _info, FtpSiteSettings _option )"
		// コンストラクタ
		/// <param name="_info">ファイル情報やディレクトリ情報</param>
		/// <param name="_option">オプション</param>
		public RemoteEntryBuilder( MELVALOR.IO.FileSystemInfo _info, FtpSiteSettings _option ) : this( new MELVALOR.IO.FileSystemInfo[] { _info }, _option ) {}
		#endregion


		#region "public override FileNode[] BuildItems( FtpClient _ftp_info )"
		// 情報を変換する
		/// <param name="_ftp_info"></param>
		/// <returns></returns>
		public override FileNode[] BuildItems( FtpClient _ftp_info )
		{
			List<FileNode> result = new List<FileNode>();

			// ファイル情報やディレクトリ情報を取得する
			FileNode item;
			foreach( MELVALOR.IO.FileSystemInfo _info in this.items )
			{
				// ファイル型
				item = null;
				if( _info is MELVALOR.IO.DirectoryInfo )
				{
					// ディレクトリ情報を取得する
					item = new DirectoryItem( (MELVALOR.IO.DirectoryInfo)_info, this.Checker );
				}
				if( _info is MELVALOR.IO.FileInfo )
				{
					// ファイル情報を取得する
					item = new DeleteFileItem( (MELVALOR.IO.FileInfo)_info, this.Checker );
				}
				// An input that is neither type leaves null in its slot.
				result.Add( item );
			}

			return result.ToArray();
		}
		#endregion
	}
}
