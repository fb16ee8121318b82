/*
 * Changes the server's working directory to a target path and keeps context.CurrentDirectory in
 * step with it. When context.NoFullPathAccess is set, Execute moves one step at a time from the
 * tracked directory, and after a first FileUnavailable reply it restarts once from the root.
 * Otherwise it sends a single CWD with the full path, or sends nothing when the tracked directory
 * already equals the target. ChangeWorkingDirectory sends each command and turns the reply code
 * into success or an FtpError.
 */
using System;
using MELVALOR.Net;
using MELVALOR.Net.Command;
using MELVALOR.PathString;
using System.Collections;

namespace Ftp.Commands
{
	internal class ChangeDirectoryCommand : FtpCommand
	{
		private readonly DirectoryPath targetPath;

		public ChangeDirectoryCommand(DirectoryPath path) : base()
		{
			targetPath = path;
		}

		protected override bool Execute()
        {
            // Walks the path one segment at a time; each successful step updates the context's
            // CurrentDirectory so the tracked directory matches the server after every reply.
            if(context.NoFullPathAccess)
            {
                Queue pending = new Queue(context.CurrentDirectory.GetStepsTo(targetPath));
                // Only one restart from the root is allowed: a second FileUnavailable, or any
                // other failure, makes Execute return false with the error set by
                // ChangeWorkingDirectory.
                bool retryFromRoot = true;

                while(pending.Count != 0)
                {
                    string segment = (string)pending.Dequeue();

                    if(!ChangeWorkingDirectory(segment))
                        if(response.Code == ReplyCode.FileUnavailable && retryFromRoot)
                        {
                            retryFromRoot = false;
                            // The remaining relative steps are dropped, and the new queue begins
                            // with the separator so the first CWD targets the root; the steps from
                            // a default DirectoryPath to the target follow it.
                            pending = new Queue();
                            pending.Enqueue(MELVALOR.IO.Path.DirectorySeparatorChar.ToString());

                            foreach(string part in new DirectoryPath().GetStepsTo(targetPath))
                                pending.Enqueue(part);
                        }
                        else
                            return false;
                    else if(segment.Equals(".."))
                        context.CurrentDirectory = context.CurrentDirectory.Parent;
                    else
                        context.CurrentDirectory = new DirectoryPath(context.CurrentDirectory, segment);

                    response.ClearText();
                }

                return true;
            }

            if(context.CurrentDirectory.Equals(targetPath)) return true;

            else if(ChangeWorkingDirectory(targetPath.FullName))
            {
                // CurrentDirectory is updated only after the server accepts CWD, so a failure
                // leaves it unchanged.
                context.CurrentDirectory = targetPath;
                return true;
            }
            else return false;
        }

		private bool ChangeWorkingDirectory(string directory)
		{
			string command;

			// The segment ".." becomes CDUP; every other string, including a full path, is sent as
			// CWD.
			if(directory.Equals(".."))
				command = "CDUP";
			else
				command = "CWD " + directory;

			Receive(command);

			switch(response.Code)
			{
				case ReplyCode.FileActionOk:
					return true;
				// Both codes get the same message with the target's full name, even when only one
				// step failed.
				case ReplyCode.FileUnavailable:
				case ReplyCode.ErrInvalidCommandSequence:
					error = new
						FtpError(response, command,
							"存在しないディレクトリを参照しようとしました。\r\n" + targetPath.FullName);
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
