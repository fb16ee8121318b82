/*
 * Builds entries for sending local items in up to two groups: local copies into localDirectory,
 * then uploads under ftpDirectory. CreateEntries adds the copy entries first and the upload
 * entries after them. A null path skips its group, so with both paths null the result is empty.
 * The uploads come from a TransferBuilder configured here rather than being built directly.
 */
using System.Collections;
using System.IO;
using FtpEntries;

namespace EntryBuilders
{
	/// <summary>
	/// ローカルファイルの送信処理下の組み合わせを作成する為に、
	/// パス情報を<see cref="FtpEntry">FtpEntry</see>オブジェクトに変更
	/// するクラスです。
	/// </summary>
	public partial class LocalToFtpBuilder : EntryBuilder
	{
		/// <summary>
		/// ローカルファイルの送信処理下の組み合わせを作成する為に、
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="infos">情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトの配列。</param>
		/// <param name="localDirPath">ローカルファイルが格納されている場所を示す文字列。
		/// ファイル情報が格納されてある場所は、<c>localDirPath</c>とファイル名によって表わされる。</param>
		/// <param name="ftpDirPath">FTPファイルが格納されている場所を示す文字列。
		/// ファイル情報が格納されてある場所は、<c>ftpDirPath</c>とファイル名によって表わされる。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public LocalToFtpBuilder(FileSystemInfo[] infos, string localDirPath, string ftpDirPath, a.OperationContext accessInfo) : base(accessInfo)
		{
			fsiList = infos;
			localDirectory = localDirPath;
			ftpDirectory = ftpDirPath;
		}

		/// <summary>
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <param name="client">FTPクライアント。</param>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		public override FtpEntry[] CreateEntries(MELVALOR.Net.FtpClient client)
		{
			ArrayList list = new ArrayList();

			if (localDirectory != null)
				list.AddRange(CreateLocalEntries());
			if (ftpDirectory != null)
				list.AddRange(CreateTransferEntries(client));

			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}
		/// <summary>
		/// FTP送信の
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		private FtpEntry[] CreateTransferEntries(MELVALOR.Net.FtpClient client)
		{
			// The remote target of each item becomes ftpDirectory followed by the item's name, as
			// TransferBuilder composes it.
			EntryBuilder builder =
				new TransferBuilder(fsiList, ftpDirectory, accessInfo);
			// The delegated builder always overwrites on conflict and uses TransferMode.All,
			// regardless of this builder's own settings.
			builder.transferMode = i.TransferOptions.TransferMode.All;
			builder.conflictPolicy = i.TransferOptions.ConflictPolicy.Overwrite;
			return builder.Build(client);
		}
		/// <summary>
		/// ローカルファイルの
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		private FtpEntry[] CreateLocalEntries()
		{
			ArrayList list = new ArrayList();
			FtpEntry info;
			foreach (FileSystemInfo fsi in fsiList)
			{
				info = null;

				if (fsi is DirectoryInfo)
				{
					// The path is plain concatenation, so localDirectory must end with a
					// separator: C:\dst\ plus a.txt gives C:\dst\a.txt, while C:\dst would give
					// C:\dsta.txt.
					DirectoryInfo newDir = new DirectoryInfo(localDirectory + fsi.Name);
					info = new LocalDirectoryCopy((DirectoryInfo)fsi, newDir, transferOptions);
				}
				if (fsi is FileInfo)
				{
					FileInfo newfile = new FileInfo(localDirectory + fsi.Name);
					info = new LocalFileCopy((FileInfo)fsi, newfile, transferOptions);
				}

				// An item that is neither a DirectoryInfo nor a FileInfo still yields a null slot
				// here.
				list.Add(info);
			}
			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}
	}
}
