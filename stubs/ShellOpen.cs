// Stand-in for the shell's "open" (ShellExecute) that Process.Start(file or address) rests on under Windows:
// the Help menu's home page and the local pane's Open hand a web address or a local file to the program the
// desktop opens it with. Mono on Linux runs a file given this way as a program, and does not reach its own
// handler for an address, so the target goes to xdg-open (Debian's xdg-utils), which does what the shell does.
using System.Diagnostics;

namespace Stubs
{
	internal static class ShellOpen
	{
		public static void Start( string target )
		{
			ProcessStartInfo info = new ProcessStartInfo( "xdg-open", "\"" + target + "\"" );
			info.UseShellExecute = false;
			Process.Start( info );
		}
	}
}
