using System;
using System.Text;

namespace IniFiles
{
	/// <summary>
	/// INIファイルの内容を取得、もしくは変更するオブジェクトです。
	/// </summary>
	internal partial class IniFile : IniFileBase
	{
		/// <summary>
		/// ファイルから情報を取得する為に、ファイル名の絶対パスを初期化します。
		/// </summary>
		/// <param name="fullpath">
		/// 情報リストを取得するファイル名を含む絶対パス。
		/// </param>
		public IniFile(string fullpath)
		{
			this.listFullpath = fullpath;
		}

		private IniSection CreateListData(byte[] value, string key)
		{
			IniSection data = new IniSection();

			int start = 0;
			// The section buffer holds NUL-separated "key=value" lines; the scan stops at the
			// buffer end rather than at a double NUL.
			while (start < value.Length)
			{
				int end = start;
				while (value[end] != 0)
				{
					end++;
					// The stop at the buffer end prevents an overrun when the buffer is full with
					// no terminator.
					if (end == value.Length) break;
				}
				if (start != end)
				{
					string dataLine =
						Encoding.GetEncoding("sjis").GetString(
						value, start, end - start);

					// A line without '=' is no entry and is skipped.
					if (dataLine.IndexOf('=') >= 0)
						data.Add(new IniEntry(key,
							dataLine.Substring(0, dataLine.IndexOf('=')),
							dataLine.Substring(dataLine.IndexOf('=') + 1)));
				}
				start = end+1;
			}

			return data;
		}

		/// <summary>
		/// 指定されたキー名(key)で、INIファイルの値を変更します。
		/// </summary>
		/// <param name="key">キー名。</param>
		/// <param name="value">変更する値。</param>
		/// <param name="section">セクション名。</param>
		protected override void WriteValue(string key, string value, string section)
		{
			WritePrivateProfileString(section, key, value, listFullpath);
		}
		/// <summary>
		/// INIファイルから値を取得します。
		/// </summary>
		/// <param name="key">キー名。</param>
		/// <param name="def">デフォルト値。</param>
		/// <param name="section">セクション名。</param>
		/// <returns>キーの値。</returns>
		protected override string ReadValue(string key, string def, string section)
		{
			StringBuilder sb = new StringBuilder(4096);
			// Values longer than the 4096-character buffer are truncated.
			GetPrivateProfileString(section, key, def, sb, 4096, listFullpath);

			return sb.ToString();
		}
		/// <summary>
		/// 指定セクション(section)の内容を取得します。
		/// </summary>
		/// <param name="section">セクション名。</param>
		/// <returns>
		/// セクション名で指定された<see cref="IniSection">IniSection</see>オブジェクト。
		/// </returns>
		protected override IniSection ReadSection(string section)
		{
			byte[] buffer = new byte[4096];
			// A result of size - 2 means the section was cut off, so it is read again into a
			// buffer twice as large.
			while (GetPrivateProfileSection(
				section, buffer, buffer.Length, listFullpath) == buffer.Length - 2)
				buffer = new byte[buffer.Length * 2];

			return CreateListData(buffer, section);
		}
		/// <summary>
		/// セクションを書き直す処理です。
		/// キー名が指定された場合は、そのキーを除外して
		/// <paramref name="section">対象のセクション</paramref>に書き込みます。
		/// キー名が指定されない場合は、セクションを削除します。
		/// </summary>
		/// <param name="key">除外するキー。</param>
		/// <param name="section">書き込むセクション名。</param>
		protected override void WriteSection(string key, string section)
		{
			if (key == null)
			{
				//セクションを削除
				WritePrivateProfileSection(section, null, listFullpath);
				return;
			}

			//指定されているものを除外する場合

			IniSection ss = GetSection(section);
			// The whole section is cleared first and every remaining key is rewritten; key
			// matching ignores case.
			WritePrivateProfileSection(section, null, listFullpath);

			foreach (IniEntry s in ss)
			{
				if (!s.Key.ToLower().Equals(key.ToLower()))
					WriteValue(s.Key, s.Value, section);
			}
		}
	}
}
