// Stand-in for the kernel32 INI file functions (GetPrivateProfileString, GetPrivateProfileSection,
// WritePrivateProfileSection, WritePrivateProfileString) that App.Binding.IniFile calls. Mono on Linux
// has no kernel32, so these read and write the INI text themselves, with the Win32 rules the callers
// rely on: section and key names match without regard to case; a missing file, section or key gives
// the default; a null key removes the section, a null value removes the key; a section is returned as
// "key=value" entries each ended by a NUL, with one more NUL at the end; the text is in the ANSI code
// page the callers decode (Shift_JIS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Stubs
{
	internal static class Kernel32Profile
	{
		private static readonly Encoding Ansi = Encoding.GetEncoding( "sjis" );
		private static readonly object Gate = new object();

		public static int GetPrivateProfileString( string section, string key, string defaultValue, StringBuilder returnedString, int size, string fileName )
		{
			string value;
			lock( Gate )
			{
				List<string> lines = ReadLines( fileName );
				int at = FindKey( lines, section, key );
				value = at < 0 ? ( defaultValue ?? string.Empty ).TrimEnd() : ValueOf( lines[ at ] );
			}
			if( value.Length > size - 1 )
			{
				value = value.Substring( 0, size - 1 );
			}
			returnedString.Length = 0;
			returnedString.Append( value );
			return value.Length;
		}

		public static int GetPrivateProfileSection( string section, byte[] returnedString, int size, string fileName )
		{
			List<byte> data = new List<byte>();
			lock( Gate )
			{
				List<string> lines = ReadLines( fileName );
				int start = FindSection( lines, section );
				if( start >= 0 )
				{
					int end = SectionEnd( lines, start );
					for( int i = start + 1; i < end; i++ )
					{
						string line = lines[ i ].Trim();
						if( line.Length == 0 || line[ 0 ] == ';' )
						{
							continue;
						}
						data.AddRange( Ansi.GetBytes( line ) );
						data.Add( 0 );
					}
				}
			}
			// Too long a section is cut at size - 2 bytes and still ends in two NULs.
			int length = Math.Min( data.Count, size - 2 );
			data.CopyTo( 0, returnedString, 0, length );
			returnedString[ length ] = 0;
			returnedString[ length + 1 ] = 0;
			return length;
		}

		public static bool WritePrivateProfileSection( string section, string data, string fileName )
		{
			lock( Gate )
			{
				List<string> lines = ReadLines( fileName );
				int start = FindSection( lines, section );
				if( start >= 0 )
				{
					lines.RemoveRange( start, SectionEnd( lines, start ) - start );
				}
				if( data != null )
				{
					if( start < 0 )
					{
						start = lines.Count;
					}
					List<string> entries = new List<string>();
					entries.Add( "[" + section + "]" );
					foreach( string entry in data.Split( '\0' ) )
					{
						if( entry.Length != 0 )
						{
							entries.Add( entry );
						}
					}
					lines.InsertRange( start, entries );
				}
				WriteLines( fileName, lines );
			}
			return true;
		}

		public static bool WritePrivateProfileString( string section, string key, string value, string fileName )
		{
			if( key == null )
			{
				return WritePrivateProfileSection( section, null, fileName );
			}
			lock( Gate )
			{
				List<string> lines = ReadLines( fileName );
				int at = FindKey( lines, section, key );
				if( value == null )
				{
					if( at < 0 )
					{
						return true;
					}
					lines.RemoveAt( at );
				}
				else if( at >= 0 )
				{
					lines[ at ] = key + "=" + value;
				}
				else
				{
					int start = FindSection( lines, section );
					if( start < 0 )
					{
						lines.Add( "[" + section + "]" );
						lines.Add( key + "=" + value );
					}
					else
					{
						lines.Insert( SectionEnd( lines, start ), key + "=" + value );
					}
				}
				WriteLines( fileName, lines );
			}
			return true;
		}

		private static List<string> ReadLines( string fileName )
		{
			List<string> lines = new List<string>();
			if( !File.Exists( fileName ) )
			{
				return lines;
			}
			foreach( string line in Ansi.GetString( File.ReadAllBytes( fileName ) ).Split( '\n' ) )
			{
				lines.Add( line.TrimEnd( '\r' ) );
			}
			if( lines[ lines.Count - 1 ].Length == 0 )
			{
				lines.RemoveAt( lines.Count - 1 );
			}
			return lines;
		}

		private static void WriteLines( string fileName, List<string> lines )
		{
			StringBuilder text = new StringBuilder();
			foreach( string line in lines )
			{
				text.Append( line ).Append( "\r\n" );
			}
			File.WriteAllBytes( fileName, Ansi.GetBytes( text.ToString() ) );
		}

		private static int FindSection( List<string> lines, string section )
		{
			for( int i = 0; i < lines.Count; i++ )
			{
				string line = lines[ i ].Trim();
				if( line.StartsWith( "[" ) && line.EndsWith( "]" )
					&& string.Equals( line.Substring( 1, line.Length - 2 ).Trim(), section, StringComparison.OrdinalIgnoreCase ) )
				{
					return i;
				}
			}
			return -1;
		}

		private static int SectionEnd( List<string> lines, int start )
		{
			int end = start + 1;
			while( end < lines.Count && !lines[ end ].TrimStart().StartsWith( "[" ) )
			{
				end++;
			}
			// Blank lines before the next section stay outside this one.
			while( end - 1 > start && lines[ end - 1 ].Trim().Length == 0 )
			{
				end--;
			}
			return end;
		}

		private static int FindKey( List<string> lines, string section, string key )
		{
			int start = FindSection( lines, section );
			if( start < 0 )
			{
				return -1;
			}
			int end = SectionEnd( lines, start );
			for( int i = start + 1; i < end; i++ )
			{
				int equal = lines[ i ].IndexOf( '=' );
				if( equal > 0 && string.Equals( lines[ i ].Substring( 0, equal ).Trim(), key, StringComparison.OrdinalIgnoreCase ) )
				{
					return i;
				}
			}
			return -1;
		}

		private static string ValueOf( string line )
		{
			string value = line.Substring( line.IndexOf( '=' ) + 1 ).Trim();
			// Win32 drops one pair of matching quotes around the whole value.
			if( value.Length >= 2 && ( value[ 0 ] == '"' || value[ 0 ] == '\'' ) && value[ value.Length - 1 ] == value[ 0 ] )
			{
				value = value.Substring( 1, value.Length - 2 );
			}
			return value;
		}
	}
}
