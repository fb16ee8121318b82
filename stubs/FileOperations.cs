// Stand-in for App.Shell.FileOperations, the program's wrapper of the shell32 call SHFileOperation
// (FO_DELETE with FOF_ALLOWUNDO: send a file or folder to the recycle bin), which Mono on Linux lacks.
// Recycle moves the file or folder into the desktop trash of the user ($XDG_DATA_HOME/Trash, by default
// ~/.local/share/Trash): the item goes to "files" under a free name, and "info" gets the .trashinfo
// record (original path and deletion date) that the desktop uses to restore it. The owner window is not
// used; no progress or confirmation is shown, as with FOF_SILENT | FOF_NOCONFIRMATION.
using System;
using System.IO;

namespace App.Shell
{
	internal static class FileOperations
	{
		public static void Recycle( string path, IntPtr owner )
		{
			string data = Environment.GetEnvironmentVariable( "XDG_DATA_HOME" );
			if( string.IsNullOrEmpty( data ) )
			{
				data = Path.Combine( Environment.GetEnvironmentVariable( "HOME" ), ".local/share" );
			}
			string files = Path.Combine( data, "Trash/files" );
			string info = Path.Combine( data, "Trash/info" );
			Directory.CreateDirectory( files );
			Directory.CreateDirectory( info );

			string full = Path.GetFullPath( path ).TrimEnd( Path.DirectorySeparatorChar );
			string name = Path.GetFileName( full );
			string target = name;
			for( int index = 2; File.Exists( Path.Combine( files, target ) ) || Directory.Exists( Path.Combine( files, target ) ); index++ )
			{
				target = name + "." + index;
			}
			File.WriteAllText( Path.Combine( info, target + ".trashinfo" ),
				"[Trash Info]\nPath=" + Uri.EscapeUriString( full ) + "\nDeletionDate=" + DateTime.Now.ToString( "yyyy-MM-ddTHH:mm:ss" ) + "\n" );
			if( Directory.Exists( full ) )
			{
				Directory.Move( full, Path.Combine( files, target ) );
			}
			else
			{
				File.Move( full, Path.Combine( files, target ) );
			}
		}
	}
}
