/*
 * Keeps an ordered list of rules for one site and looks them up by path. Items from the remote
 * file system types and the local file system types are both turned into a path through the site
 * settings' ToLocalPath; local paths also get the system separator swapped for the remote
 * separator, so both kinds are matched in the same form. FindRule returns the first rule whose
 * IsMatch accepts the path, while FindRootRule, HasRule and the RemoveRule methods use
 * IsRootMatch, so earlier rules win in every lookup. Subclasses implement Apply and Evaluate, and
 * persist their rules through ReadRules and WriteRules as two parallel string arrays.
 */
namespace App.Encoding
{
	/// <summary>
	/// ファイルに対するルールの一覧を管理するクラス。
	/// </summary>
	internal abstract class RuleCollection<TRule> where TRule : GlobMatcher
	{
		/// <summary>
		/// 接続先の設定。
		/// </summary>
		protected readonly FtpSiteSettings context;
		/// <summary>
		/// 各ルールの実データ
		/// </summary>
		private System.Collections.Generic.List<TRule> ruleList;

		public abstract void Apply( App.Binding.SettingsBinder item, int index );

		public abstract void Evaluate( App.Binding.SettingsBinder item, int index );

		public RuleCollection( FtpSiteSettings owner )
		{
			context = owner;
			ruleList = new System.Collections.Generic.List<TRule>();
		}

		/// <summary>
		/// 各ルールの実データ
		/// 配列に変換して取得。配列の値を編集しても元のデータは書き換えられない。
		/// </summary>
		public TRule[] Rules
		{
			get
			{
				// Only the list is copied: the array holds the same rule instances, so changing a
				// rule's own value through the array changes the rule used here.
				return ruleList.ToArray();
			}
			set
			{
				// The given array is copied into a new list; a null array throws from the List
				// constructor.
				ruleList = new System.Collections.Generic.List<TRule>( value );
			}
		}

		/// <summary>
		/// Itemの名前から一致するルールを探して返す。
		/// </summary>
		protected TRule FindRule( MELVALOR.IO.FileSystemInfo item )
		{
			return FindRule( context.ToLocalPath( item ) );
		}
		/// <summary>
		/// Itemの名前から一致するルールを探して返す。
		/// </summary>
		protected TRule FindRule( System.IO.FileSystemInfo item )
		{
			// Local paths get the system separator replaced with the remote separator, so they
			// match the same patterns as remote items.
			return FindRule( context.ToLocalPath( item ).Replace( App.Config.AppConstants.SystemSeparator, App.Config.AppConstants.RemoteSeparator ) );
		}

		/// <summary>
		/// 追加済みのルールに一致したものがあるか調べる。もしなければnull
		/// </summary>
		/// <param name="name"></param>
		private TRule FindRule( string name )
		{
			// Order decides the result: the first matching rule is returned even when a later rule
			// also matches.
			foreach ( TRule value in ruleList )
			{
				if ( value.IsMatch( name ) )
				{
					return value;
				}
			}
			// No match gives null. The constraint ensures TRule is a reference type.
			return default(TRule);
		}

		/// <summary>
		/// ルールをindex番目に挿入。
		/// </summary>
		protected void InsertRule( int index, TRule value )
		{
			// Index must lie from 0 to Count, or List.Insert throws.
			ruleList.Insert( index, value );
		}

		/// <summary>
		/// ルールを末尾に追加。
		/// </summary>
		protected void AddRule(TRule value)
		{
			ruleList.Add(value);
		}

		/// <summary>
		/// Itemの名前に一致するルールを削除する。
		/// </summary>
		public void RemoveRule( MELVALOR.IO.FileSystemInfo item )
		{
			RemoveRuleByName( context.ToLocalPath( item ) );
		}
		/// <summary>
		/// Itemの名前に一致するルールを削除する。
		/// </summary>
		public void RemoveRule2( System.IO.FileSystemInfo item )
		{
			RemoveRuleByName( context.ToLocalPath( item ).Replace( App.Config.AppConstants.SystemSeparator, App.Config.AppConstants.RemoteSeparator ) );
		}
		/// <summary>
		/// 名前が一致するルールを削除する。
		/// </summary>
		/// <param name="name"></param>
		private void RemoveRuleByName( string name )
		{
			// Only the first rule that root-matches is removed; the return right after Remove also
			// stops the enumeration, which List would reject if it went on after the change.
			foreach ( TRule value in ruleList )
			{
				if ( value.IsRootMatch( name ) )
				{
					ruleList.Remove( value );
					return;
				}
			}
		}

