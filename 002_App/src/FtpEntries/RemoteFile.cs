using System;
using MELVALOR;
using MELVALOR.Net;
using MELVALOR.IO;

namespace FtpEntries
{
	/// <summary>
	/// FTP環境上のFTPファイル情報を表すクラスです。
	/// </summary>
	public partial class RemoteFile : FtpEntry
	{
		/// <summary>
		/// FTP環境上のFTPファイル情報を保持する
		/// <see cref="FileInfo">FileInfo</see>オブジェクトを初期化します。
		/// </summary>
		/// <param name="ftpFile">初期化する<see cref="FileInfo">FileInfo</see>オブジェクト。</param>
		/// <param name="options">転送オプション。</param>
		public RemoteFile(FileInfo ftpFile, i.TransferOptions options) : base(options)
		{
			this.ftpFile = ftpFile;
		}

		////////////////////////////////////////////////////////////////
		//

		/// <summary>
		/// この組み合わせが選択可能かどうかを取得します。
		/// </summary>
		/// <value>常に<c>true</c>.</value>
		public override bool CanSelect { get { return true; } }

		/// <summary>
		/// この組み合わせの種類を取得します。
		/// </summary>
		/// <value>FTP側の情報。</value>
		public override j.EntryType Type { get { return j.EntryType.Remote; } }

		/// <summary>
		/// 隠しファイルかどうかを取得します。
		/// </summary>
		/// <value>常に<c>false</c>.</value>
		public override bool IsHidden { get { return false; } }

		/// <summary>
		/// リンクかどうかを取得します。
		/// </summary>
		/// <value>常に<c>false</c>.</value>
		public override bool IsLink { get { return false; } }

		/// <summary>
		/// サイズを取得します。
		/// </summary>
		/// <value>常に<c>0</c>.</value>
		public override long Size { get { return 0L; } }

		/// <summary>
		/// 親ディレクトリの絶対パスを取得します。
		/// </summary>
		/// <value><see cref="FileInfo">FileInfo</see>.FullName,
		/// <see cref="FileInfo">FileInfo</see>オブジェクトは、ファイルの親ディレクトリ</value>
		public override string RemoteParentPath { get { return ftpFile.Directory.FullName; } }

		/// <summary>
		/// ローカル側の親ディレクトリのパスを取得します。
		/// </summary>
		/// <value><c>null</c>.</value>
		public override string LocalParentPath { get { return null; } }

		/// <summary>
		/// 削除対象であるファイルのパスを取得します。
		/// </summary>
		/// <value><see cref="FileInfo">FileInfo</see>オブジェクト。</value>
		public override FileSystemInfo RemoteItem { get { return ftpFile; } }

		/// <summary>
		/// ローカル側のパス情報を取得します。
		/// </summary>
		/// <value><c>null</c>.</value>
		public override System.IO.FileSystemInfo LocalItem { get { return null; } }

		/// <summary>
		/// ファイルの名称を取得します。
		/// </summary>
		/// <value>ファイル名。</value>
		public override string Name { get { return ftpFile.Name; } }

		/// <summary>
		/// ターゲットの種類を取得します。
		/// </summary>
		/// <value>ファイル。</value>
		public override EntryKind Kind { get { return EntryKind.File; } }

		/// <summary>
		/// 処理後の状態を取得します。
		/// </summary>
		/// <value>削除済み。</value>
		public override EntryState State { get { return EntryState.Deleted; } }

		/// <summary>
		/// 空の場合に残すかどうかを取得します。
		/// </summary>
		/// <value><c>false</c></value>
		public override bool KeepWhenEmpty { get { return false; } }

		////////////////////////////////////////////////////////////////

		// <summary>
		// FTP上のファイルを削除します。
		// </summary>
		// <param name="client">FTPクライアント。</param>
		protected override void LoadChildren(FtpClient client)
		{
			// Rebinds the FileInfo to the current client by full path when it was created with a
			// different one, so the delete goes through this connection.
			if (ftpFile.FtpClient != client)
			{
				ftpFile = new FileInfo(client, ftpFile.FullName);
			}

			// LoadChildren deletes the remote file; informationString is set only if Delete
			// returns without throwing.
			ftpFile.Delete();
			informationString = "ファイルを削除しました。";
		}
	}
}
