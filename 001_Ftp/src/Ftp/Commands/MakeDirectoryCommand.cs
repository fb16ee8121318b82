/*
 * Creates a directory on the server with MKD and turns the reply code into success or an FtpError;
 * the FtpError carries a message and the directory's full path.
 */
using System;
using MELVALOR.Net;
using MELVALOR.Net.Command;
using MELVALOR.PathString;

namespace Ftp.Commands
{
	internal class MakeDirectoryCommand : FtpCommand
	{
		private readonly DirectoryPath directoryPath;

		public MakeDirectoryCommand(DirectoryPath path) : base()
		{
			directoryPath = path;
		}

		protected override bool Execute()
		{
			string command;

			// When the new directory's Parent equals the tracked current directory, only its name
			// is sent; otherwise its full path is sent.
			if(directoryPath.Parent.Equals(context.CurrentDirectory))
				command = "MKD " + directoryPath.Name;
			else
				command = "MKD " + directoryPath.FullName;

			Receive(command);

			switch(response.Code)
			{
				// Either of these codes counts as success.
				case ReplyCode.PathnameCreated:
				case ReplyCode.FileActionOk:
					return true;
				case ReplyCode.FileUnavailable:
					error = new
						FtpError(response, command,
							"存在しないディレクトリを参照しようとしました。\r\n" + directoryPath.FullName);
					return false;
				// A directory that already exists is reported as a failure, not as success.
				case ReplyCode.ErrFileExists:
					error = new
						FtpError(response, command,
							"ディレクトリを作成できません。ディレクトリはすでに存在します。\r\n" + directoryPath.FullName);
					return false;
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
