/*
 * Provides a list node for an entry on the server, showing its permission code in the attribute
 * column, renaming it through the remote entry's MoveTo and changing permissions through its
 * Permission property.
 */
namespace App.Remote
{
	/// <summary>
	/// サーバー上のファイル情報を保持した項目
	/// </summary>
	internal abstract class RemoteFileNode : App.Listing2.FileNode
	{
		public abstract MELVALOR.IO.FileSystemInfo RemoteInfo
		{
			get;
		}

		public RemoteFileNode( App.Encoding.FtpSiteSettings site ) : base( site )
		{
		}

		/// <summary>
		/// 属性の列にはパーミッションの数字（"644" など）を表示する。
		/// </summary>
		protected override string AttributeText
		{
			get
			{
				MELVALOR.IO.Permission permission = RemoteInfo.Permission;
				return permission == null ? string.Empty : permission.PermissionCode;
			}
		}

		/// <summary>
		/// 同じフォルダの中でサーバー上の名前を変更する（RNFR/RNTO）。変更できなかった場合は false を返す。
		/// </summary>
		public override bool Rename( string name )
		{
			if( string.IsNullOrEmpty( name ) || name == RemoteInfo.Name )
			{
				return false;
			}
			string path = RemoteInfo.FullName;
			try
			{
				// The new path keeps everything before the old name, so only the last segment
				// changes; for example, /a/b.txt renamed to c.txt becomes /a/c.txt.
				RemoteInfo.MoveTo( path.Substring( 0, path.Length - RemoteInfo.Name.Length ) + name );
			}
			catch( System.Exception )
			{
				return false;
			}
			// Any exception from the move, including connection errors, has already been turned
			// into false above.
			return true;
		}

		/// <summary>
		/// サーバー上の属性を変更して（SITE CHMOD）、表示を更新する。
		/// </summary>
		public void SetPermission( MELVALOR.IO.Permission permission )
		{
			RemoteInfo.Permission = permission;
			UpdateLabel();
		}
	}
}
