using MELVALOR.Net;

namespace Ftp.Commands
{
	internal class LogoffCommand : Command
	{
		private MELVALOR.Net.IFtpLogon logon;

		public override bool IsAuthenticationRequired { get { return true; } }
		public LogoffCommand(MELVALOR.Net.IFtpLogon ftpLogon) : base() { logon = ftpLogon; }

		protected override bool __n32ebb1abcc1c601ceb9c4e3c()
		{
			string reply = null;
			string command;
			bool more;

			do
			{
				// Exit gets the previous reply (null on the first pass) and says through its
				// result whether another command follows.
				more = logon.Exit(reply, out command);

				if(__n32ebb1abcc1c601ceb9c4e3c(command)) reply = df.mr;
				else
				{
					de = new
						FtpReplyException(df, string.Empty, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
					return false;
				}
				// A null reply ends the logoff as failed, with no exception set.
				if(reply == null) return false;
			}
			while(more);
			return true;
		}
	}
}
