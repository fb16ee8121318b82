/*
 * Maps local files and directories to upload entries bound to the given FtpClient, one per input
 * item in input order. Every constructor leads to the array-and-path one. When ftpDirectory is
 * null, ReplacePath derives each remote path from the item's local full path using the context's
 * LocalDirPath and FtpDirPath; otherwise the remote path is ftpDirectory followed by the item
 * name. All entries share this builder's transferOptions.
 */
using System;
using System.Collections;
using System.IO;
using FtpEntries;
using MELVALOR.Net;

namespace EntryBuilders
{
	/// <summary>
	/// ファイルFTP送信処理の組み合わせを作成する為に、
	/// ローカルのパス情報を<see cref="FtpEntry">FtpEntry</see>オブジェクトに変更
	/// するクラスです。
	/// </summary>
	public partial class TransferBuilder : EntryBuilder
	{
		/// <summary>
		/// ファイルFTP送信処理の組み合わせを作成する為に、
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="info">ローカルファイル情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト。</param>
		/// <param name="ftpDirPath">FTP環境のパスを文字列化した物。
		/// nullの場合は、<c>info</c>のパスから送信先を求める。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public TransferBuilder(FileSystemInfo info, string ftpDirPath, a.OperationContext accessInfo) : this(new FileSystemInfo[]{info}, ftpDirPath, accessInfo) { }
		/// <summary>
		/// ファイルFTP送信処理の組み合わせを作成する為に、
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="info">ローカルファイル情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public TransferBuilder(FileSystemInfo info, a.OperationContext accessInfo) : this(info, null, accessInfo) { }
		/// <summary>
		/// ファイルFTP送信処理の組み合わせを作成する為に、
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="infoArray">ローカルファイル情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトの配列。</param>
		/// <param name="ftpDirPath">FTP環境のパスを文字列化した物。
		/// nullの場合は、<c>infoArray</c>のパスから送信先を求める。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public TransferBuilder(FileSystemInfo[] infoArray, string ftpDirPath, a.OperationContext accessInfo) : base(accessInfo)
		{
			fsiList = infoArray;
			ftpDirectory = ftpDirPath;
		}
		/// <summary>
		/// ファイルFTP送信処理の組み合わせを作成する為に、
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="infoArray">ローカルファイル情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトの配列。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public TransferBuilder(FileSystemInfo[] infoArray, a.OperationContext accessInfo) : this(infoArray, null, accessInfo) { }

		/// <summary>
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <param name="client">FTPクライアント。</param>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		public override FtpEntry[] CreateEntries(FtpClient client)
		{
			ArrayList list = new ArrayList();
			string ftpSubPath;
			FtpEntry insertInfo;//FTP送信対象
			MELVALOR.IO.DirectoryInfo remoteDir;
			MELVALOR.IO.FileInfo file;

			// When ftpDirectory is set, the name is appended without a separator, so ftpDirectory
			// must already end with the remote separator.
			foreach (FileSystemInfo sendInfo in fsiList)
			{
				//FTP送信先切り替え
				if (ftpDirectory == null)
					ftpSubPath = ReplacePath(sendInfo.FullName);
				else
					ftpSubPath = ftpDirectory + sendInfo.Name;

				// Starting from null means an item of neither type is added as a null slot.
				insertInfo = null;
				if (sendInfo is DirectoryInfo)
				{
					// Binds the remote path to client, the connection passed to CreateEntries.
					remoteDir = new MELVALOR.IO.DirectoryInfo(client, ftpSubPath);
					insertInfo = new DirectoryUpload(
						remoteDir, (DirectoryInfo)sendInfo, transferOptions);
				}
				if (sendInfo is FileInfo)
				{
					file = new MELVALOR.IO.FileInfo(client, ftpSubPath);
					insertInfo = new FileUpload(
						file, (FileInfo)sendInfo, transferOptions);
				}

				list.Add(insertInfo);
			}
			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}
		/// <summary>
		/// ローカルのパス情報をFTPのパス情報に書きかえます。
		/// </summary>
		/// <param name="dirPath">FTP側パスの型に描きかえるローカルの文字列。</param>
		/// <returns>書き換え後のFTPパス情報。</returns>
		protected string ReplacePath(string dirPath)
		{
			// The prefix is cut by length alone, so dirPath must begin with LocalDirPath; a
			// shorter dirPath makes Substring throw ArgumentOutOfRangeException.
			string ftpDirPath = dirPath.Substring(accessInfo.LocalDirPath.Length);
			ftpDirPath = ftpDirPath.Replace(
				System.IO.Path.DirectorySeparatorChar, MELVALOR.IO.Path.DirectorySeparatorChar);
			// Taking '/' as the remote separator: LocalDirPath C:\work, FtpDirPath /pub and
			// C:\work\sub\a.txt give \sub\a.txt, then /sub/a.txt, then /pub//sub/a.txt, which the
			// loop below reduces to /pub/sub/a.txt.
			ftpDirPath = accessInfo.FtpDirPath +
				MELVALOR.IO.Path.DirectorySeparatorChar + ftpDirPath;

			string twoSlash = String.Format("{0}{0}", MELVALOR.IO.Path.DirectorySeparatorChar);
			// A loop is needed because one Replace pass turns a run of three separators into two,
			// not one; it repeats until no doubled separator remains.
			while (ftpDirPath.IndexOf(twoSlash) != -1)
			{
				ftpDirPath =
					ftpDirPath.Replace(twoSlash,
					MELVALOR.IO.Path.DirectorySeparatorChar.ToString());
			}

			return ftpDirPath;
		}
	}
}
