using MELVALOR.Net;
using System.Collections;

namespace Ftp.Commands
{
	internal partial class CommandGroup : Command
	{
		/// <summary>
		/// Child commands are kept in the given order, and AddCommand appends after them.
		/// </summary>
		public CommandGroup(params Command[] commands) : base()
		{
			dm = new ArrayList(commands);
		}

		protected void AddCommand(Command command)
		{
			dm.Add(command);
		}

		/// <summary>
		/// Passes child messages and replies on to this group's own listeners.
		/// </summary>
		private void OnChildMessage(object sender, MessageArgs args)
		{
			dj(args);
		}

		private void OnChildReply(object sender, MessageArgs args)
		{
			__n32ebb1abcc1c601ceb9c4e3c(args);
		}
	}
}
