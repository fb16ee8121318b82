/*
 * Turns the text of a listing reply into file and folder objects grouped by folder path, and
 * leaves the reading of each line to a subclass's Parse. Load walks the lines in order and keeps a
 * current folder, so a recursive listing fills several groups in one pass. Create builds each
 * entry and adds TimeDifference to the listed time.
 */
using System;
using System.Collections;
using System.IO;
using MELVALOR.Net;

namespace MELVALOR.IO
{
	/// <summary>
	/// ファイル一覧の応答を読み、ファイルとフォルダを作るクラスの基本クラス
	/// </summary>
	public abstract class ListDataLoader
	{
		private TimeSpan timeDifference=TimeSpan.Zero;

		/// <summary>一覧の時刻に加える時差</summary>
		public TimeSpan TimeDifference
		{
			get{return	timeDifference;}
			set{timeDifference=value;}
		}

		/// <summary>一覧を読み、フォルダのパスごとにその中のファイルとフォルダを返す</summary>
		/// <param name="directory">一覧を取ったフォルダ</param>
		/// <remarks>再帰的な一覧では、"パス:"の行のあとにそのフォルダの中身が続く。</remarks>
		internal Hashtable Load(FtpClient client,string directory,TextReader reader)
		{
			Hashtable folders=new Hashtable();
			ArrayList entries=new ArrayList();
			string folder=directory;
			string line;

			folders[folder]=entries;

			while((line=reader.ReadLine())!=null)
			{
				FileSystemInfo entry=Parse(client,folder,line);

				if(entry!=null)
				{
					// The "." and ".." entries are dropped so they never appear as children.
					if(entry.Name!="."&&entry.Name!="..")entries.Add(entry);
				}
				else if(line.EndsWith(":"))
				{
					string name=line.Substring(0,line.Length-1);

					// "."や"./名前"は一覧を取ったフォルダから
					if(name=="."||name.StartsWith("./"))name=name.Substring(1).TrimStart(Path.DirectorySeparatorChar);

					// For "./sub:" the name becomes "sub" and the section is directory/sub; for
					// ".:" it is the listed folder itself; an absolute name such as "/x" is used
					// as it stands.
					folder=Path.Combine(directory,name);
					entries=new ArrayList();
					folders[folder]=entries;
				}
			}

			return folders;
		}

		/// <summary>一覧の1行を読む。ファイルやフォルダの行でなければnull。</summary>
		internal abstract FileSystemInfo Parse(FtpClient client,string directory,string line);

		/// <summary>ファイルまたはフォルダを作り、一覧の情報を持たせる</summary>
		protected FileSystemInfo Create(FtpClient client,string directory,string name,bool isDirectory,long length,DateTime time,Permission permission)
		{
			FileSystemInfo entry;

			if(isDirectory)entry=new DirectoryInfo(client,Path.Combine(directory,name));
			else entry=new FileInfo(client,Path.Combine(directory,name));

			entry.SetListData(length,time+timeDifference,permission);

			return entry;
		}
	}
}
