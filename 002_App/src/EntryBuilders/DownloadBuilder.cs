/*
 * Turns remote items into download entries whose local targets sit directly under parentInfo, one
 * entry per input item, in input order. The constructor stores the items and the target folder and
 * presets the shared transferOptions, which CreateEntries passes to every DirectoryDownload or
 * FileDownload it creates. Before an entry is built, IsInsideParent resolves the combined local
 * path and rejects any path that does not lie strictly below parentInfo.
 */
using System.Collections;
using FtpEntries;
using MELVALOR.IO;
using MELVALOR.Net;

namespace EntryBuilders
{
	/// <summary>
	/// FTP環境のパス情報からローカル側の組み合わせを作成する為に、
	/// パス情報を<see cref="FtpEntry">FtpEntry</see>オブジェクトに変更
	/// するクラスです。
	/// </summary>
	public partial class DownloadBuilder : EntryBuilder
	{
		/// <summary>
		/// FTP環境のパス情報からローカル側の組み合わせを作成する為に、
		/// オブジェクトを初期化します。
		/// </summary>
		/// <param name="infoArray">情報が格納されている場所を示す
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトの配列。</param>
		/// <param name="parentDir">情報が格納される親ディレクトリを示す
		/// <see cref="System.IO.DirectoryInfo">DirectoryInfo</see>オブジェクト。
		/// 情報が格納される場所は、<c>parentDir</c>とファイル名によって表わされる。</param>
		/// <param name="accessInfo"><see cref="a.OperationContext">OperationContext</see>オブジェクト。</param>
		public DownloadBuilder(FileSystemInfo[] infoArray, System.IO.DirectoryInfo parentDir, a.OperationContext accessInfo)
			: base(accessInfo)
		{
			fsiList = infoArray;
			parentInfo = parentDir;

			// These presets are made once, before CreateEntries runs: overwrite always,
			// TransferMode.All, and no hash comparison for every entry that receives this
			// transferOptions.
			transferOptions.overwritePolicy = i.TransferOptions.OverwritePolicy.Always;
			transferMode = i.TransferOptions.TransferMode.All;
			transferOptions.hashCompare = false;
		}

		/// <summary>
		/// <see cref="FtpEntry">FtpEntry</see>情報を作成します。
		/// </summary>
		/// <param name="client">FTPクライアント。</param>
		/// <returns>作成した<see cref="FtpEntry">FtpEntry</see>情報の配列。</returns>
		public override FtpEntry[] CreateEntries(MELVALOR.Net.FtpClient client)
		{
			ArrayList list = new ArrayList();
			FtpEntry info;
			foreach (FileSystemInfo fsi in fsiList)
			{
				info = null;

				// A name such as ".." resolves above the folder and throws here, so the whole call
				// fails and no array is returned.
				if (!IsInsideParent(parentInfo.FullName + System.IO.Path.DirectorySeparatorChar + fsi.Name))
				{
					throw new System.IO.IOException("ローカルフォルダの外を指すパスです。[" + fsi.Name + "]");
				}

				if (fsi is DirectoryInfo)
				{
					System.IO.DirectoryInfo newDir = new System.IO.DirectoryInfo(
						parentInfo.FullName + System.IO.Path.DirectorySeparatorChar + fsi.Name);
					info = new DirectoryDownload((DirectoryInfo)fsi, newDir, transferOptions);
				}
				if (fsi is FileInfo)
				{
					System.IO.FileInfo newFile = new System.IO.FileInfo(
						parentInfo.FullName + System.IO.Path.DirectorySeparatorChar + fsi.Name);
					info = new FileDownload((FileInfo)fsi, newFile,
						fsi.CreationTime, transferOptions);
				}

				list.Add(info);
			}

			return (FtpEntry[])list.ToArray(typeof(FtpEntry));
		}

		/// <summary>
		/// With parent C:\dl, root becomes C:\dl\, and C:\dl\a.txt passes. C:\dl\ itself fails the
		/// length test and C:\ fails the prefix test; both comparisons ignore case.
		/// </summary>
		private bool IsInsideParent(string path)
		{
			char sep = System.IO.Path.DirectorySeparatorChar;
			string root = System.IO.Path.GetFullPath(parentInfo.FullName).TrimEnd(sep) + sep;
			string full = System.IO.Path.GetFullPath(path);
			return full.StartsWith(root, System.StringComparison.OrdinalIgnoreCase)
				&& full.Length > root.Length;
		}
	}
}
