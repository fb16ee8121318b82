/*
 * A work item that uploads one local file to a path on the FTP server. Execute rebinds the remote
 * file to the connection it is given and takes the transfer type and connection mode from the
 * checker. It sends the file as it is, unless the checker names an encoding that differs from the
 * one DecodedFile reports, in which case it sends the converted content. It then may add a
 * PermissionEntry child and copy the local last-write time to the remote file. Prefix is a success
 * message plus notes on the connection mode, the conversion and any timestamp failure. Discard
 * deletes the remote file if it exists.
 */
using MELVALOR.IO;
using MELVALOR.Net;
// ファイル

namespace App.Files2
{
	partial class UploadFileItem : FileNode
	{
		// 送信先のファイル
		private FileInfo remoteFile;
		// 送信するファイル
		private System.IO.FileInfo localFile;
		// 送信したファイルのサイズ
		private long sourceSize;

		#region "public override Connections.Attributes Options"
		// オブジェクトの種別
		public override Connections.Attributes Options
		{
			get
			{
				return Connections.Attributes.Upload;
			}
		}
		#endregion

		#region "public override bool IsDirectory"
		// ファイルかどうか
		public override bool IsDirectory
		{
			get
			{
				// 指定されたパスがファイルだったときのデータなのでファイル
				return true;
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
			// sourceSize stays 0 until Execute stores the local length, while TotalBytes reads the
			// local file's length every time it is asked.
			get
			{
				// 元ファイルサイズを取得する
				return this.sourceSize;
			}
		}
		#endregion

		#region "public override bool IsPaused"
		// サイズの再計算が必要かどうか
		public override bool IsPaused
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public override long TotalBytes"
		// オブジェクトのサイズ
		public override long TotalBytes
		{
			get
			{
				// ローカル上のファイルサイズを取得する
				return this.localFile.Length;
			}
		}
		#endregion

		#region "public UploadFileItem( FileInfo _ftp, System.IO.FileInfo _file, Sync.OverwriteChecker _checker )"
		// コンストラクタ
		/// <param name="_ftp">FTPのファイル名</param>
		/// <param name="_file">ローカルファイル名</param>
		/// <param name="_checker">情報</param>
		public UploadFileItem( FileInfo _ftp, System.IO.FileInfo _file, Sync.OverwriteChecker _checker ) : base( _checker )
		{
			// 情報を設定する
			this.remoteFile = _ftp;
			this.localFile = _file;
		}
		#endregion


		// ファイル情報

		#region "public override bool IsRunning"
		// ディレクトリ情報コピー完了通知イベントを発行するかどうか
		public override bool IsRunning
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region "public override string FullPath"
		// 親ディレクトリ情報
		public override string FullPath
		{
			// FullPath is the remote parent directory mapped to a local path, while Name is the
			// local parent folder's full path.
			get
			{
				// 指定されたファイルの親ディレクトリの情報を返す
				return base.Checker.Settings.ToLocalPath( this.remoteFile.Directory );
			}
		}
		#endregion

		#region "public override string Name"
		// 親ディレクトリパス
		public override string Name
		{
			get
			{
				// 指定されたファイルのディレクトリを返す
				return this.localFile.Directory.FullName;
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
				return localFile;
			}
		}
		#endregion

		#region "public override string DisplayName"
		// エントリ名
		public override string DisplayName
		{
			get
			{
				// 指定されたファイルのエントリ名を返す
				return this.remoteFile.Name;
			}
		}
		#endregion

		#region "public override FileNode.ItemKind Kind"
		// ファイルの処理の種別
		public override FileNode.ItemKind Kind
		{
			get
			{
				return FileNode.ItemKind.File;
			}
		}
		#endregion

		#region "public override FileNode.ItemStatus Access"
		// ファイルのサイズについて
		public override FileNode.ItemStatus Access
		{
			get
			{
				return FileNode.ItemStatus.Completed;
			}
		}
		#endregion

		#region "public override FileNode.ItemStatus Status"
		// ファイルの処理状態
		public override FileNode.ItemStatus Status
		{
			get
			{
				return FileNode.ItemStatus.Completed;
			}
		}
		#endregion

		#region "public override bool IsHidden"
		// ファイルは残っているかどうか
		public override bool IsHidden
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region "public override string Description"
		// オブジェクトのパス
		public override string Description
		{
			get
			{
				return this.localFile.FullName;
			}
		}
		#endregion


		// 処理中の情報を取得する

		#region "protected override void Execute( FtpClient _ftp_info )"
		// ファイルを送信する
		/// <param name="_ftp_info">FTPクライアントから</param>
		protected override void Execute( FtpClient _ftp_info )
		{
			// FtpClient が違うとファイルの情報がとれない
			if( this.remoteFile.FtpClient != _ftp_info )
			{
				// The rebind has to come before TransferType and ConnectionMode are set below,
				// because they are set on whatever object remoteFile holds at that point.
				this.remoteFile = new FileInfo( _ftp_info, this.remoteFile.FullName );
			}

			// サイズを取る
			this.sourceSize = this.localFile.Length;

			// 転送モード
			this.remoteFile.TransferType = this.Checker.GetTransferType( this.remoteFile );

			// 送受信モード
			this.remoteFile.ConnectionMode = this.Checker.GetConnectionMode( this.ConnectionSetting );

			// 注記
			string note = "";

			// 設定と違う送受信モードで処理した場合は注記する
			if( this.remoteFile.ConnectionMode != ConnectionModes.Default
				&& this.remoteFile.ConnectionMode != this.Checker.Settings.ConnectionMode )
			{
				// A note is made only when the chosen mode is neither Default nor the site's
				// configured mode; using Passive on a site set to Active gives the Passive note.
				switch( this.remoteFile.ConnectionMode )
				{
				case ConnectionModes.Active:
					{
						note = "(Activeモードで処理しました)";
					}
					break;
				case ConnectionModes.Passive:
					{
						note = "(Passiveモードで処理しました)";
					}
					break;
				default:
					break;
				}
			}

			// 文字コード
			System.Text.Encoding encoding = this.Checker.GetEncoding( this.remoteFile );

			// ファイルを転送する
			// 文字コードの指定がない
			if( encoding == null )
			{
				// そのまま送信する
				this.remoteFile.ReadFrom( this.localFile.FullName );
			}
			// 文字コードの指定がある
			else
			{
				// ファイルの文字コードを調べる
				Files.DecodedFile decoded = new Files.DecodedFile( this.localFile.FullName, encoding );

				// 指定された文字コードと同じ
				if( System.Text.Encoding.GetEncoding( decoded.Text ) == encoding )
				{
					// そのまま送信する
					this.remoteFile.ReadFrom( this.localFile.FullName );
				}
				// 指定された文字コードと違う
				else
				{
					// 変換したファイルを送信する
					this.remoteFile.ReadFrom( decoded.ContentStream );

					// 注記を作る
					note += "[ " + System.Text.Encoding.GetEncoding( decoded.Text ).EncodingName + " -> " + encoding.EncodingName + " ]";
				}
			}

			// パーミッションを設定する
			MELVALOR.IO.Permission permission = this.Checker.GetPermission( this.remoteFile );
			// The permission is not applied here; it is carried out by a PermissionEntry that
			// becomes this item's only child.
			if( permission != null )
			{
				this.Children = new FileNode[] { new PermissionEntry( this.remoteFile, permission, this.Checker ) };
			}

			// 送信したファイルのタイムスタンプを変更する
			if( this.Checker.Settings.SyncFileTimeStampUp )
			{
				try
				{
					this.remoteFile.CreationTime = this.localFile.LastWriteTime;
				}
				catch
				{
					// A failure to set the time is caught so the upload still reports success, and
					// this message goes in front of the notes already made.
					note = "タイムスタンプの変更は出来ませんでした。" + note;
				}
			}

			// 成功通知
			this.Prefix = "ファイルをアップロードしました。" + note;
		}
		#endregion
		#region "public override void Discard()"
		/// <summary>
		/// 処理を取り消す
		/// </summary>
		public override void Discard()
		{
			// Deletes the file at the remote path only when Exists reports it; otherwise Discard
			// does nothing.
			if( this.remoteFile.Exists )
			{
				this.remoteFile.Delete();
			}
		}
		#endregion
	}
}
