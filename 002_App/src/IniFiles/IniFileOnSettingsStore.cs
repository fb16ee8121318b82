using System;
using System.Text;

namespace IniFiles {
	/// <summary>INIファイルで設定を読み書きする</summary>
	internal class IniFile : SettingsStore {
		/// <summary>バッファのサイズ</summary>
		private const int BufferSize = 4096;

		/// <summary>INIファイルのパス</summary>
		private string filePath;

		/// <summary>コンストラクタ</summary>
		/// <param name="filePath">INIファイルのパス</param>
		public IniFile(string filePath) {
			this.filePath = filePath;
		}

		/// <summary>セクションのバッファを項目のリストにする</summary>
		/// <param name="buffer">GetPrivateProfileSection で取得したバッファ</param>
		/// <param name="section">セクション名</param>
		/// <returns>項目のリスト</returns>
		private SettingsEntryList ParseSection(byte[] buffer, string section) {
			SettingsEntryList entries = new SettingsEntryList();
			int start = 0;
			// The buffer holds "key=value" strings, each ended by a zero byte; the walk cuts at
			// zeros and skips empty runs.
			while (start < buffer.Length) {
				int end = start;
				while (buffer[end] != 0) {
					if (end == buffer.Length) {
						break;
					}
					end++;
				}
				if (start != end) {
					// Each entry is decoded as Shift_JIS bytes.
					string line = Encoding.GetEncoding("sjis").GetString(buffer, start, end - start);
					int separator = line.IndexOf('=');
					// Split at the first '=', so a value may itself contain '='; a line without '=' is
					// no entry and is skipped.
					if (separator >= 0) {
						entries.Add(new SettingsEntry(section, line.Substring(0, separator), line.Substring(separator + 1)));
					}
				}
				start = end + 1;
			}
			return entries;
		}

		/// <summary>値を読み込む</summary>
		/// <param name="key">キー</param>
		/// <param name="defaultValue">既定値</param>
		/// <param name="section">セクション名</param>
		/// <returns>読み込んだ値</returns>
		protected override string ReadValue(string key, string defaultValue, string section) {
			StringBuilder value = new StringBuilder(BufferSize);
			// The result holds at most BufferSize characters; missing keys give defaultValue.
			GetPrivateProfileString(section, key, defaultValue, value, BufferSize, filePath);
			return value.ToString();
		}

		/// <summary>セクションを読み込む</summary>
		/// <param name="section">セクション名</param>
		/// <returns>項目のリスト</returns>
		protected override SettingsEntryList ReadSection(string section) {
			byte[] buffer = new byte[BufferSize];
			// A result of size - 2 means the section was cut off, so it is read again into a
			// buffer twice as large.
			while (GetPrivateProfileSection(section, buffer, buffer.Length, filePath) == buffer.Length - 2) {
				buffer = new byte[buffer.Length * 2];
			}
			return ParseSection(buffer, section);
		}

		/// <summary>キーを削除する（キーがnullの場合はセクションごと削除する）</summary>
		/// <param name="key">キー</param>
		/// <param name="section">セクション名</param>
		protected override void RemoveKey(string key, string section) {
			// A null key removes the whole section.
			if (key == null) {
				WritePrivateProfileSection(section, null, filePath);
				return;
			}
			// There is no single-key delete: the section is read, cleared, then every entry whose
			// key differs case-insensitively is written back.
			SettingsEntryList entries = LoadSection(section);
			WritePrivateProfileSection(section, null, filePath);
			foreach (SettingsEntry entry in entries) {
				if (!entry.Key.ToLower().Equals(key.ToLower())) {
					WriteValue(entry.Key, entry.Value, section);
				}
			}
		}

		/// <summary>値を書き込む</summary>
		/// <param name="key">キー</param>
		/// <param name="value">値</param>
		/// <param name="section">セクション名</param>
		protected override void WriteValue(string key, string value, string section) {
			WritePrivateProfileString(section, key, value, filePath);
		}
	}
}
