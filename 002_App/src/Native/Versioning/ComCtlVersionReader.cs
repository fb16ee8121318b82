/*
 * Reads the major version of Comctl32.dll through its exported DllGetVersion, filling the
 * structure's size field before the call.
 */
using System.Runtime.InteropServices;

namespace Native.Versioning
{
	/// <summary>
	/// Comctl32.dll のバージョンを取得する
	/// </summary>
	public class ComCtlVersionReader
	{
		[DllImport("Comctl32.dll", EntryPoint = "DllGetVersion", CharSet = CharSet.Auto)]
		private static extern int DllGetVersion(ref Win32Types.ExtendedHeader versionInfo);

		/// <summary>
		/// Comctl32.dll のメジャーバージョンの取得
		/// </summary>
		/// <returns>メジャーバージョン</returns>
		public static int GetComCtlVersion()
		{
			Win32Types.ExtendedHeader versionInfo = new Win32Types.ExtendedHeader();
			// DllGetVersion checks this size against the structure it expects, so it must be set
			// first.
			versionInfo.Header.Size = Marshal.SizeOf(typeof(Win32Types.ExtendedHeader));
			DllGetVersion(ref versionInfo);
			// The returned status is not checked; on failure this stays at its starting zero.
			return versionInfo.Header.MajorVersion;
		}
	}
}
