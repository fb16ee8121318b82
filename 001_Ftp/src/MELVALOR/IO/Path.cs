/*
 * Helpers for the server's slash-separated paths; every method normalizes its input first, so
 * results start with "/" and have no doubled or trailing separator, except for the root itself.
 */
namespace MELVALOR.IO
{
	/// <summary>
	/// サーバー上のパス文字列を操作するクラス
	/// </summary>
	public static class Path
	{
		/// <summary>サーバー上のパスの区切り文字</summary>
		public static readonly char DirectorySeparatorChar='/';

		/// <summary>親フォルダのパス。ルートならnull。</summary>
		internal static string GetDirectoryName(string path)
		{
			path=Normalize(path);

			if(path.Length==1)return null;

			int index=path.LastIndexOf(DirectorySeparatorChar);

			// A separator at index 0 means the parent is the root: "/a" gives "/", and "/a/b"
			// gives "/a".
			return index==0?DirectorySeparatorChar.ToString():path.Substring(0,index);
		}

		internal static string GetFileName(string path)
		{
			path=Normalize(path);

			return path.Substring(path.LastIndexOf(DirectorySeparatorChar)+1);
		}

		internal static string Combine(string directory,string name)
		{
			// 絶対パスが渡されたときはそれを使う
			if(name.Length!=0&&name[0]==DirectorySeparatorChar)return Normalize(name);

			return Normalize(directory+DirectorySeparatorChar+name);
		}

		/// <summary>区切り文字で始まり、重なった区切り文字と末尾の区切り文字のないパスにする</summary>
		internal static string Normalize(string path)
		{
			string separator=DirectorySeparatorChar.ToString();

			path=separator+path;

			// Replacing repeats until no pair is left, so "a///b" becomes "/a/b".
			while(path.IndexOf(separator+separator)>=0)
				path=path.Replace(separator+separator,separator);

			if(path.Length>1&&path.EndsWith(separator))path=path.Substring(0,path.Length-1);

			return path;
		}
	}
}
