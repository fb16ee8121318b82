/*
 * Holds FtpCommand children in a list filled by the constructor and AddCommand. OnChildMessage and
 * OnChildReply pass child events on through this group's own OnMessage and OnReply.
 */
using MELVALOR.Net;
using MELVALOR.Net.Command;
using System.Collections;

namespace Ftp.Commands
{
	internal partial class CommandGroup : FtpCommand
	{
		public CommandGroup(params FtpCommand[] commands) : base()
		{
			this.commands = new ArrayList(commands);
		}

		protected void AddCommand(FtpCommand command)
		{
			commands.Add(command);
		}

		private void OnChildMessage(object sender, MessageArgs args)
		{
			OnMessage(args);
		}

		private void OnChildReply(object sender, MessageArgs args)
		{
			OnReply(args);
		}
	}
}
