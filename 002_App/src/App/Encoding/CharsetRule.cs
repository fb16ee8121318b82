/*
 * Holds the character-encoding rules for one transfer direction, upload or download, which is
 * fixed in the constructor. The direction chooses the pair of settings keys the rules are stored
 * under and which disable flag on the site settings (base.context) turns lookups off. The
 * FindEncoding overloads and LookupEncodingType search with the inherited FindRule and give null
 * or Undetermined when the flag is set or no rule matches. FindConversion and FindConversionOf use
 * FindRootRule instead and skip the flag. AddConversions replaces any existing rule for each item
 * with a new one at the front, and Apply and Evaluate load and save the whole list through
 * ReadRules and WriteRules.
 */
using System;
using System.IO;
using System.Text;
using MELVALOR.IO;
using App.Files;

// 文字コード

namespace App.Encoding
{
	partial class CharsetRule : RuleCollection<TextEncodingSetting>
	{
		// TRUE:アップロード, FALSE:ダウンロード
		private bool isUpload;
		// ルールのパスと文字コードを保存するキー
		private string pathsKey;
		/// <summary>
		/// Both keys are set once from the direction, and Apply and Evaluate pass the same pair, so
		/// a direction is always read from and written to the same keys.
		/// </summary>
		private string codesKey;

		#region "public CharsetRule( bool _is_up, FtpSiteSettings _option ) : base( _option )"
		// コンストラクタ
		/// <param name="_is_up">TRUE:アップロード, FALSE:ダウンロード</param>
		/// <param name="_option">オプション情報</param>
		public CharsetRule( bool _is_up, FtpSiteSettings _option ) : base( _option )
		{
			isUpload = _is_up;
			// Upload and download rules are stored under separate keys, so each direction keeps
			// its own list.
			if( _is_up == true )
			{
				pathsKey = "ChangeUpCharsetPaths";
				codesKey = "ChangeUpCharsetCodes";
			}
			else
			{
				pathsKey = "ChangeDownCharsetPaths";
				codesKey = "ChangeDownCharsetCodes";
			}
		}
		#endregion


		#region "public System.Text.Encoding FindEncoding( MELVALOR.IO.FileSystemInfo _info )"
		// 文字コードを取得する
		/// <param name="_info">ファイル情報</param>
		/// <returns>文字コード、指定がない場合は null</returns>
		public System.Text.Encoding FindEncoding( MELVALOR.IO.FileSystemInfo _info )
		{
			// 無効にするフラグが ON だったらチェックしない
			if( this.isUpload == true )
			{
				// The disable flag is checked before any search and returns the same null as a
				// missing rule, so a caller cannot tell a disabled lookup from one that found
				// nothing.
				if( base.context.ChangeUpCharsetDisable )
				{
					return null;
				}
			}
			else
			{
				if( base.context.ChangeDownCharsetDisable )
				{
					return null;
				}
			}

			// 同じデータを探す
			TextEncodingSetting rule = this.FindRule( _info );
			if( rule == null )
			{
				return null;
			}
			// Returns the rule's Encoding object; the overloads below return its EncodingKind
			// (SelectedEncoding) instead.
			return rule.CurrentEncoding;
		}
		#endregion
		#region "public TextEncodingSetting.EncodingKind FindEncoding( System.IO.FileSystemInfo _info )"
		// リストボックス用の文字コードを取得する
		/// <param name="_info">ファイル情報</param>
		/// <returns>リストボックス用の文字コードを取得する、ディスク上のパス</returns>
		public TextEncodingSetting.EncodingKind FindEncoding( System.IO.FileSystemInfo _info )
		{
			// 無効にするフラグが ON だったらチェックしない
			if( this.isUpload == true )
			{
				// The flag checks match the overload above, but a disabled or unmatched lookup
				// gives EncodingKind.Undetermined rather than null.
				if( base.context.ChangeUpCharsetDisable )
				{
					return TextEncodingSetting.EncodingKind.Undetermined;
				}
			}
			else
			{
				if( base.context.ChangeDownCharsetDisable )
				{
					return TextEncodingSetting.EncodingKind.Undetermined;
				}
			}

			// 同じデータを探す
			TextEncodingSetting rule = this.FindRule( _info );
			if( rule == null )
			{
				return TextEncodingSetting.EncodingKind.Undetermined;
			}
			return rule.SelectedEncoding;
		}
		#endregion
		#region "public TextEncodingSetting.EncodingKind LookupEncodingType( MELVALOR.IO.FileSystemInfo _info )"
		// リストボックス用の文字コードを取得する
		/// <param name="_info">ファイル情報</param>
		/// <returns>リストボックス用の文字コードを取得する、FTP上のパス</returns>
		public TextEncodingSetting.EncodingKind LookupEncodingType(MELVALOR.IO.FileSystemInfo _info)
		{
			// 無効にするフラグが ON だったらチェックしない
			if (this.isUpload == true)
			{
				// The body matches the System.IO overload of FindEncoding; only the parameter type
				// differs, since this one takes the FTP-side FileSystemInfo.
				if (base.context.ChangeUpCharsetDisable)
				{
					return TextEncodingSetting.EncodingKind.Undetermined;
				}
			}
			else
			{
				if (base.context.ChangeDownCharsetDisable)
				{
					return TextEncodingSetting.EncodingKind.Undetermined;
				}
			}

			// 同じデータを探す
			TextEncodingSetting rule = this.FindRule(_info);
			if (rule == null)
			{
				return TextEncodingSetting.EncodingKind.Undetermined;
			}
			return rule.SelectedEncoding;
		}
		#endregion
		#region "public TextEncodingSetting FindConversion( MELVALOR.IO.FileSystemInfo _info )"
		// 文字コードを取得する
		/// <param name="_info">ファイル情報</param>
		/// <returns>保存データ</returns>
		public TextEncodingSetting FindConversion( MELVALOR.IO.FileSystemInfo _info )
		{
			// Uses FindRootRule rather than FindRule and checks no disable flag, so a stored rule
			// is returned even while conversion is switched off.
			return this.FindRootRule( _info );
		}
		#endregion
		#region "public TextEncodingSetting FindConversionOf( System.IO.FileSystemInfo _info )"
		// 文字コードを取得する
		/// <param name="_info">ファイル情報</param>
		/// <returns>保存データ</returns>
		public TextEncodingSetting FindConversionOf( System.IO.FileSystemInfo _info )
		{
			return this.FindRootRule( _info );
		}
		#endregion
		// 設定を更新する

