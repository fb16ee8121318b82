using System;
using System.IO;
using MELVALOR.Net;

namespace FtpEntries
{
	/// <summary>
	/// ローカル環境上のファイル情報を表すクラスです。
	/// </summary>
	public partial class LocalFileItem : FtpEntry
	{
		/// <summary>
		/// ローカル環境上の<see cref="System.IO.FileInfo">FileInfo</see>オブジェクトを
		/// 初期化します。
		/// </summary>
		/// <param name="localFile"><see cref="System.IO.FileInfo">FileInfo</see>オブジェクト。</param>
		/// <param name="options">転送オプション。</param>
		public LocalFileItem(FileInfo localFile, i.TransferOptions options) : base(options)
		{
			// The FileInfo is held as given; Name, LocalParentPath and LocalItem all read from it,
			// so it must not be null.
			this.localFile = localFile;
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
		/// <value>ローカル側の情報。</value>
		public override j.EntryType Type { get { return j.EntryType.Local; } }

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
		/// FTP側の親ディレクトリの絶対パスを取得します。
		/// </summary>
		/// <value><c>null</c>.</value>
		public override string RemoteParentPath { get { return null; } }

		/// <summary>
		/// ローカル側の親ディレクトリのパスを取得します。
		/// </summary>
		/// <value>親ディレクトリの絶対パス。</value>
		public override string LocalParentPath { get { return localFile.Directory.FullName; } }

		/// <summary>
		/// FTP側のパス情報を取得します。
		/// </summary>
		/// <value><c>null</c>.</value>
		public override MELVALOR.IO.FileSystemInfo RemoteItem { get { return null; } }

		/// <summary>
		/// <see cref="FileInfo">FileInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value><see cref="FileInfo">FileInfo</see>オブジェクト。</value>
		public override FileSystemInfo LocalItem { get { return localFile; } }

		/// <summary>
		/// ファイルの名称を取得します。
		/// </summary>
		/// <value>ファイル名。</value>
		public override string Name { get { return localFile.Name; } }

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
		// ローカルファイルを削除します。
		// </summary>
		// <param name="client">FTPクライアント。</param>
		protected override void LoadChildren(FtpClient client)
		{
			// LoadChildren here performs the action itself rather than listing children: it
			// deletes the local file. Any exception from Delete propagates before
			// informationString is set, so the message is only recorded after a successful delete.
			localFile.Delete();
			informationString = "ファイルを削除しました。";
		}
	}
}
