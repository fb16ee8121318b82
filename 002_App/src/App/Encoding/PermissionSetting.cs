namespace App.Encoding
{
	/// <summary>
	/// アップロード時に設定するパーミッションのルールのクラス
	/// </summary>
	public class PermissionSetting : GlobMatcher
	{
		private MELVALOR.IO.Permission permission;
		/// <summary>
		/// 設定するパーミッション
		/// </summary>
		public MELVALOR.IO.Permission Permission
		{
			get
			{
				return this.permission;
			}
		}

		/// <param name="name">ルールの名前</param>
		/// <param name="code">パーミッションの番号（"644" など）</param>
		public PermissionSetting( string name, string code ) : base( name, false )
		{
			this.permission = new MELVALOR.IO.Permission( code );
		}
	}
}
