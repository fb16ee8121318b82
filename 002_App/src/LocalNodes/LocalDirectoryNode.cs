using System;
using System.IO;
using Debug = System.Diagnostics.Debug;

namespace LocalNodes
{
	/// <summary>
	/// 階層情報把握を行うアクセサの本体です。
	/// </summary>
	public partial class LocalDirectoryNode : FileNodeBase
	{
		/// <summary>
		/// 階層情報把握を行うアクセサの本体を初期化します。
		/// </summary>
		/// <param name="targetDir">階層情報把握を行う為の
		/// <see cref="DirectoryInfo">DirectoryInfo</see>。</param>
		/// <param name="placeInfo">どの組み合わせに使われるか情報を示した物。</param>
		public LocalDirectoryNode(DirectoryInfo targetDir, a.OperationContext placeInfo) : base(placeInfo)
		{
            // Wraps a local folder as an expandable tree node.
            this.localDir = targetDir;
		}

		/// <summary>
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value><see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト。
		/// 指定した<see cref="DirectoryInfo">DirectoryInfo</see>を返します。</value>
		public override FileSystemInfo Item
		{
			get { return localDir; }
		}
		/// <summary>
		/// <see cref="DirectoryInfo">DirectoryInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value>指定した<see cref="DirectoryInfo">DirectoryInfo</see>を返します。</value>
		public DirectoryInfo Directory
		{
			get { return localDir; }
		}
		/// <summary>
		/// ディレクトリの名称を取得します。
		/// </summary>
		/// <value>ディレクトリ名。
		/// 指定した<see cref="DirectoryInfo">DirectoryInfo</see>
		/// .nameを返します。</value>
		protected override string Name
		{
			get { return localDir.Name; }
		}
		/// <summary>
		/// ファイルサイズを取得します。ディレクトリの場合は常に0.
		/// </summary>
		/// <value><c>0</c>.</value>
		protected override long Size
		{
			get { return 0; }
		}
		/// <summary>
		/// ディレクトリの最終更新時刻を取得する。
		/// </summary>
		/// <value>最終更新時刻。
		/// 指定した<see cref="DirectoryInfo">DirectoryInfo</see>
		/// .LastWriteTimeを返します。</value>
		protected override DateTime LastWriteTime
		{
			get { return localDir.LastWriteTime; }
		}
		/// <summary>
		/// 利用可能かどうかを取得します。
		/// </summary>
		/// <value>常に<c>true</c>.</value>
		public override bool IsAvailable
		{
			get { return true; }
		}
		/// <summary>
		/// 子要素を持つ入れ物かどうかを取得します。
		/// </summary>
		/// <value>常に<c>true</c>.</value>
		public override bool IsContainer
		{
			get { return true; }
		}
		/// <summary>
		/// <see cref="ad.INode">INode</see>オブジェクトを取得します。
		/// </summary>
		/// <value>このオブジェクト自身。</value>
		public override ad.INode AsNode
		{
			get { return this; }
		}

		/// <summary>
		/// 新規ディレクトリ作成メソッドです。
		/// </summary>
		/// <returns>作成した<see cref="DirectoryInfo">DirectoryInfo</see></returns>
		public DirectoryInfo CreateNewFolder()
		{
			string dirName = "NewFolder";
			int index = 0;

			// Tries "NewFolder", then "NewFolder1", "NewFolder2" and so on until a name matches no
			// existing directory. The check and the create are separate steps, so another process
			// can still take the name in between.
			while (localDir.GetDirectories(dirName).Length != 0)
			{
				index++;
                dirName = "NewFolder" + index.ToString();
			}

			// The path is joined with the MELVALOR separator rather than the local one.
			return System.IO.Directory.CreateDirectory(
				localDir.FullName + MELVALOR.IO.Path.DirectorySeparatorChar + dirName);
		}
	}
}
