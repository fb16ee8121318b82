using System;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.Win32;

namespace App.Icons
{
	/// <summary>
	/// 拡張アイコンを表す
	/// </summary>
	internal class ShellIconLoader
	{
		/// <summary>
		/// 指定された拡張子の標準アイコンの取得
		/// </summary>
		/// <param name="cszExt">アイコンを取得する拡張子</param>
		/// <returns>指定された拡張子の標準アイコン</returns>
		public static Icon GetSmallIconForExtension(string cszExt)
		{
			// Small
			return FromExt(cszExt, ShellIconFlags.FileAttributesOnly | ShellIconFlags.SmallIcon);
		}

		/// <summary>
		/// 指定された拡張子の大アイコンの取得
		/// </summary>
		/// <param name="cszExt">アイコンを取得する拡張子</param>
		/// <returns>指定された拡張子の大アイコン</returns>
		public static Icon GetLargeIconForExtension(string cszExt)
		{
			// Large
			return FromExt(cszExt, ShellIconFlags.FileAttributesOnly);
		}
		
		/// <summary>
		/// 指定された拡張子アイコンの取得
		/// </summary>
		/// <param name="cszExt">アイコンを取得する拡張子</param>
		/// <param name="uFlags">アイコンの状態を決めるフラグ</param>
		/// <returns>指定された拡張子アイコン</returns>
		private static Icon FromExt(string cszExt, ShellIconFlags uFlags)
		{
			// Api Return Value
			IntPtr hReturnValue;
			// Shell Method Extended
			ShellFileInfo objShf = new ShellFileInfo();

			// Api Call
			hReturnValue
				= SHGetFileInfo(
						"*." + cszExt,
						0,
						ref objShf,
						(uint)Marshal.SizeOf(objShf),
						  ShellIconFlags.IncludeIcon
						| ShellIconFlags.UseFileAttributes
						| uFlags);
			// 復帰値
			Icon objIcon = (Icon)Icon.FromHandle(objShf.IconHandle).Clone();
			// Icon破棄
			DestroyIcon(objShf.IconHandle);

			// The clone is returned because the handle it was copied from is destroyed just above;
			// an Icon made by Icon.FromHandle does not own that handle.
			return objIcon;
		}

		/// <summary>
		/// 標準アイコン
		/// </summary>
		public enum ShellFolderKind: int
		{
			/// <summary>
			/// Audio CD
			/// </summary>
			AudioCd = 0,

			/// <summary>
			/// Briefcase
			/// </summary>
			Briefcase = 1,

			/// <summary>
			/// Directory
			/// </summary>
			Directory = 2,

			/// <summary>
			/// Folder
			/// </summary>
			Folder = 3,

			/// <summary>
			/// Shell Icons 4
			/// </summary>
			ShellIcon4 = 4,

			/// <summary>
			/// Drive
			/// </summary>
			Drive = 5,

			/// <summary>
			/// Shell Icons 86
			/// </summary>
			ShellIcon86 = 6,
		}

		/// <summary>
		/// 指定された標準アイコンの取得
		/// </summary>
		/// <param name="Stdicon">アイコン</param>
		/// <returns>指定された標準アイコン</returns>
		public static Icon GetLargeFolderIcon(ShellFolderKind Stdicon)
		{
			// Get Path from Registry
			string cszPath = GetStdIconPath(Stdicon);
			// The value has the form "path,index". For example,
			// "%SystemRoot%\System32\shell32.dll,4" gives the path before the comma and the index
			// 4. A value with no comma leaves no arrMem[1], so this line throws.
			string[] arrMem= cszPath.Split(new char[]{','});
			// Icon path
			string cszIconPath = arrMem[0].Trim();
			// Icon index
			int    cnsIconIndex= int.Parse(arrMem[1].Trim());
			
			// Icon Class
			IconExtractor iconExtractor = new IconExtractor(cszIconPath);

			// ExtractLargeIcon is the only difference from GetSmallFolderIcon, which calls
			// ExtractIcon instead.
			return iconExtractor.ExtractLargeIcon(cnsIconIndex);
		}

		/// <summary>
		/// 指定された標準アイコンの小アイコンの取得
		/// </summary>
		/// <param name="Stdicon">アイコン</param>
		/// <returns>指定された標準アイコン</returns>
		public static Icon GetSmallFolderIcon(ShellFolderKind Stdicon)
		{
			// Get Path from Registry
			string cszPath = GetStdIconPath(Stdicon);
			string[] arrMem= cszPath.Split(new char[]{','});
			// Icon path
			string cszIconPath = arrMem[0].Trim();
			// Icon index
			int    cnsIconIndex= int.Parse(arrMem[1].Trim());
			
			// Icon Class
			IconExtractor iconExtractor = new IconExtractor(cszIconPath);

			return iconExtractor.ExtractIcon(cnsIconIndex);
		}

		#region Api
		/// <summary>
		/// 拡張アイコン状態
		/// </summary>
		[Flags]
		public enum ShellIconFlags: uint
		{
			/// <summary>
			/// アイコン
			/// </summary>
			IncludeIcon        = 0x00000100,
			/// <summary>
			/// リンクのオーバーレイ
			/// </summary>
			LinkOverlay        = 0x00000800,
			/// <summary>
			/// 属性のみ
			/// </summary>
			FileAttributesOnly = 0x00004000,
			/// <summary>
			/// 通常 (大アイコン)
			/// </summary>
			Normal             = 0x00000000,
			/// <summary>
			/// 小アイコン
			/// </summary>
			SmallIcon          = 0x00000001,
			/// <summary>
			/// 属性
			/// </summary>
			UseFileAttributes 
				= 0x00000010,   
		}

