/*
 * After a time change on the server, updates an entry already in the client's listing cache,
 * adding TimeDifference to convert server time back to local time; entries that are not cached are
 * left alone.
 */
using System;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// 一覧のキャッシュにあるファイルの時刻を更新するクラス
	/// </summary>
	internal class FileDates
	{
		private FtpClient client;

		public FileDates(FtpClient client)
		{
			this.client=client;
		}

		/// <summary>サーバーの時刻を、キャッシュにあれば書き換える</summary>
		public void Set(RemotePath path,DateTime time)
		{
			MELVALOR.IO.FileSystemInfo entry=client.FindCached(path.FullName);

			if(entry!=null)entry.SetTime(time+client.TimeDifference);
		}
	}
}
