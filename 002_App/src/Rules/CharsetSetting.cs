/*
 * Pairs a rule path with a charset choice and keeps a matching System.Text.Encoding in step with
 * it. CharsetName and ParseCharset map each Charset2 value to and from its name, and the Charset
 * setter uses that name to look up the encoding.
 */
namespace Rules
{
	/// <summary>
	/// 文字コードを表す属性です。
	/// </summary>
	public class CharsetSetting : RuleEntry
	{
		/// <summary>
		/// 文字コードの種類。
		/// </summary>
		public enum Charset2 { Unknown, Iso2022Jp, ShiftJis, EucJp, Utf8 }
		private System.Text.Encoding textEncoding;
		private Charset2 charset;

		/// <summary>
		/// 文字コードを識別子で扱うための文字列を取得します。
		/// </summary>
		/// <param name="_code">文字コード。</param>
		/// <returns>文字コードを識別子で扱うための文字列。</returns>
		public static string CharsetName(Charset2 _code)
		{
			// Unknown falls to the default branch and yields the empty string, which the Charset
			// setter treats as no encoding.
			switch (_code)
			{
				case Charset2.Iso2022Jp: return "iso-2022-jp";
				case Charset2.ShiftJis: return "sjis";
				case Charset2.EucJp: return "euc-jp";
				case Charset2.Utf8: return "utf-8";
				default: return "";
			}
		}
		/// <summary>
		/// 文字コードを識別子で扱うための文字列から文字コードを取得します。
		/// </summary>
		/// <param name="_code">文字コードを識別子で扱うための文字列。</param>
		/// <returns>文字コード。</returns>
		public static Charset2 ParseCharset(string _code)
		{
			// Matching is exact and case-sensitive, and any other text maps to Unknown, so
			// ParseCharset(CharsetName(x)) returns x for all five values.
			switch (_code)
			{
				case "iso-2022-jp": return Charset2.Iso2022Jp;
				case "sjis": return Charset2.ShiftJis;
				case "euc-jp": return Charset2.EucJp;
				case "utf-8": return Charset2.Utf8;
				default: return Charset2.Unknown;
			}
		}

		/// <summary>
		/// 文字コードを表す System.Text.Encoding オブジェクトを取得します。
		/// </summary>
		public System.Text.Encoding TextEncoding { get { return textEncoding; } }

		/// <summary>
		/// 文字コードを取得／設定します。
		/// </summary>
		public Charset2 Charset
		{
			get { return charset; }
			set
			{
				charset = value;

				string code = CharsetName(charset);
				if (code.Length == 0)
				{
					textEncoding = null;
					return;
				}

				// If the runtime has no encoding for the name, the exception from GetEncoding is
				// swallowed and the encoding becomes null.
				try { textEncoding = System.Text.Encoding.GetEncoding(code); }
				catch { textEncoding = null; }
			}
		}

		/// <summary>
		/// ファイルの属性を初期化します。
		/// </summary>
		/// <param name="_in_file">文字コードを設定するファイルのパス。</param>
		/// <param name="_code">文字コード。</param>
		public CharsetSetting(string _in_file, Charset2 _code) : base(_in_file, false)
		{ this.Charset = _code; }
	}
}
