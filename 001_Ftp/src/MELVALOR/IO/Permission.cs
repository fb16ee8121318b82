/*
 * Models UNIX owner, group and other permission bits as three PermissionFlag values. They can be
 * built from an octal string such as "644", from the nine characters of an ls listing, or given
 * directly. PermissionCode turns them back into the octal digits that SITE CHMOD sends.
 */
using System;

namespace MELVALOR.IO
{
	/// <summary>
	/// 所有者・グループ・その他それぞれの許可
	/// </summary>
	[Flags]
	public enum PermissionFlag
	{
		None=0,
		Execute=1,
		Write=2,
		Read=4
	}

	/// <summary>
	/// UNIX形式のファイルのパーミッション
	/// </summary>
	public class Permission
	{
		private PermissionFlag user;
		private PermissionFlag group;
		private PermissionFlag other;

		public PermissionFlag User
		{
			get{return	user;}
		}

		public PermissionFlag Group
		{
			get{return	group;}
		}

		public PermissionFlag Other
		{
			get{return	other;}
		}

		/// <summary>"644"のような8進数の表記</summary>
		public string PermissionCode
		{
			get{return	((int)user).ToString()+((int)group).ToString()+((int)other).ToString();}
		}

		public Permission(PermissionFlag user,PermissionFlag group,PermissionFlag other)
		{
			this.user=user;
			this.group=group;
			this.other=other;
		}

		/// <param name="code">"644"のような8進数の表記</param>
		public Permission(string code)
		{
			// Short codes are padded, so "7" reads as "007", and only the last three characters
			// count; each digit maps to Read=4, Write=2, Execute=1, so '6' gives Read|Write.
			code=code.PadLeft(3,'0');

			user=(PermissionFlag)(code[code.Length-3]-'0');
			group=(PermissionFlag)(code[code.Length-2]-'0');
			other=(PermissionFlag)(code[code.Length-1]-'0');
		}

		/// <summary>"rwxr-xr-x"のような表記から作る</summary>
		internal static Permission Parse(string text)
		{
			return new Permission(ParseFlag(text.Substring(0,3)),ParseFlag(text.Substring(3,3)),ParseFlag(text.Substring(6,3)));
		}

		private static PermissionFlag ParseFlag(string text)
		{
			PermissionFlag flag=PermissionFlag.None;

			if(text[0]=='r')flag|=PermissionFlag.Read;
			if(text[1]=='w')flag|=PermissionFlag.Write;
			// sやtは実行ビットが立っている
			if(text[2]=='x'||text[2]=='s'||text[2]=='t')flag|=PermissionFlag.Execute;

			return flag;
		}
	}
}
