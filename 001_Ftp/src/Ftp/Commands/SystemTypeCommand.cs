using System;
using MELVALOR.Net;

namespace Ftp.Commands
{
	internal partial class SystemTypeCommand : Command
	{
		public string ServerSystemType { get{return hb;} }

		public SystemTypeCommand() : base() {}

		protected override bool Execute()
		{
			string command = "SYST";

			__n32ebb1abcc1c601ceb9c4e3c(command);

			switch(df.ms)
			{
				case ReplyCode.SystemType:
					// Takes the text after reply code 215, trimmed.
					hb = df.gm(215).Trim();
					return true;
				case ReplyCode.Timeout:
					de = new
						FtpReplyException(df, command, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
					return false;
				default:
					de = new
						FtpReplyException(df, command);
					return false;
			}
		}
	}
}
