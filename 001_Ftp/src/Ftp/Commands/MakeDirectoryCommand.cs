using System;
using MELVALOR.Net;

namespace Ftp.Commands
{
	internal class MakeDirectoryCommand : Command
	{
		private readonly d.DirectoryPath directoryPath;

		public MakeDirectoryCommand(d.DirectoryPath path) : base()
		{
			directoryPath = path;
		}

		protected override bool __n32ebb1abcc1c601ceb9c4e3c()
		{
			string command;

			// When the new folder's parent is the current directory, only the last name is sent;
			// otherwise the full path is sent.
			if(directoryPath.oh.Equals(SessionState.jl))
				command = "MKD " + directoryPath.oi;
			else
				command = "MKD " + directoryPath.oe;

			__n32ebb1abcc1c601ceb9c4e3c(command);

			switch(df.ms)
			{
				// Both the created reply and the plain success reply count as success.
				case ReplyCode.PathnameCreated:
				case ReplyCode.Successful:
					return true;
				case ReplyCode.ErrFileNotFound:
					de = new
						FtpReplyException(df, command,
							"存在しないディレクトリを参照しようとしました。\r\n" + directoryPath.oe);
					return false;
				case ReplyCode.ErrFileExists:
					de = new
						FtpReplyException(df, command,
							"ディレクトリを作成できません。ディレクトリはすでに存在します。\r\n" + directoryPath.oe);
					return false;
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
