using MELVALOR.Net;
using MELVALOR.Net.Command;

namespace Ftp.Commands
{
	internal class SetTransferTypeCommand : FtpCommand
	{
		private readonly TransferTypes transferType;

		public SetTransferTypeCommand(TransferTypes type) : base()
		{
			transferType = type;
		}

		protected override bool Execute()
		{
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

			// The reply code is checked whatever Receive returns. A timeout gets its own message;
			// any other code gets a generic FtpError.
			Receive(command);

			switch(response.Code)
			{
				case ReplyCode.CommandOk:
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
