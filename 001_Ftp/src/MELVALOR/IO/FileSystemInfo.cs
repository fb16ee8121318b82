/*
 * Shared base for remote files and folders, holding a normalized full path and, once known, the
 * size, time and permission read from a listing. An object built from a path talks to the server
 * only when one of those values is asked for. Find then looks in the parent folder's listing
 * through FtpClient.List, which may come from the cache. The time and permission setters send the
 * change to the server first and update the local copy only if that call does not throw.
 */
using System;
using MELVALOR.Net;

namespace MELVALOR.IO
{
	/// <summary>
	/// サーバー上のファイルとフォルダの基本クラス
	/// </summary>
	/// <remarks>
	/// パスから作ったものは、使われるまでサーバーと通信しない。
	/// 一覧から作ったものは、一覧にあった情報を持つ。
	/// </remarks>
	public abstract class FileSystemInfo
	{
		private FtpClient client;
		private string fullName;

		// 一覧から得た情報
		private bool listed;
		private long length;
		private DateTime time;
		private Permission permission;

		public string Name
		{
			get{return	Path.GetFileName(fullName);}
		}

		public string FullName
		{
			get{return	fullName;}
		}

		/// <summary>このファイルを扱うクライアント</summary>
		public FtpClient FtpClient
		{
			get{return	client;}
		}

		/// <summary>更新時刻。設定するとMDTMコマンドでサーバー上の時刻を変える。</summary>
		public DateTime CreationTime
		{
			// The value comes from the listed entry, which is a different object from this one
			// when this instance was created from a path.
			get{return	Listed().time;}
			set
			{
				client.SetTime(this,value);

				time=value;
			}
		}

		public DateTime LastWriteTime
		{
			get{return	CreationTime;}
		}

		/// <summary>パーミッション。設定するとSITE CHMODコマンドでサーバー上のものを変える。</summary>
		public Permission Permission
		{
			get{return	Listed().permission;}
			set
			{
				client.SetPermission(this,value);

				permission=value;
			}
		}

		/// <summary>RNFR/RNTOコマンドで名前(パス)を変える</summary>
		public void MoveTo(string destName)
		{
			client.Rename(this,destName);

			// The stored path changes only after both rename commands succeed, because Rename
			// throws otherwise.
			fullName=Path.Normalize(destName);
		}

		internal FileSystemInfo(FtpClient client,string fullName)
		{
			this.client=client;
			this.fullName=Path.Normalize(fullName);
		}

		internal void SetTime(DateTime time)
		{
			this.time=time;
		}

		internal void SetPermission(Permission permission)
		{
			this.permission=permission;
		}

		/// <summary>一覧から得た情報を持たせる</summary>
		internal void SetListData(long length,DateTime time,Permission permission)
		{
			listed=true;

			this.length=length;
			this.time=time;
			this.permission=permission;
		}

		/// <summary>一覧から得た情報を持つもの</summary>
		private FileSystemInfo Listed()
		{
			FileSystemInfo entry=Find();

			if(entry==null)throw new System.IO.FileNotFoundException("ファイルまたはフォルダが見つかりません。",fullName);

			return entry;
		}

		/// <summary>一覧から得た情報を持つもの。親フォルダの一覧になければnull。</summary>
		private FileSystemInfo Find()
		{
			if(listed)return this;

			string parent=Path.GetDirectoryName(fullName);

			// ルートは一覧に現れない
			if(parent==null)
			{
				// The root gets zero length, DateTime.MinValue and no permission, and is marked
				// listed so later lookups return at once.
				SetListData(0,DateTime.MinValue,null);
				return this;
			}

			foreach(FileSystemInfo entry in client.List(parent))
			{
				// Both name and type must match, so a file and a folder with the same name are not
				// confused.
				if(entry.Name==Name&&entry.GetType()==GetType())return entry;
			}

			return null;
		}

		internal long ListedLength
		{
			get{return	Listed().length;}
		}

		internal bool ListedExists
		{
			get{return	Find()!=null;}
		}
	}
}
