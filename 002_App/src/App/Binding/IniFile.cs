using System;
using System.IO;
using App.Files;
using static Stubs.Kernel32Profile;

// ローカル用の設定保存

namespace App.Binding
{
	partial class IniFile : SettingsBinder
	{
		private string filePath;

		#region "public IniFile( string _file_path )"
		// コンストラクタ
		/// <param name="_file_path">保存するファイルのパス</param>
		public IniFile( string _file_path )
		{
			filePath = _file_path;
		}
		#endregion


		// 取得する

		#region "private System.Collections.Generic.List<FileInfoRecord> ParseEntries( byte[] _data, string _section_name )"
		// ファイルから読み込んだ設定を存在するキーを列挙する
		/// <param name="_data">ファイルから読み込んだ設定</param>
		/// <param name="_section_name">セクション名</param>
		/// <returns>存在するキー</returns>
		private System.Collections.Generic.List<FileInfoRecord> ParseEntries( byte[] _data, string _section_name )
		{
			System.Collections.Generic.List<FileInfoRecord> result = new System.Collections.Generic.List<FileInfoRecord>();

			// キーを1つずつ取得する
			int start = 0;
			// The section buffer holds NUL-terminated "key=value" entries in 4096 bytes, and the
			// walk is bounded by that size.
			while( start < 4096 )
			{
				// NULLの位置をとる
				int end;
				for( end = start; _data[ end ]!= 0; ++end )
				{
					// 存在しないところはだめ
					if( end == 4096 )
					{
						break;
					}
				}
				// Two NUL bytes in a row give an empty entry, which is skipped.
				if( start != end )
				{
					// キーを取得する
					System.Text.Encoding encoding = System.Text.Encoding.GetEncoding( "sjis" );
					// The INI data is decoded as Shift_JIS.
					String line = encoding.GetString( _data, start, end - start );

					// VALUEを取得する (a line without '=' is no entry and is skipped)
					if( line.IndexOf( '=' ) >= 0 )
					{
						result.Add( new FileInfoRecord(
							_section_name, line.Substring( 0, line.IndexOf( '=' ) ),
							line.Substring( line.IndexOf( '=' ) + 1 )
						) );
					}
				}
				// The next entry starts just after the terminating NUL byte.
				start = end + 1;
			}

			return result;
		}
		#endregion


		// abstract

		#region "protected override string ReadValue( string _key, string _value, string _section_name )"
		// 設定を取得する
		/// <param name="_key">セクション内のキー名</param>
		/// <param name="_value">デフォルト値</param>
		/// <param name="_section_name">セクション名</param>
		/// <returns>キーの値</returns>
		protected override string ReadValue( string _key, string _value, string _section_name )
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder( 4096 );
			// When the key is missing, the default _value is returned. Values longer than the
			// 4096-character buffer are cut short.
			GetPrivateProfileString( _section_name, _key, _value, buffer, 4096, filePath );

			return buffer.ToString();
		}
		#endregion
		#region "protected override System.Collections.Generic.List<FileInfoRecord> ReadEntries( string _section_name )"
		// 設定を全部取得する
		/// <param name="_section_name">セクション名</param>
		/// <returns>セクション内のキーと値</returns>
		protected override System.Collections.Generic.List<FileInfoRecord> ReadEntries( string _section_name )
		{
			byte[] buffer = new byte[ 4096 ];
			// A section larger than 4096 bytes is read only up to that size.
			GetPrivateProfileSection( _section_name, buffer, 4096, filePath );

			// キーを列挙する
			System.Collections.Generic.List<FileInfoRecord> result = ParseEntries( buffer, _section_name );

			return result;
		}
		#endregion


		// 設定する

		#region "protected override void RemoveValue( string _key, string _section_name )"
		// 設定を削除する
		/// <param name="_key">セクション内のキー名</param>
		/// <param name="_section_name">セクション名</param>
		protected override void RemoveValue( string _key, string _section_name )
		{
			// キーが指定されていない場合
			if( _key == null )
			{
				// セクション全体を削除する
				WritePrivateProfileSection( _section_name, null, filePath );
				// A null key removes the whole section, and nothing is written back.
				return;
			}

			// セクション内の指定キー名を削除する
			// 大文字小文字の判定なしに削除

			// The key alone is removed, so a section longer than the 4096-byte read loses nothing.
			WritePrivateProfileString( _section_name, _key, null, filePath );
		}
		#endregion
		#region "protected override void WriteValue( string _key, string _value, string _section_name )"
		// 設定を保存する
		/// <param name="_key">キー名</param>
		/// <param name="_value">値</param>
		/// <param name="_section_name">セクション名</param>
		protected override void WriteValue( string _key, string _value, string _section_name )
		{
			// ファイルは毎回開くので、一時保存はしない
			WritePrivateProfileString( _section_name, _key, _value, filePath );
		}
		#endregion
	}
}
