/*
 * Wraps a normalized server path and its kind; equality and hashing use only the full name.
 */
using MELVALOR.IO;

namespace MELVALOR.PathString
{
	/// <summary>
	/// パスが現在のフォルダからの相対パスか
	/// </summary>
	internal enum PathKind
	{
		Absolute,
		Relative
	}

	/// <summary>
	/// サーバー上のファイルやフォルダのパス
	/// </summary>
	internal class RemotePath
	{
		private string fullName;
		private PathKind kind;

		/// <summary>最後の名前</summary>
		public string Name
		{
			get{return	Path.GetFileName(fullName);}
		}

		/// <summary>ルートからのパス</summary>
		public string FullName
		{
			get{return	fullName;}
		}

		/// <summary>コマンドで名前だけを送るときはRelative</summary>
		public PathKind Kind
		{
			get{return	kind;}
		}

		public RemotePath(string fullName,PathKind kind)
		{
			// Because the name is normalized here, Equals and GetHashCode compare the normalized
			// form and not the text passed in.
			this.fullName=Path.Normalize(fullName);
			this.kind=kind;
		}

		public RemotePath(string fullName):this(fullName,PathKind.Absolute)
		{
		}

		public override bool Equals(object obj)
		{
			RemotePath path=obj as RemotePath;

			// Kind is ignored, so an Absolute path and a Relative path with the same full name are
			// equal.
			return path!=null&&path.fullName==fullName;
		}

		public override int GetHashCode()
		{
			return fullName.GetHashCode();
		}
	}
}
