using FtpEntries;
using MELVALOR.IO;
using MELVALOR.Net;

namespace EntryBuilders
{
	/// <summary>
	/// FTP環境のパス情報を
	/// <see cref="FtpEntry">FtpEntry</see>オブジェクトに変更
	/// するクラスです。
	/// </summary>
	public partial class RemoteItemBuilder : EntryBuilder
	{
		/// <summary>
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="fsiArray">情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>。
		/// オブジェクトの配列。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public RemoteItemBuilder(FileSystemInfo[] fsiArray, a.OperationContext accessInfo) : base(accessInfo)
		{
			fsiList = fsiArray;
		}
		/// <summary>
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="fsi">情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public RemoteItemBuilder(FileSystemInfo fsi, a.OperationContext accessInfo)
			: this(new FileSystemInfo[] { fsi }, accessInfo) { }

		/// <summary>
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <param name="client">FTPクライアント。</param>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		public override FtpEntry[] CreateEntries(FtpClient client)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			FtpEntry checkInfo;
			foreach (FileSystemInfo fsi in fsiList)
			{
				checkInfo = null;

				// Maps each remote item to its delete or cleanup entry; other types add null.
				if (fsi is DirectoryInfo)
					checkInfo = new RemoteDirectory((DirectoryInfo)fsi, transferOptions);
				if (fsi is FileInfo)
					checkInfo = new RemoteFile((FileInfo)fsi, transferOptions);

				list.Add(checkInfo);
			}
			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}
	}
}
