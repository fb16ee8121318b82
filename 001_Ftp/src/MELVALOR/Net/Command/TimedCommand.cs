/*
 * Base for commands that carry a path and a time; it turns the local time into server time by
 * subtracting the configured difference, so with one hour, 15:00 local is sent as 14:00.
 */
using System;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// ファイルの時刻を扱うコマンドの基本クラス
	/// </summary>
	internal abstract class TimedCommand : FtpCommand
	{
		protected RemotePath path;
		/// <summary>サーバーの時刻</summary>
		protected DateTime time;

		/// <param name="time">この端末の時刻。サーバーの時刻に直して送る。</param>
		protected TimedCommand(RemotePath path,DateTime time,TransferOptions options)
		{
			this.path=path;
			this.time=time-options.TimeDifference;
		}
	}
}
