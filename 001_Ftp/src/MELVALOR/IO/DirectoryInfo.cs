/*
 * A remote folder handle that answers its queries from the client's per-folder listing.
 * GetDirectories and GetFiles filter the listing of this folder's own path by entry type. Create,
 * Delete and CreateSubdirectory pass the work to client commands, and those commands also drop the
 * affected cached listings. Refresh discards only this folder's listing, so the next query asks
 * the server again.
 */
using System.Collections;
using MELVALOR.Net;

namespace MELVALOR.IO
{
	/// <summary>
	/// サーバー上のフォルダ
	/// </summary>
	public class DirectoryInfo : FileSystemInfo
	{
		public DirectoryInfo(FtpClient client,string path):base(client,path)
		{
		}

		public bool Exists
		{
			get{return	ListedExists;}
		}

		/// <summary>親フォルダ。ルートならnull。</summary>
		public DirectoryInfo Parent
		{
			get
			{
				string parent=Path.GetDirectoryName(FullName);

				// Path.GetDirectoryName returns null only for the root "/", so the root has no
				// parent; for "/a/b" this gives "/a".
				return parent==null?null:new DirectoryInfo(FtpClient,parent);
			}
		}

		public DirectoryInfo[] GetDirectories()
		{
			return GetDirectories(null);
		}

		/// <param name="name">この名前のフォルダだけを返す</param>
		public DirectoryInfo[] GetDirectories(string name)
		{
			ArrayList directories=new ArrayList();

			foreach(FileSystemInfo entry in FtpClient.List(FullName))
			{
				// A null name keeps every folder; otherwise only an exact, case-sensitive match on
				// the last path segment is kept.
				if(entry is DirectoryInfo&&(name==null||entry.Name==name))directories.Add(entry);
			}

			return (DirectoryInfo[])directories.ToArray(typeof(DirectoryInfo));
		}

		public FileInfo[] GetFiles()
		{
			ArrayList files=new ArrayList();

			foreach(FileSystemInfo entry in FtpClient.List(FullName))
			{
				if(entry is FileInfo)files.Add(entry);
			}

			return (FileInfo[])files.ToArray(typeof(FileInfo));
		}

		/// <summary>MKDコマンドでフォルダを作る</summary>
		public void Create()
		{
			FtpClient.MakeDirectory(this);
		}

		/// <param name="path">作るフォルダのパス。このフォルダからの相対パスでもよい。</param>
		public DirectoryInfo CreateSubdirectory(string path)
		{
			DirectoryInfo directory=new DirectoryInfo(FtpClient,Path.Combine(FullName,path));

			directory.Create();

			return directory;
		}

		/// <summary>RMDコマンドでフォルダを削除する</summary>
		/// <param name="recursive">中のファイルとフォルダも削除する</param>
		public void Delete(bool recursive)
		{
			if(recursive)
			{
				foreach(FileInfo file in GetFiles())file.Delete();
				// Contents are removed first so the folder is empty when RMD is sent below; nested
				// folders recurse with true in the same depth-first order.
				foreach(DirectoryInfo directory in GetDirectories())directory.Delete(true);
			}

			FtpClient.RemoveDirectory(this);
		}

		/// <summary>このフォルダの一覧を取り直す</summary>
		public void Refresh()
		{
			FtpClient.ListCacheRefresh(FullName);
		}
	}
}
