using MELVALOR.Net;

namespace Ftp.Commands
{
	internal class SetTransferTypeCommand : Command
	{
		private readonly TransferTypes transferType;

		public SetTransferTypeCommand(TransferTypes type) : base()
		{
			transferType = type;
		}

		protected override bool __n32ebb1abcc1c601ceb9c4e3c()
		{
			// A transfer type other than ASCII or BINARY leaves the command empty, and it is sent
			// as it is.
			string command = string.Empty;

			switch(transferType)
			{
				case TransferTypes.Ascii:
					command = "TYPE A";
					break;
				case TransferTypes.Binary:
					command = "TYPE I";
					break;
			}

			__n32ebb1abcc1c601ceb9c4e3c(command);

			switch(df.ms)
			{
				// Only the command-ok reply counts as success here; any other code becomes an
				// exception.
				case ReplyCode.CommandOk:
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
