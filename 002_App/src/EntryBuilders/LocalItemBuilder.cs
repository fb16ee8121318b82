/*
 * Wraps local files and directories into LocalFileItem or LocalDirectoryItem entries, one per
 * input item in input order, each sharing this builder's transferOptions. The single-item
 * constructor wraps its argument in a one-element array.
 */
using FtpEntries;
using MELVALOR.IO;
using MELVALOR.Net;

namespace EntryBuilders
{
	/// <summary>
	/// ローカルのパス情報を
	/// <see cref="FtpEntry">FtpEntry</see>オブジェクトに変更
	/// するクラスです。
	/// </summary>
	public partial class LocalItemBuilder : EntryBuilder
	{
		/// <summary>
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="fsi">情報が格納されている場所を示す
		/// <see cref="System.IO.FileSystemInfo">System.IO.FileSystemInfo</see>オブジェクト。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public LocalItemBuilder(System.IO.FileSystemInfo fsi, a.OperationContext accessInfo)
			: this(new System.IO.FileSystemInfo[] { fsi }, accessInfo) { }
		/// <summary>
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="fsiArray">情報が格納されている場所を示す
		/// <see cref="System.IO.FileSystemInfo">System.IO.FileSystemInfo</see>オブジェクトの配列。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public LocalItemBuilder(System.IO.FileSystemInfo[] fsiArray, a.OperationContext accessInfo) : base(accessInfo)
		{
			fsiList = fsiArray;
		}

		/// <summary>
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <param name="client">FTPクライアント。</param>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		public override FtpEntry[] CreateEntries(FtpClient client)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			FtpEntry insertInfo;
			foreach (System.IO.FileSystemInfo fsi in fsiList)
			{
				// Because this is reset to null on each pass, an item that is neither a
				// DirectoryInfo nor a FileInfo is still added as a null slot, so result positions
				// match fsiList.
				insertInfo = null;

				if (fsi is System.IO.DirectoryInfo)
					insertInfo = new LocalDirectoryItem((System.IO.DirectoryInfo)fsi, transferOptions);
				if (fsi is System.IO.FileInfo)
					insertInfo = new LocalFileItem((System.IO.FileInfo)fsi, transferOptions);

				list.Add(insertInfo);
			}
			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}
	}
}
