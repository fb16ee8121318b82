using MELVALOR.Net;

namespace Ftp.Commands
{
	internal partial class ResponseTextCommand : Command
	{
		public string ResponseText { get{return ds;} }

		public ResponseTextCommand() : base() {}

		protected override bool Execute()
		{
			// Sends no command and only reads the next reply, for example the server greeting.
			if(base.__n32ebb1abcc1c601ceb9c4e3c((string)null))
			{
				ds = df.mr;
				// A read that yields no text counts as failure, with no exception set.
				return ds != null;
			}

			de = new
				FtpReplyException(df, string.Empty, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
			return false;
		}
	}
}
