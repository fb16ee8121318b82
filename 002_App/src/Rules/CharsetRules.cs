/*
 * Holds the per-path charset rules for one transfer direction and answers which charset a remote
 * or local file gets. The constructor picks the setting keys for upload or download. The lookup
 * methods return null or Charset2.Unknown when that direction is disabled in the store or when no
 * rule matches. The SetCharsets overloads replace any rule for each path and put the new rules at
 * the front of the list.
 */
using System;

namespace Rules
{
	/// <summary>
	/// ファイルテキストの文字コードの変更の設定を提供します。
	/// </summary>
	public class CharsetRules : RuleCollection
	{
		/// <summary>
		/// ファイルテキストの文字コードの変更の設定を提供するベースを初期化します。
		/// </summary>
		/// <param name="_is_up">アップロードの方法を取得／設定するか。</param>
		/// <param name="_base">アプリケーションの設定情報。</param>
		public CharsetRules(bool _is_up, RuleStore _base) : base(_base)
		{
			IsUpload = _is_up;

			// The two key pairs keep upload rules and download rules under separate names in the
			// same store.
			if (_is_up)
			{
				PathsKey = "ChangeUpCharsetPaths";
				CodesKey = "ChangeUpCharsetCodes";
			}
			else
			{
				PathsKey = "ChangeDownCharsetPaths";
				CodesKey = "ChangeDownCharsetCodes";
			}
		}

		/// <summary>
		/// ファイルテキストの文字コードを取得／設定します。
		/// </summary>
		public CharsetSetting[] Entries
		{
			get
			{
				// Copying Items into an ArrayList lets ToArray produce a typed CharsetSetting
				// array; an item of another type would make ToArray throw InvalidCastException.
				System.Collections.ArrayList list = new System.Collections.ArrayList(this.Items);
				return (CharsetSetting[])(list.ToArray(typeof(CharsetSetting)));
			}
			set { this.Items = value; }
		}
		/// <summary>
		/// 指定したファイルの文字コードを返す。
		/// </summary>
		/// <param name="_remote">対象のリモート ファイル。</param>
		/// <returns>文字コード。</returns>
		public System.Text.Encoding GetCharset(MELVALOR.IO.FileSystemInfo _remote)
		{
			// Returns an Encoding rather than a Charset2, so it gives null when disabled, when no
			// rule matches, and when the rule's charset has no encoding.
			if (this.IsUpload)
			{
				if (Store.UploadCharsetDisabled) return null;
			}
			else
			{
				if (Store.DownloadCharsetDisabled) return null;
			}

			RuleEntry value = Find(_remote);
			if (value == null) return null;
			return ((CharsetSetting)value).TextEncoding;
		}
		/// <summary>
		/// 指定したファイルの文字コードを返す。
		/// </summary>
		/// <param name="_local">対象のローカル ファイル。</param>
		/// <returns>文字コード。</returns>
		public CharsetSetting.Charset2 GetCharset(System.IO.FileSystemInfo _local)
		{
			// Unknown here can mean disabled, no matching rule, or a rule set to Unknown.
			if (this.IsUpload)
			{
				if (Store.UploadCharsetDisabled) return CharsetSetting.Charset2.Unknown;
			}
			else
			{
				if (Store.DownloadCharsetDisabled) return CharsetSetting.Charset2.Unknown;
			}


			RuleEntry value = Find(_local);
			if (value == null) return CharsetSetting.Charset2.Unknown;
			return ((CharsetSetting)value).Charset;
		}
		/// <summary>
		/// ファイルテキストの文字コードを返す。
		/// </summary>
		/// <param name="_remote">対象のリモート ファイル。</param>
		/// <returns>文字コード。</returns>
		public CharsetSetting.Charset2 GetCharsetSetting(MELVALOR.IO.FileSystemInfo _remote)
		{
			if (this.IsUpload)
			{
				if (Store.UploadCharsetDisabled) return CharsetSetting.Charset2.Unknown;
			}
			else
			{
				if (Store.DownloadCharsetDisabled) return CharsetSetting.Charset2.Unknown;
			}

			RuleEntry value = Find(_remote);
			if (value == null) return CharsetSetting.Charset2.Unknown;
			return ((CharsetSetting)value).Charset;
		}
		/// <summary>
		/// 指定したファイルに対する設定を返す。
		/// </summary>
		/// <param name="_remote">対象のリモート ファイル。</param>
		/// <returns>設定。</returns>
		public CharsetSetting GetEntry(MELVALOR.IO.FileSystemInfo _remote)
		{
			// Unlike GetCharset, this does not check the disabled flags.
			return (CharsetSetting)(FindEntry(_remote));
		}
		/// <summary>
		/// 指定したファイルに対する設定を返す。
		/// </summary>
		/// <param name="_local">対象のローカル ファイル。</param>
		/// <returns>設定。</returns>
		public CharsetSetting GetEntry2(System.IO.FileSystemInfo _local)
		{
			return (CharsetSetting)(FindEntry(_local));
		}
		/// <summary>
		/// 指定したファイルの文字コードを設定します。
		/// </summary>
		/// <param name="_paths">設定するファイルのパス。</param>
		/// <param name="_code">文字コード。</param>
		public void SetCharsets(MELVALOR.IO.FileSystemInfo[] _paths, CharsetSetting.Charset2 _code)
		{
			// Walking backwards while inserting at 0 keeps the caller's order. For paths a, b, c
			// it inserts c, then b, then a, leaving a, b, c at the front; Remove first drops any
			// older rule for the same path.
			for (int loop = _paths.Length - 1; 0 <= loop; loop--)
			{
				this.Remove(_paths[loop]);
				this.Insert(0, new CharsetSetting(Store.ToRulePath(_paths[loop]), _code));
			}
		}
		/// <summary>
		/// 指定したファイルの文字コードを設定します。
		/// </summary>
		/// <param name="_paths">設定するファイルのパス。</param>
		/// <param name="_code">文字コード。</param>
		public void SetCharsets(System.IO.FileSystemInfo[] _paths, CharsetSetting.Charset2 _code)
		{
			for (int loop = _paths.Length - 1; 0 <= loop; loop--)
			{
				this.Remove(_paths[loop]);
				// Local paths are stored with Windows separators turned into the Unix one.
				this.Insert(0, new CharsetSetting(Store.ToRulePath(_paths[loop]).Replace(Ui.PathConstants.WindowsSeparator, Ui.PathConstants.UnixSeparator), _code));
			}
		}
	}
}