		#region SHGetFileInfo API
		/// <summary>
		/// With UseFileAttributes the shell does not touch the path, so a name such as "*.txt" is
		/// enough to get the icon for that file type.
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern IntPtr SHGetFileInfo(
			string pszPath,
			uint dwFileAttributes,
			ref ShellFileInfo psfi,
			uint cbFileInfo,
			ShellIconFlags uFlags
		);
		#endregion // SHGetFileInfo API

		#region DestroyIcon API
		/// <summary>
		/// Frees the IconHandle that SHGetFileInfo fills in when IncludeIcon is set. FromExt must
		/// call it once for each call.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)] 
		private static extern bool DestroyIcon(IntPtr hIcon); 
		#endregion // DestroyIcon API
		/// <summary>
		/// The field order and sizes must match the native structure, because Marshal.SizeOf of
		/// this struct is passed as cbFileInfo.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct ShellFileInfo
		{
			public IntPtr IconHandle;
			public int IconIndex;
			public int Attributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string DisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string TypeName;
		}
		#endregion // Api

		#region StdIcons
		/// <summary>
		/// Returns "path,index" from the registry. If the key or a string value is missing, it
		/// falls back to GetDefaultIconPath. It returns null for kinds not listed below.
		/// </summary>
		private static string GetStdIconPath(ShellFolderKind Stdicon)
		{
			// Key
			RegistryKey  objKey;
			// Registry Path
			string       cszRegPath;
			// Sub Key Path
			string       cszRegSubPath;
			// IconPath Name
			string       cszRegName;
			// Get Icon path
			object       objIconPath;

			// Reg Path
			switch(Stdicon)
			{
			case ShellFolderKind.AudioCd:
				// The trailing backslash leaves the value name empty after parsing, so GetValue
				// reads the key's default value. The Shell Icons paths instead end in a value name
				// such as "4".
				cszRegPath= @"HKEY_CLASSES_ROOT\AudioCD\DefaultIcon\";
				break;
			case ShellFolderKind.Briefcase:
				cszRegPath= @"HKEY_CLASSES_ROOT\Briefcase\DefaultIcon\";
				break;
			case ShellFolderKind.Directory:
				cszRegPath= @"HKEY_CLASSES_ROOT\Directory\DefaultIcon\";
				break;
			case ShellFolderKind.Folder:
				cszRegPath= @"HKEY_CLASSES_ROOT\Folder\DefaultIcon\";
				break;
			case ShellFolderKind.ShellIcon4:
				cszRegPath= @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons\4";
				break;
			case ShellFolderKind.Drive:
				cszRegPath= @"HKEY_CLASSES_ROOT\Drive\DefaultIcon\";
				break;
			case ShellFolderKind.ShellIcon86:
				cszRegPath= @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons\86";
				break;
			default:
				// Unknown enum values return null. GetLarge/SmallFolderIcon then fail on Split.
				return null;
			}

			// Key Analyze
			switch(cszRegPath.Substring(0, cszRegPath.IndexOf('\\')))
			{
			// Only these two hives are recognized; any other prefix returns null.
			case "HKEY_CLASSES_ROOT":
				objKey       = Registry.ClassesRoot;
				break;
			case "HKEY_LOCAL_MACHINE":
				objKey       = Registry.LocalMachine;
				break;
			default:
				return null;
			}

             //Path Analyze
			cszRegSubPath
				= cszRegPath.Substring(cszRegPath.IndexOf('\\') + 1);
			// For "...\Shell Icons\4" this gives the name "4" and the sub path "SOFTWARE\...\Shell
			// Icons". For "HKEY_CLASSES_ROOT\Folder\DefaultIcon\" it gives the sub path
			// "Folder\DefaultIcon".
			cszRegName
				= cszRegSubPath.Substring(cszRegSubPath.LastIndexOf('\\') + 1);
			cszRegSubPath
				= cszRegSubPath.Substring(0, cszRegSubPath.LastIndexOf('\\'));

			// Get Friendry (the key is opened once and closed after the read)
			RegistryKey objSubKey = objKey.OpenSubKey(cszRegSubPath);
			if(null != objSubKey)
			{
				// A missing value, or one that is not a string, falls through to the default
				// below.
				objIconPath
					= objSubKey.GetValue(cszRegName);
				objSubKey.Close();

				// Get formated value
				if(objIconPath is string)
				{
					return (string)objIconPath;
				}
			}

			// Get DefaultValue
			return GetDefaultIconPath(Stdicon);
		}

		/// <summary>
		/// Only the two Shell Icons kinds have a built-in fallback. Every other kind yields null
		/// when the registry lacks the value.
		/// </summary>
		private static string GetDefaultIconPath(ShellFolderKind Stdicon)
		{
			switch(Stdicon)
			{
			case ShellFolderKind.ShellIcon4:
				return @"%SystemRoot%\System32\shell32.dll,4";
			case ShellFolderKind.ShellIcon86:
				return @"%SystemRoot%\System32\shell32.dll,86";
			default:
				return null;
			}
		}
		#endregion // StdIcons
	}
}
