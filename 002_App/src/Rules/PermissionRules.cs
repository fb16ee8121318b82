/*
 * Maps rule paths to the permission to apply, answering for remote or local files and recording
 * new rules from remote files. Lookups return null when permissions are disabled in the store or
 * when no rule matches.
 */
namespace Rules
{
	/// <summary>
	/// ミラー接続に対するファイルのアクセス権情報の管理と提供を行います。
	/// </summary>
	public class PermissionRules : RuleCollection
	{
		/// <summary>
		/// ファイルのアクセス権情報を提供するベースを初期化します。
		/// </summary>
		/// <param name="_base">アプリケーションの設定。</param>
		public PermissionRules(RuleStore _base) : base(_base)
		{}
		/// <summary>
		/// アクセス権を取得／設定します。
		/// </summary>
		public PermissionEntry[] Entries
		{
			get
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList(this.Items);
				return (PermissionEntry[])(list.ToArray(typeof(PermissionEntry)));
			}
			set { this.Items = value; }
		}
		/// <summary>
		/// 指定したファイルに設定するアクセス権を返す。
		/// </summary>
		/// <param name="_remote">対象のリモート ファイル。</param>
		/// <returns>アクセス権。</returns>
		public MELVALOR.IO.Permission GetPermission(MELVALOR.IO.FileSystemInfo _remote)
		{
			if (Store.PermissionsDisabled) return null;

			RuleEntry value = Find(_remote);
			if (value == null) return null;
			return ((PermissionEntry)value).Permission;
		}
		/// <summary>
		/// 指定したファイルに設定するアクセス権を返す。
		/// </summary>
		/// <param name="_local">対象のローカル ファイル。</param>
		/// <returns>アクセス権。</returns>
		public MELVALOR.IO.Permission GetPermission(System.IO.FileSystemInfo _local)
		{
			if (Store.PermissionsDisabled) return null;

			RuleEntry value = Find(_local);
			if (value == null) return null;
			return ((PermissionEntry)value).Permission;
		}
		/// <summary>
		/// パーミッションをアップロード時に変更する設定を施します。
		/// </summary>
		/// <param name="_routes">パーミッションを アップロード時に変更する設定のファイルパス。</param>
		public void SetPermissions(MELVALOR.IO.FileSystemInfo[] _routes)
		{
			// The backward loop with insertion at 0 keeps the new rules at the front, in the order
			// of _routes.
			for (int loop = _routes.Length - 1; 0 <= loop; loop--)
			{
				this.Remove(_routes[loop]);
				// The stored permission is the remote file's current permission code, so the rule
				// records the file's present setting.
				PermissionEntry target = new PermissionEntry(Store.ToRulePath(_routes[loop]), _routes[loop].Permission.PermissionCode);
				this.Insert(0, target);
			}
		}
	}
}
