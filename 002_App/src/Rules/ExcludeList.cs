/*
 * Keeps per-path rules that say whether a file needs confirmation, and answers that question for
 * remote and local files. A file is allowed without confirmation when exclusion is disabled in the
 * store, when no rule matches, or when the matching rule's Confirm flag is false.
 */
using System;

namespace Rules
{
	/// <summary>
	/// ファイルごとの確認の要否の方針を提供します。
	/// </summary>
	public class ExcludeList : RuleCollection
	{
		/// <summary>
		/// ファイルごとの確認の要否を提供するベースを初期化します。
		/// </summary>
		/// <param name="_base">アプリケーションの設定情報。</param>
		public ExcludeList(RuleStore _base) : base(_base)
		{}

		/// <summary>
		/// ファイルごとの確認の設定を取得／設定します。
		/// </summary>
		public ExcludeEntry[] Entries
		{
			get
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList(this.Items);
				return (ExcludeEntry[])(list.ToArray(typeof(ExcludeEntry)));
			}
			set { this.Items = value; }
		}
		/// <summary>
		/// 指定したファイルを確認なしで処理できるかを判定します。
		/// </summary>
		/// <param name="_remote">判定するファイル。</param>
		/// <returns>確認が不要な場合は true。</returns>
		public bool IsAllowed(MELVALOR.IO.FileSystemInfo _remote)
		{
			if (Store.ExcludeDisabled) return true;
			RuleEntry value = Find(_remote);
			if (value == null) return true;
			// A matching rule allows the file only when its Confirm flag is false.
			return !((ExcludeEntry)value).Confirm;
		}
		/// <summary>
		/// 指定したファイルを確認なしで処理できるかを判定します。
		/// </summary>
		/// <param name="_local">判定するファイル。</param>
		/// <returns>確認が不要な場合は true。</returns>
		public bool IsAllowed(System.IO.FileSystemInfo _local)
		{
			if (Store.ExcludeDisabled) return true;
			RuleEntry value = Find(_local);
			if (value == null) return true;
			return !((ExcludeEntry)value).Confirm;
		}
		/// <summary>
		/// 確認を必要に指定します。
		/// </summary>
		/// <param name="_path">確認を行う対象となっているパス。</param>
		public void AddExclude(MELVALOR.IO.FileSystemInfo _path)
		{
			string path = Store.ToRulePath(_path);

			// A path that already has an entry is left alone, so repeated calls add no duplicates.
			// New rules go to the end, unlike the front insertion used by the other rule setters.
			if (FindEntry(path) == null)
				Add(new ExcludeEntry(path, true));
		}
		/// <summary>
		/// 確認を必要に指定します。
		/// </summary>
		/// <param name="_path">確認を行う対象となっているパス。</param>
		public void AddExclude2(System.IO.FileSystemInfo _path)
		{
			// Separators are converted before the duplicate check, so a local path matches an
			// entry stored with Unix separators.
			string path = Store.ToRulePath(_path).Replace(Ui.PathConstants.WindowsSeparator, Ui.PathConstants.UnixSeparator);

			if (FindEntry(path) == null)
				Add(new ExcludeEntry(path, true));
		}
	}
}
