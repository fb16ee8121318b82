using System;
using System.Collections;
using FtpEntries;
using MELVALOR.IO;
using MELVALOR.Net;

namespace EntryBuilders
{
	/// <summary>
	/// FTP環境のファイル情報の一覧を与えられて、
	/// ローカル側への組み合わせ情報を作るクラスです。
	/// </summary>
	public partial class FtpToLocalBuilder : EntryBuilder
	{
		/// <summary>
		/// FTP環境のパス情報からローカル側への
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成する為の
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="infos">情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>配列</param>
		/// <param name="accessor"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public FtpToLocalBuilder(FileSystemInfo[] infos, a.OperationContext accessor) : base(accessor)
		{
			// Each item must sit under the context's FtpDirPath, because ReplacePath strips that
			// prefix by length.
			fsiList = infos;
		}
		/// <summary>
		/// FTP環境のパス情報からローカル側への
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成する為の
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="info">情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト</param>
		/// <param name="accessor"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public FtpToLocalBuilder(FileSystemInfo info, a.OperationContext accessor) : this(new FileSystemInfo[] {info}, accessor){}

		/// <summary>
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <param name="client">FTPクライアント。</param>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		public override FtpEntry[] CreateEntries(FtpClient client)
		{
			ArrayList list = new ArrayList();
			FtpEntry additionEntry;

			foreach (FileSystemInfo info in fsiList)
			{
				additionEntry = null;

				// Items that are neither a MELVALOR DirectoryInfo nor FileInfo leave additionEntry
				// null, and that null is still added to the list.
				if (info is DirectoryInfo)
				{
					System.IO.DirectoryInfo localDir =
						new System.IO.DirectoryInfo(ReplacePath(info.FullName));
					additionEntry = new DirectoryDownload((DirectoryInfo)info, localDir, transferOptions);
				}
				if (info is FileInfo)
				{
					System.IO.FileInfo localFile =
						new System.IO.FileInfo(ReplacePath(info.FullName));

					additionEntry = new FileDownload((FileInfo)info, localFile,
						info.CreationTime, transferOptions);
				}

				list.Add(additionEntry);
			}

			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}
		/// <summary>
		/// FTPのパス情報をローカルのパス情報に書きかえます。
		/// </summary>
		/// <param name="dirPath">ローカル側パスの型に描きかえるFTP側の文字列。</param>
		/// <returns>書き換え後のローカル側パス情報。</returns>
		protected string ReplacePath(string dirPath)
		{
            // Strips the FTP root by character count, so dirPath must start with FtpDirPath. For
            // example, with root "/pub" and "/pub/a/b.txt" this leaves "/a/b.txt", which becomes
            // LocalDirPath + "\\a\\b.txt".
            string localDirPath = dirPath.Substring(accessInfo.FtpDirPath.Length);
			localDirPath = localDirPath.Replace(
				MELVALOR.IO.Path.DirectorySeparatorChar,
				System.IO.Path.DirectorySeparatorChar);
			localDirPath = accessInfo.LocalDirPath +
				System.IO.Path.DirectorySeparatorChar +
				localDirPath;

			string twoSlash = String.Format("{0}{0}", System.IO.Path.DirectorySeparatorChar);
			// Collapses the doubled separators that the joins can produce; it loops because one
			// Replace pass turns "\\\\\\" into "\\\\".
			while (localDirPath.IndexOf(twoSlash) != -1)
			{
				localDirPath =
					localDirPath.Replace(twoSlash,
					System.IO.Path.DirectorySeparatorChar.ToString());
			}

			// The result must resolve inside LocalDirPath; paths that climb out through ".." are
			// rejected with an IOException. Trimming and re-adding the separator lets the root
			// itself pass.
			string root = System.IO.Path.GetFullPath(
				accessInfo.LocalDirPath + System.IO.Path.DirectorySeparatorChar);
			string full = System.IO.Path.GetFullPath(localDirPath);
			if (!(full.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar)
				.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				throw new System.IO.IOException("ローカルフォルダの外を指すパスです。[" + dirPath + "]");
			}

			return localDirPath;
		}
	}
}
