using System.Runtime.InteropServices;
using System.Text;

namespace IniFiles
{
    /// <summary>
    /// INI ファイルの読み書きを行います。
    /// </summary>
    internal class IniFile : IniFileBase
    {
        private string filePath;

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern int GetPrivateProfileString(string section, string key, string defaultValue,
            StringBuilder returnedString, int size, string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern int GetPrivateProfileSection(string section, byte[] returnedString, int size, string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern bool WritePrivateProfileSection(string section, string data, string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        private static extern bool WritePrivateProfileString(string section, string key, string value, string fileName);

        public IniFile(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// セクションの内容を解析します。
        /// </summary>
        private IniSection ParseSection(byte[] buffer, string section)
        {
            IniSection result = new IniSection();
            int start = 0;
            // The section data ends in a double NUL, with entries separated by single NULs; the
            // whole buffer is walked.
            while (start < buffer.Length)
            {
                int end = start;
                // buffer[end] is read before the check for the buffer's length, so an unterminated
                // full buffer reads one past its end.
                for (; buffer[end] != 0; end++)
                {
                    if (end == buffer.Length)
                    {
                        break;
                    }
                }
                if (start != end)
                {
                    string line = Encoding.GetEncoding("sjis").GetString(buffer, start, end - start);
                    // Each line is split at its first '='; a line without '=', such as a comment,
                    // is no entry and is skipped.
                    if (line.IndexOf('=') >= 0)
                    {
                        result.Add(new IniEntry(section, line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1)));
                    }
                }
                start = end + 1;
            }
            return result;
        }

        protected override string ReadValue(string key, string defaultValue, string section)
        {
            StringBuilder value = new StringBuilder(4096);
            // Values are cut off at 4095 characters plus the terminator.
            GetPrivateProfileString(section, key, defaultValue, value, 4096, filePath);
            return value.ToString();
        }

        protected override IniSection ReadSection(string section)
        {
            byte[] buffer = new byte[4096];
            // A result of size - 2 means the section was cut off, so it is read again into a
            // buffer twice as large.
            while (GetPrivateProfileSection(section, buffer, buffer.Length, filePath) == buffer.Length - 2)
            {
                buffer = new byte[buffer.Length * 2];
            }
            return ParseSection(buffer, section);
        }

        /// <summary>
        /// 指定キーを除いてセクションを書き直します。キーが null の場合はセクションを削除します。
        /// </summary>
        protected override void WriteSection(string key, string section)
        {
            if (key == null)
            {
                WritePrivateProfileSection(section, null, filePath);
                return;
            }
            IniSection entries = this.GetSection(section);
            WritePrivateProfileSection(section, null, filePath);
            foreach (IniEntry entry in entries)
            {
                // Keys are matched without regard to case, as INI keys are.
                if (!entry.Key.ToLower().Equals(key.ToLower()))
                {
                    WriteValue(entry.Key, entry.Value, section);
                }
            }
        }

        protected override void WriteValue(string key, string value, string section)
        {
            WritePrivateProfileString(section, key, value, filePath);
        }
    }
}
