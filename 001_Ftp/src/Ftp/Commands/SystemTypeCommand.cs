/*
 * Sends SYST and keeps the trimmed text of the SystemName reply in ServerSystemType.
 */
using System;
using MELVALOR.Net;
using MELVALOR.Net.Command;

namespace Ftp.Commands
{
	internal partial class SystemTypeCommand : FtpCommand
	{
		public string ServerSystemType { get{return serverSystemType;} }

		public SystemTypeCommand() : base() {}

		protected override bool Execute()
		{
			string command = "SYST";

			Receive(command);

			switch(response.Code)
			{
				case ReplyCode.SystemName:
					// serverSystemType is assigned only here, so ServerSystemType is meaningful
					// only after Execute has returned true.
					serverSystemType = response.GetMessage(ReplyCode.SystemName).Trim();
					return true;
				case ReplyCode.Timeout:
					error = new
						FtpError(response, command, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
					return false;
				default:
					error = new
						FtpError(response, command);
					return false;
			}
		}
	}
}
