using System;
using MELVALOR.Net;
using System.Collections;

namespace Ftp.Commands
{
	internal class ChangeDirectoryCommand : Command
	{
		private readonly d.DirectoryPath targetPath;

		public ChangeDirectoryCommand(d.DirectoryPath path) : base()
		{
			targetPath = path;
		}

		protected override bool __n32ebb1abcc1c601ceb9c4e3c()
        {
            // Walks the path one segment at a time; each successful step updates SessionState.jl
            // so the tracked directory matches the server after every reply.
            if(SessionState.jm)
            {
                Queue pending = new Queue(SessionState.jl.__n32ebb1abcc1c601ceb9c4e3c(targetPath));
                bool retryFromRoot = true;

                while(pending.Count != 0)
                {
                    string segment = (string)pending.Dequeue();

                    // If a relative step is not found, the walk restarts once from the root
                    // separator; a second not-found reply, or any other failure, returns false.
                    if(!ChangeWorkingDirectory(segment))
                        if(df.ms == ReplyCode.ErrFileNotFound && retryFromRoot)
                        {
                            retryFromRoot = false;
                            pending = new Queue();
                            pending.Enqueue(MELVALOR.IO.Path.DirectorySeparatorChar.ToString());

                            foreach(string part in new d.DirectoryPath().__n32ebb1abcc1c601ceb9c4e3c(targetPath))
                                pending.Enqueue(part);
                        }
                        else
                            return false;
                    else if(segment.Equals(".."))
                        SessionState.jl = SessionState.jl.oh;
                    else
                        SessionState.jl = new d.DirectoryPath(SessionState.jl, segment);

                    df.ou();
                }

                return true;
            }

            // Already in the target directory, so no command is sent.
            if(SessionState.jl.Equals(targetPath)) return true;

            else if(ChangeWorkingDirectory(targetPath.oe))
            {
                SessionState.jl = targetPath;
                return true;
            }
            else return false;
        }

		private bool ChangeWorkingDirectory(string directory)
		{
			string command;

			// ".." is sent as CDUP rather than CWD; the caller then moves the tracked path to its
			// parent.
			if(directory.Equals(".."))
				command = "CDUP";
			else
				command = "CWD " + directory;

			base.__n32ebb1abcc1c601ceb9c4e3c(command);

			switch(df.ms)
			{
				case ReplyCode.Successful:
					return true;
				// A bad-sequence reply is reported with the same missing-directory message as
				// not-found.
				case ReplyCode.ErrFileNotFound:
				case ReplyCode.ErrInvalidCommandSequence:
					de = new
						FtpReplyException(df, command,
							"存在しないディレクトリを参照しようとしました。\r\n" + targetPath.oe);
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
