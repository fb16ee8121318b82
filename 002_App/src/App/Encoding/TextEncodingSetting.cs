/*
 * Holds one character-conversion choice, built on GlobMatcher with the given file name, as an
 * EncodingKind plus the matching System.Text.Encoding. Setting SelectedEncoding maps the kind to a
 * name through ToEncodingName and looks up the .NET encoding. It stores null when the kind has no
 * name or the lookup fails. FromEncodingName maps the same names back, so a kind saved by its name
 * reads back as the same kind.
 */
namespace App.Encoding
{
    /// <summary>
    /// 文字コード変換処理
    /// </summary>
    public class TextEncodingSetting : GlobMatcher
    {
        /// <summary>
        /// 日本語文字コード(不定,JIS,シフトJIS,EUC,UTF-8)
        /// </summary>
        public enum EncodingKind
        {
            /// <summary>
            /// 不定
            /// </summary>
            None,
            /// <summary>
            /// JIS
            /// </summary>
            Jis,
            /// <summary>
            /// シフトJIS
            /// </summary>
            ShiftJis,
            /// <summary>
            /// EUC
            /// </summary>
            EucJp,
            /// <summary>
            /// UTF-8
            /// </summary>
            Utf8,
            /// <summary>
            /// 不定（ルールがない、または無効）
            /// </summary>
            Undetermined = None,
        }
        /// <summary>
        /// 日本語文字コードを文字列に変換する
        /// </summary>
        /// <param name="kind">変換する日本語文字コード</param>
        /// <returns>文字列表現</returns>
        public static string ToEncodingName(TextEncodingSetting.EncodingKind kind)
        {
            // None, and Undetermined because it has the same value, fall to the default and give
            // an empty name.
            switch (kind)
            {
                case EncodingKind.Jis: return "iso-2022-jp";
                case EncodingKind.ShiftJis: return "sjis";
                case EncodingKind.EucJp: return "euc-jp";
                case EncodingKind.Utf8: return "utf-8";
                default: return "";
            }
        }
        /// <summary>
        /// 文字列を日本語文字コードに変換する
        /// </summary>
        /// <param name="name">変換する文字列</param>
        /// <returns>日本語文字コード</returns>
        public static TextEncodingSetting.EncodingKind FromEncodingName(string name)
        {
            // A null name skips the switch. Matching is exact and case-sensitive, so "UTF-8" or
            // any unknown name gives None.
            if (name != null)
            {
                switch (name)
                {
                    case "iso-2022-jp": return EncodingKind.Jis;
                    case "sjis": return EncodingKind.ShiftJis;
                    case "euc-jp": return EncodingKind.EucJp;
                    case "utf-8": return EncodingKind.Utf8;
                }
            }
            return EncodingKind.None;
        }
        /// <summary>
        /// .NETで使用する文字コードオブジェクトの取得(.NETのEncodingクラスでサポートされていない場合はnull)
        /// </summary>
        public System.Text.Encoding CurrentEncoding
        {
            // Null whenever SelectedEncoding has no name or the platform rejects the name, so
            // callers get null in those cases.
            get { return encoding; }
        }
        /// <summary>
        /// 文字コード指定による文字コード変換
        /// </summary>
        public TextEncodingSetting.EncodingKind SelectedEncoding
        {
            get
            {
                return encodingKind;
            }
            set
            {
                // The kind is stored first, so SelectedEncoding reports the chosen kind even when
                // no Encoding object could be made.
                encodingKind = value;
                string name = ToEncodingName(encodingKind);
                // No lookup is tried for a kind without a name.
                if (name.Length == 0)
                {
                    encoding = null;
                    return;
                }
                try
                {
                    // Any exception from the lookup, such as for a name the platform does not
                    // support, leaves encoding null instead of failing the setter.
                    encoding = System.Text.Encoding.GetEncoding(name);
                }
                catch { encoding = null; }
            }
        }
        /// <summary>
        /// 文字コードエンコーディング
        /// </summary>
        private System.Text.Encoding encoding;
        /// <summary>
        /// 文字コード指定
        /// </summary>
        private TextEncodingSetting.EncodingKind encodingKind;
        /// <summary>
        /// 指定された文字コードで処理
        /// </summary>
        public TextEncodingSetting(string filename, TextEncodingSetting.EncodingKind code) : base(filename, false)
        {
            // Going through the property sets both the kind and the cached encoding.
            this.SelectedEncoding = code;
        }
    }
}
