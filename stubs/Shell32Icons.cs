// Stand-in for the shell32 ExtractIconEx and user32 DestroyIcon calls that App.Icons.IconExtractor makes.
// Mono on Linux has neither, so a file's icon is its associated icon (Icon.ExtractAssociatedIcon): a file
// holds one icon, the large one as extracted and the small one at 16x16. A handle given out stays valid
// until DestroyIcon is called with it, as with a Win32 HICON.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Stubs
{
	internal static class Shell32Icons
	{
		private static readonly Dictionary<IntPtr, Icon> Issued = new Dictionary<IntPtr, Icon>();

		/// <summary>
		/// iconIndex -1 gives the number of icons in the file; otherwise the icon at iconIndex goes into
		/// largeIcon and smallIcon and the number extracted is returned.
		/// </summary>
		public static uint ExtractIconEx( string fileName, int iconIndex, ref IntPtr largeIcon, ref IntPtr smallIcon, uint icons )
		{
			if( !File.Exists( fileName ) )
			{
				return 0;
			}
			Icon icon = Icon.ExtractAssociatedIcon( fileName );
			if( icon == null )
			{
				return 0;
			}
			if( iconIndex == -1 )
			{
				icon.Dispose();
				return 1;
			}
			if( iconIndex != 0 || icons == 0 )
			{
				icon.Dispose();
				return 0;
			}
			smallIcon = Issue( new Icon( icon, 16, 16 ) );
			largeIcon = Issue( icon );
			return 1;
		}

		public static bool DestroyIcon( IntPtr handle )
		{
			Icon icon;
			lock( Issued )
			{
				if( !Issued.TryGetValue( handle, out icon ) )
				{
					return false;
				}
				Issued.Remove( handle );
			}
			icon.Dispose();
			return true;
		}

		private static IntPtr Issue( Icon icon )
		{
			lock( Issued )
			{
				Issued[ icon.Handle ] = icon;
			}
			return icon.Handle;
		}
	}
}
