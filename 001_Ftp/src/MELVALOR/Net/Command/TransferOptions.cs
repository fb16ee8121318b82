/*
 * Holds the time difference that FtpClient passes to commands such as TimedCommand, which subtract
 * it to get server time.
 */
using System;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// コマンドに渡すクライアントの設定
	/// </summary>
	internal class TransferOptions
	{
		private TimeSpan timeDifference;

		/// <summary>サーバーの時刻とこの端末の時刻との差</summary>
		public TimeSpan TimeDifference
		{
			get{return	timeDifference;}
		}

		public TransferOptions(TimeSpan timeDifference)
		{
			this.timeDifference=timeDifference;
		}
	}
}
