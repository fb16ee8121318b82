/*
 * Server folder paths, built from a parent and a name or from a full name, and compared segment by
 * segment in GetStepsTo.
 */
using System.Collections;
using MELVALOR.IO;

namespace MELVALOR.PathString
{
	/// <summary>
	/// サーバー上のフォルダのパス
	/// </summary>
	internal class DirectoryPath : RemotePath
	{
		/// <summary>ルート</summary>
		public DirectoryPath() : base(Path.DirectorySeparatorChar.ToString()) {}

		/// <param name="name">フォルダの名前。区切り文字で始まれば、そのパス。</param>
		public DirectoryPath(DirectoryPath parent, string name) : base(Path.Combine(parent.FullName, name)) {}

		public DirectoryPath(string fullName, PathKind kind) : base(fullName, kind) {}

		/// <summary>親フォルダ。ルートならルート。</summary>
		public DirectoryPath Parent
		{
			get
			{
				string parent = Path.GetDirectoryName(FullName);

				// A null parent name means this is the root, so the root is returned as its own
				// parent.
				return parent == null ? this : new DirectoryPath(parent, PathKind.Absolute);
			}
		}

		/// <summary>このフォルダからtargetへ移る手順。".."と名前の並び。</summary>
		public ICollection GetStepsTo(DirectoryPath target)
		{
			string[] from = Segments(FullName);
			string[] to = Segments(target.FullName);
			ArrayList steps = new ArrayList();
			int common = 0;

			while(common < from.Length && common < to.Length && from[common] == to[common]) common++;

			// From /a/b/c to /a/d the shared prefix is 1 segment, so this adds two ".." and the
			// next loop adds "d"; equal paths give no steps.
			for(int i = common; i < from.Length; i++) steps.Add("..");
			for(int i = common; i < to.Length; i++) steps.Add(to[i]);

			return steps;
		}

		private static string[] Segments(string fullName)
		{
			// The root, a lone separator, has no segments; other paths drop their leading
			// separator and then split.
			return fullName.Length == 1 ? new string[0] : fullName.Substring(1).Split(Path.DirectorySeparatorChar);
		}
	}
}
