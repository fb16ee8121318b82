/*
 * Runs a logoff exchange driven by an IFtpLogon. In each round, Exit gets the previous reply text
 * (null at first) and returns the next command and whether more rounds follow.
 */
using MELVALOR.Net;
using MELVALOR.Net.Command;

namespace Ftp.Commands
{
	internal class LogoffCommand : FtpCommand
	{
		private MELVALOR.Net.IFtpLogon logon;

		public override bool IsAuthenticationRequired { get { return true; } }
		public LogoffCommand(MELVALOR.Net.IFtpLogon ftpLogon) : base() { logon = ftpLogon; }

		protected override bool Execute()
		{
			string reply = null;
			string command;
			bool more;

			do
			{
				more = logon.Exit(reply, out command);

				if(Receive(command)) reply = response.Text;
				else
				{
					error = new
						FtpError(response, string.Empty, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
					return false;
				}
				// A null reply text also ends with false, but without setting error.
				if(reply == null) return false;
			}
			while(more);
			return true;
		}
	}
}
