/*
 * Keeps per-path permission rules for the site under one fixed pair of settings keys. The two
 * FindPermission overloads give null when ChangePermissionDisable is set or FindRule finds no
 * rule, and otherwise return the rule's Permission. AddPermissions records each item's current
 * permission code as a new rule at the front, after removing any old one. Apply and Evaluate load
 * and save the rules through ReadRules and WriteRules as raw code strings.
 */
using System.IO;
using MELVALOR.IO;
using MELVALOR.Net;

// パーミッション情報

namespace App.Encoding
{
	class PermissionRule : RuleCollection<PermissionSetting>
	{
		// ルールのパスとパーミッションを保存するキー
		private const string PathsKey = "ChangePermissionPaths";
		/// <summary>
		/// There is only this one pair of keys, so this collection has no upload and download split
		/// like the charset rules have.
		/// </summary>
		private const string CodesKey = "ChangePermissionCodes";

		#region "public PermissionRule( FtpSiteSettings _option ) : base( _option )"
		// コンストラクタ
		/// <param name="_option">オプション情報</param>
		public PermissionRule( FtpSiteSettings _option ) : base( _option ) {}
		#endregion


		#region "public MELVALOR.IO.Permission FindPermission( MELVALOR.IO.FileSystemInfo _info )"
		// パーミッションを取得する
		/// <param name="_info">ファイル情報</param>
		public MELVALOR.IO.Permission FindPermission( MELVALOR.IO.FileSystemInfo _info )
		{
			// 無効にするフラグがON
			if( base.context.ChangePermissionDisable )
			{
				return null;
			}
			else
			{
				// 同じデータを探す
				PermissionSetting rule = this.FindRule( _info );
				if( rule == null )
				{
					return null;
				}
				return rule.Permission;
			}
		}
		#endregion
		#region "public MELVALOR.IO.Permission FindPermission( System.IO.FileSystemInfo _info )"
		// パーミッションを取得する
		/// <param name="_info">ファイル情報</param>
		public MELVALOR.IO.Permission FindPermission( System.IO.FileSystemInfo _info )
		{
			// 無効にするフラグがON
			if( base.context.ChangePermissionDisable )
			{
				return null;
			}
			else
			{
				// 同じデータを探す
				PermissionSetting rule = this.FindRule( _info );
				if( rule == null )
				{
					return null;
				}
				return rule.Permission;
			}
		}
		#endregion
		// 設定を更新する

		#region "public void AddPermissions( MELVALOR.IO.FileSystemInfo[] _info )"
		// パーミッションを設定する
		/// <param name="_info">ファイル情報</param>
		public void AddPermissions( MELVALOR.IO.FileSystemInfo[] _info )
		{
			// 順番に保存する
			for( int index = _info.Length - 1; index >= 0; index-- )
			{
				// 既存の設定を削除する
				this.RemoveRule( _info[ index ] );

				// 保存データ
				PermissionSetting setting = new PermissionSetting( base.context.ToLocalPath( _info[ index ] ), _info[ index ].Permission.PermissionCode );
				// As with the charset rules, looping backwards with inserts at index 0 keeps the
				// items first and in array order. The code saved is the permission the item
				// already has.
				this.InsertRule( 0, setting );
			}
		}
		#endregion


		// 保存する

		#region "public override void Apply( App.Binding.SettingsBinder item, int index )"
		// 設定ファイルから読み込む
		public override void Apply( App.Binding.SettingsBinder item, int index )
		{
			// Codes are stored and read back as plain strings with no conversion step.
			this.ReadRules( item, PathsKey, CodesKey, ( path, code ) => new PermissionSetting( path, code ) );
		}
		#endregion
		#region "public override void Evaluate( App.Binding.SettingsBinder item, int index )"
		// 設定ファイルに書き込む
		public override void Evaluate( App.Binding.SettingsBinder item, int index )
		{
			this.WriteRules( item, PathsKey, CodesKey, rule => rule.Permission.PermissionCode );
		}
		#endregion
	}
}
