namespace Ftp
{
	/// <summary>
	/// FTP リモートファイルシステムのディレクトリブラウザです。
	/// </summary>
	public class DirectoryListing : ExpandableNode
	{
		/// <summary>
		/// ブラウズ対象となるディレクトリを取得します。
		/// </summary>
		public string Path { get { return this.directoryPath; } }

		/// <summary>
		/// ブラウズ完了状態にあるディレクトリのサブディレクトリを取得します。
		/// </summary>
		public MELVALOR.IO.DirectoryInfo[] Directories { get { return this.subDirectories; } }

		/// <summary>
		/// ブラウズ完了状態にあるディレクトリのサブファイルを取得します。
		/// </summary>
		public MELVALOR.IO.FileInfo[] Files { get { return this.subFiles; } }
		/// <summary>
		/// ディレクトリ一覧であるかを取得します。
		/// </summary>
		public override bool IsDirectoryListing { get { return true; } }
		/// <summary>
		/// 項目の種類を取得します。
		/// </summary>
		public override j.ItemType Kind { get { return j.ItemType.RemoteDirectory; } }

		/// <summary>
		/// ブラウザを初期化する。
		/// </summary>
		/// <param name="_directory">リモート サーバ上のブラウズ対象となるディレクトリ。</param>
		/// <param name="_buf_count">バッファを分けて読み込み続ける限度回数。</param>
		/// <param name="_buf_size">未使用。</param>
		public DirectoryListing(string _directory, int _buf_count, int _buf_size) : base(_buf_count, 10000)
		{ this.directoryPath = _directory; }

		protected override void LoadListing(MELVALOR.Net.FtpClient _ftp)
		{
			// The listing is fetched fresh on each load; directories are read before files, and
			// both arrays are replaced together.
			MELVALOR.IO.DirectoryInfo work = new MELVALOR.IO.DirectoryInfo(_ftp, this.directoryPath);
			this.subDirectories = work.GetDirectories();
			this.subFiles = work.GetFiles();
		}
	}
}
