/*
 * A work item that deletes one file on the FTP server. Most properties are constants: the sizes
 * are zero, there is no local counterpart, Access and Status are always Removed, and IsRunning is
 * always true, so the item can start at once. Execute moves the file onto the FtpClient it is
 * given if the file came from another client, deletes it and sets Prefix to the success message.
 * Discard does nothing. DirectoryItem creates one of these for each file it finds while listing a
 * directory for deletion.
 */
using MELVALOR.IO;
using MELVALOR.Net;
// ファイルリスト情報 (削除するだけ)
// 削除後、ディレクトリが空の場合は、そのディレクトリも削除するので、歯抜けのファイルリスト情報が流れてくる

namespace App.Files2
{
	partial class DeleteFileItem : FileNode
	{
		// 削除するファイル
		private FileInfo remoteFile;

		#region "public override Connections.Attributes Options"
		// オブジェクトの種別
		public override Connections.Attributes Options
		{
			get
			{
				return Connections.Attributes.Delete;
			}
		}
		#endregion

		#region "public override bool IsDirectory"
		// ファイルかどうか
		public override bool IsDirectory
		{
			get
			{
				// 削除で使用するので使用する列挙体が無いためファイルリストにしている
				return false;
			}
		}
		#endregion

		#region "public override bool IsReadOnly"
		// サイズの計算が必要かどうか
		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region "public override long Size"
		// オブジェクトのサイズ
		public override long Size
		{
			get
			{
				// ファイル削除時はサイズが不要
				return 0L;
			}
		}
		#endregion

		#region "public override string Description"
		// オブジェクトのパス
		public override string Description
		{
			get
			{
				// Description is the full remote path, while DisplayName is only the file name.
				return this.remoteFile.FullName;
			}
		}
		#endregion

		#region "public override bool IsPaused"
		// サイズの再計算が必要かどうか
		public override bool IsPaused
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region "public override long TotalBytes"
		// オブジェクトのサイズ
		public override long TotalBytes
		{
			get
			{
				// ファイル削除時はサイズが不要
				return 0L;
			}
		}
		#endregion

		#region "public DeleteFileItem( FileInfo _file, Sync.OverwriteChecker _checker )"
		// コンストラクタ
		/// <param name="_file">ファイル情報</param>
		/// <param name="_checker">送受信情報</param>
		public DeleteFileItem( FileInfo _file, Sync.OverwriteChecker _checker ) : base( _checker )
		{
			remoteFile = _file;
		}
		#endregion


		// オブジェクト情報

		#region "public override bool IsRunning"
		// ディレクトリ情報コピー完了通知イベントを発行するかどうか
		public override bool IsRunning
		{
			get
			{
				// A file delete waits for nothing, unlike a deferred DirectoryItem, which waits
				// until all of its contents are finished.
				return true;
			}
		}
		#endregion

		#region "public override string FullPath"
		// オブジェクトの親ディレクトリ情報
		public override string FullPath
		{
			// FullPath is the file's parent directory mapped to a local path by the checker's
			// settings, not the path of the file itself.
			get
			{
				// 指定されたファイルの親ディレクトリを取得する
				return this.Checker.Settings.ToLocalPath( this.remoteFile.Directory );
			}
		}
		#endregion

		#region "public override string Name"
		// オブジェクトの親ディレクトリのパス
		public override string Name
		{
			get
			{
				// ファイル削除時はディレクトリのパスは不要
				return "";
			}
		}
		#endregion

		#region "public override MELVALOR.IO.FileSystemInfo RemoteInfo"
		// MELVALOR.IO.FileSystemInfo
		public override MELVALOR.IO.FileSystemInfo RemoteInfo
		{
			get
			{
				return remoteFile;
			}
		}
		#endregion

		#region "public override System.IO.FileSystemInfo LocalInfo"
		// System.IO.FileSystemInfo
		public override System.IO.FileSystemInfo LocalInfo
		{
			get
			{
				// MELVALOR.FileInfo は System.IO.FileInfo を継承してないので含まれない
				return null;
			}
		}
		#endregion

		#region "public override string DisplayName"
		// エントリ名
		public override string DisplayName
		{
			get
			{
				return this.remoteFile.Name;
			}
		}
		#endregion

		#region "public override FileNode.ItemKind Kind"
		// オブジェクトの処理の種別
		public override FileNode.ItemKind Kind
		{
			get
			{
				return FileNode.ItemKind.File;
			}
		}
		#endregion

		#region "public override FileNode.ItemStatus Access"
		// オブジェクトのサイズの再計算の状態
		public override FileNode.ItemStatus Access
		{
			get
			{
				// Access and Status both return Removed, even before Execute has run.
				return FileNode.ItemStatus.Removed;
			}
		}
		#endregion

		#region "public override FileNode.ItemStatus Status"
		// オブジェクトの処理状態
		public override FileNode.ItemStatus Status
		{
			get
			{
				return FileNode.ItemStatus.Removed;
			}
		}
		#endregion

		#region "public override bool IsHidden"
		// ファイルは残っているかどうか
		public override bool IsHidden
		{
			get
			{
				// 常に残さない
				return false;
			}
		}
		#endregion


		// 処理中の情報を取得する

		#region "protected override void Execute( FtpClient _ftp_info )"
		// ファイルを削除する
		/// <param name="_ftp_info">FTPクライアントから</param>
		protected override void Execute( FtpClient _ftp_info )
		{
			// FtpClient が違うとファイルの情報がとれない
			if( this.remoteFile.FtpClient != _ftp_info )
			{
				// A FileInfo bound to another connection is rebuilt from its full path on the
				// connection passed to Execute, so the Delete below uses that connection.
				this.remoteFile = new FileInfo( _ftp_info, this.remoteFile.FullName );
			}

			// 削除する
			this.remoteFile.Delete();

			// 成功通知
			this.Prefix = "ファイルを削除しました。";
		}
		#endregion
		#region "public override void Discard()"
		/// <summary>
		/// 処理を取り消す
		/// </summary>
		public override void Discard()
		{
			// このクラスは使用しないが、使用するクラスのためにここに書く
		}
		#endregion
	}
}