		#region "public void AddConversions( MELVALOR.IO.FileSystemInfo[] _info, TextEncodingSetting.EncodingKind _code )"
		// 文字コードを設定する
		/// <param name="_info">ファイル情報</param>
		/// <param name="_code">文字コード</param>
		public void AddConversions( MELVALOR.IO.FileSystemInfo[] _info, TextEncodingSetting.EncodingKind _code )
		{
			// 順番に保存する
			for( int index = _info.Length - 1; index >= 0; index-- )
			{
				// FTP上のパスの既存の設定を削除する
				this.RemoveRule( _info[ index ] );

				// 保存データ
				TextEncodingSetting setting = new TextEncodingSetting( base.context.ToLocalPath( _info[ index ] ), _code );
				// The loop runs backwards and inserts at index 0, so the items end up first and in
				// array order: with _info = [a, b], b is inserted and then a, which leaves a, b
				// ahead of the older rules.
				this.InsertRule( 0, setting );
			}
		}
		#endregion
		#region "public void AddConversions( System.IO.FileSystemInfo[] _info, TextEncodingSetting.EncodingKind _code )"
		// 文字コードを設定する
		/// <param name="_info">ファイル情報</param>
		/// <param name="_code">文字コード</param>
		public void AddConversions( System.IO.FileSystemInfo[] _info, TextEncodingSetting.EncodingKind _code )
		{
			// 順番に保存する
			for( int index = _info.Length - 1; index >= 0; index-- )
			{
				// ディスク上のパスの既存の設定を削除する
				this.RemoveRule2( _info[ index ] );

				// ファイル:Windows\ -> FTP:Unix/
				TextEncodingSetting setting = new TextEncodingSetting( base.context.ToLocalPath( _info[ index ] ).Replace( Config.AppConstants.SystemSeparator, Config.AppConstants.RemoteSeparator ), _code );
				// The stored path is the ToLocalPath result with system separators swapped for the
				// remote separator, and the old rule is removed with RemoveRule2 rather than
				// RemoveRule.
				this.InsertRule( 0, setting );
			}
		}
		#endregion


		// 保存する

		#region "public override void Apply( App.Binding.SettingsBinder item, int index )"
		// 設定ファイルから読み込む
		public override void Apply( App.Binding.SettingsBinder item, int index )
		{
			// Each stored code string is turned back into an EncodingKind with FromEncodingName.
			// Evaluate writes with ToEncodingName, so the two conversions must stay in step for
			// saved rules to load again.
			this.ReadRules( item, pathsKey, codesKey, ( path, code ) => new TextEncodingSetting( path, TextEncodingSetting.FromEncodingName( code ) ) );
		}
		#endregion
		#region "public override void Evaluate( App.Binding.SettingsBinder item, int index )"
		// 設定ファイルに書き込む
		public override void Evaluate( App.Binding.SettingsBinder item, int index )
		{
			this.WriteRules( item, pathsKey, codesKey, rule => TextEncodingSetting.ToEncodingName( rule.SelectedEncoding ) );
		}
		#endregion
	}
}
