/*
 * Reads icons out of a file through the shell's ExtractIconEx. The constructor asks once for the
 * icon count. Each extraction then pulls one large and one small icon for the index, copies the
 * wanted size into a managed Icon and destroys both native handles.
 */
using System;
using System.Drawing;
namespace App.Icons
{
	/// <summary>
	/// ファイルからアイコンを取り出すクラスです。
	/// </summary>
	internal class IconExtractor
	{
		/// <summary>
		/// 対象のファイル名です。
		/// </summary>
		private string _FileName;

		/// <summary>
		/// ファイルが持つアイコンの数です。
		/// </summary>
		private uint _IconCount;

		private static uint ExtractIconEx( string fileName, int iconIndex, ref IntPtr largeIcon, ref IntPtr smallIcon, uint icons )
		{
			return Stubs.Shell32Icons.ExtractIconEx( fileName, iconIndex, ref largeIcon, ref smallIcon, icons );
		}

		private static bool DestroyIcon( IntPtr icon )
		{
			return Stubs.Shell32Icons.DestroyIcon( icon );
		}

		/// <summary>
		/// ファイル名を指定してインスタンスを初期化します。
		/// </summary>
		/// <param name="fileName">ファイル名。</param>
		public IconExtractor( string fileName )
		{
			IntPtr large = IntPtr.Zero;
			IntPtr small = IntPtr.Zero;
			_FileName = fileName;
			// The count comes from a call with index -1 and zero icons requested. When it is 0,
			// both extraction methods return null without calling the shell again.
			_IconCount = ExtractIconEx( _FileName, -1, ref large, ref small, 0 );
		}

		/// <summary>
		/// 指定した番号の小さいアイコンを取り出します。
		/// </summary>
		/// <param name="index">アイコンの番号。</param>
		/// <returns>アイコン。取り出せない場合は null 。</returns>
		public Icon ExtractIcon( int index )
		{
			Icon icon = null;
			if( _IconCount > 0 )
			{
				IntPtr large = IntPtr.Zero;
				IntPtr small = IntPtr.Zero;
				ExtractIconEx( _FileName, index, ref large, ref small, 1 );
				if( !small.Equals( IntPtr.Zero ) )
				{
					// The Icon returned by FromHandle does not own the handle, so it is cloned
					// before DestroyIcon frees it. The caller owns the returned copy.
					icon = (Icon)Icon.FromHandle( small ).Clone();
					DestroyIcon( small );
				}
				// Both sizes were extracted, so the unused large handle is destroyed too.
				if( !large.Equals( IntPtr.Zero ) )
				{
					DestroyIcon( large );
				}
			}
			return icon;
		}

		/// <summary>
		/// 指定した番号の大きいアイコンを取り出します。
		/// </summary>
		/// <param name="index">アイコンの番号。</param>
		/// <returns>アイコン。取り出せない場合は null 。</returns>
		public Icon ExtractLargeIcon( int index )
		{
			Icon icon = null;
			if( _IconCount > 0 )
			{
				IntPtr large = IntPtr.Zero;
				IntPtr small = IntPtr.Zero;
				ExtractIconEx( _FileName, index, ref large, ref small, 1 );
				if( !large.Equals( IntPtr.Zero ) )
				{
					icon = (Icon)Icon.FromHandle( large ).Clone();
					DestroyIcon( large );
				}
				// Both sizes were extracted, so the unused small handle is destroyed too.
				if( !small.Equals( IntPtr.Zero ) )
				{
					DestroyIcon( small );
				}
			}
			return icon;
		}
	}
}