		/// <summary>
		/// 一致するルールがあるかを調べる。
		/// </summary>
		public bool HasRule( MELVALOR.IO.FileSystemInfo item )
		{
			// True when any rule root-matches the item's path.
			return !( FindRootRule( context.ToLocalPath( item ) ) == null );
		}
		/// <summary>
		/// 一致するルールがあるかを調べる。
		/// </summary>
		public bool HasRule2( System.IO.FileSystemInfo item )
		{
			return !( FindRootRule( context.ToLocalPath( item ).Replace( App.Config.AppConstants.SystemSeparator, App.Config.AppConstants.RemoteSeparator ) ) == null );
		}

		/// <summary>
		/// Itemの名前に適合するルール。存在しない場合はnull
		/// </summary>
		protected TRule FindRootRule( MELVALOR.IO.FileSystemInfo item )
		{
			return FindRootRule( context.ToLocalPath( item ) );
		}
		/// <summary>
		/// Itemの名前に適合するルール。存在しない場合はnull
		/// </summary>
		protected TRule FindRootRule( System.IO.FileSystemInfo item )
		{
			return FindRootRule( context.ToLocalPath( item ).Replace( App.Config.AppConstants.SystemSeparator, App.Config.AppConstants.RemoteSeparator ) );
		}
		/// <summary>
		/// 追加済みのルールに一致したものがあるかどうか調べる。
		/// </summary>
		/// <param name="name"></param>
		/// <returns>見つからなかった場合はnull</returns>
		protected TRule FindRootRule( string name )
		{
			foreach ( TRule value in ruleList )
			{
				if ( value.IsRootMatch( name ) )
				{
					return value;
				}
			}
			return default(TRule);
		}

		/// <summary>
		/// ルールをパスの一覧と値の一覧の二つのキーから読み込む。
		/// </summary>
		protected void ReadRules( App.Binding.SettingsBinder item, string pathsKey, string codesKey, System.Func<string, string, TRule> create )
		{
			// Missing keys read as empty arrays, which gives an empty list.
			string[] paths = item.ReadValueS<string[]>( pathsKey, new string[ 0 ] );
			string[] codes = item.ReadValueS<string[]>( codesKey, new string[ 0 ] );
			// The list is replaced rather than appended to, so reading discards every earlier
			// rule.
			ruleList = new System.Collections.Generic.List<TRule>();
			// Pairs are read only up to the shorter array; for example, 3 paths and 2 codes give 2
			// rules, and the third path is dropped.
			for ( int i = 0; i < paths.Length && i < codes.Length; i++ )
			{
				ruleList.Add( create( paths[ i ], codes[ i ] ) );
			}
		}

		/// <summary>
		/// ルールをパスの一覧と値の一覧の二つのキーに、順番どおりに書き込む。
		/// </summary>
		protected void WriteRules( App.Binding.SettingsBinder item, string pathsKey, string codesKey, System.Converter<TRule, string> code )
		{
			string[] paths = new string[ ruleList.Count ];
			string[] codes = new string[ ruleList.Count ];
			for ( int i = 0; i < ruleList.Count; i++ )
			{
				// Each pattern and its code go to the same index in the two arrays, which
				// ReadRules pairs back by index.
				paths[ i ] = ruleList[ i ].Pattern;
				codes[ i ] = code( ruleList[ i ] );
			}
			item.WriteValueS<string[]>( pathsKey, paths, null );
			item.WriteValueS<string[]>( codesKey, codes, null );
		}
	}
}
