/*
 * Stores per-path transfer type rules and answers which type a remote or local file uses. Binary
 * is the fallback when the feature is disabled in the store or no rule matches. GetEntry and
 * GetEntry2 return the rule without the disabled check. The SetTransferTypes overloads replace
 * each path's rule and put the new rules at the front.
 */
using System;

namespace Rules
{
	/// <summary>
	/// ファイルのアップロード／ダウンロードの方法を提供します。
	/// </summary>
	public class TransferTypeRules : RuleCollection
	{
		/// <summary>
		/// ファイルのアップロード／ダウンロードの方法を提供するベースを初期化します。
		/// </summary>
		/// <param name="_base">アプリケーションの設定情報。</param>
		public TransferTypeRules(RuleStore _base) : base(_base)
		{}

		/// <summary>
		/// ファイルのアップロード／ダウンロードの方法を取得／設定します。
		/// </summary>
		public TransferEntry[] Entries
		{
			get
			{
				// Same copy-and-cast pattern as the other rule sets: an item that is not a
				// TransferEntry makes ToArray throw.
				System.Collections.ArrayList list = new System.Collections.ArrayList(this.Items);
				return (TransferEntry[])(list.ToArray(typeof(TransferEntry)));
			}
			set { this.Items = value; }
		}
		/// <summary>
		/// 指定したファイルの転送方法を返します。
		/// </summary>
		/// <param name="_remote">転送するファイル。</param>
		/// <returns>転送方法。</returns>
		public MELVALOR.Net.TransferTypes GetTransferType(MELVALOR.IO.FileSystemInfo _remote)
		{
			// Binary is returned both when the feature is disabled and when no rule matches, so
			// callers always get a type.
			if (Store.TransferTypeDisabled) return MELVALOR.Net.TransferTypes.Binary;

			RuleEntry value = Find(_remote);
			if (value == null) return MELVALOR.Net.TransferTypes.Binary;
			return ((TransferEntry)value).TransferType;
		}
		/// <summary>
		/// 指定したファイルの転送方法を返します。
		/// </summary>
		/// <param name="_local">転送するファイル。</param>
		/// <returns>転送方法。</returns>
		public MELVALOR.Net.TransferTypes GetTransferType(System.IO.FileSystemInfo _local)
		{
			if (Store.TransferTypeDisabled) return MELVALOR.Net.TransferTypes.Binary;

			RuleEntry value = Find(_local);
			if (value == null) return MELVALOR.Net.TransferTypes.Binary;
			return ((TransferEntry)value).TransferType;
		}
		/// <summary>
		/// 指定したファイルに対する設定を返す。
		/// </summary>
		/// <param name="_remote">対象のリモート ファイル。</param>
		/// <returns>設定。</returns>
		public TransferEntry GetEntry(MELVALOR.IO.FileSystemInfo _remote)
		{
			// Does not consult TransferTypeDisabled, so callers see the rule even when the feature
			// is off.
			return (TransferEntry)FindEntry(_remote);
		}
		/// <summary>
		/// 指定したファイルに対する設定を返す。
		/// </summary>
		/// <param name="_local">対象のローカル ファイル。</param>
		/// <returns>設定。</returns>
		public TransferEntry GetEntry2(System.IO.FileSystemInfo _local)
		{
			return (TransferEntry)FindEntry(_local);
		}
		/// <summary>
		/// 指定したファイルの転送方法を設定します。
		/// </summary>
		/// <param name="_paths">設定するファイルのパス。</param>
		/// <param name="_type">転送方法。</param>
		public void SetTransferTypes(MELVALOR.IO.FileSystemInfo[] _paths, MELVALOR.Net.TransferTypes _type)
		{
			// For paths a, b, c the loop inserts c, b, a at index 0, ending with a, b, c first.
			// Remove beforehand drops any older rule for the same path.
			for (int loop = _paths.Length - 1; 0 <= loop; loop--)
			{
				this.Remove(_paths[loop]);
				this.Insert(0, new TransferEntry(Store.ToRulePath(_paths[loop]), _type));
			}
		}
		/// <summary>
		/// 指定したファイルの転送方法を設定します。
		/// </summary>
		/// <param name="_paths">設定するファイルのパス。</param>
		/// <param name="_type">転送方法。</param>
		public void SetTransferTypes(System.IO.FileSystemInfo[] _paths, MELVALOR.Net.TransferTypes _type)
		{
			for (int loop = _paths.Length - 1; 0 <= loop; loop--)
			{
				this.Remove(_paths[loop]);
				// Local paths are stored with Unix separators, as in the other local setters.
				this.Insert(0, new TransferEntry(Store.ToRulePath(_paths[loop]).Replace(Ui.PathConstants.WindowsSeparator, Ui.PathConstants.UnixSeparator), _type));
			}
		}
	}
}
