using System;
using MELVALOR.IO;
using Debug = System.Diagnostics.Debug;

namespace RemoteNodes
{
	/// <summary>
	/// FTP上の階層情報把握を行うアクセサの本体です。
	/// </summary>
	public partial class RemoteDirectoryNode : RemoteNodeBase
	{
		/// <summary>
		/// FTP上の階層情報把握を行うアクセサの本体を初期化します。
		/// </summary>
		/// <param name="targetDir">階層情報把握を行う為の
		/// <see cref="DirectoryInfo">DirectoryInfo</see>。</param>
		/// <param name="placeInfo">どの組み合わせに使われるか情報を示した物。</param>
		public RemoteDirectoryNode(DirectoryInfo targetDir, a.OperationContext placeInfo) : base(placeInfo)
		{
            // Wraps a remote folder as an expandable tree node.
            this.ftpDir = targetDir;
		}

		/// <summary>
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value><see cref="DirectoryInfo">DirectoryInfo</see>オブジェクト。
		/// 指定した<see cref="DirectoryInfo">DirectoryInfo</see>を返します。</value>
		public override FileSystemInfo Item
		{
			get { return ftpDir; }
		}
		/// <summary>
		/// <see cref="DirectoryInfo">DirectoryInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value>指定した<see cref="DirectoryInfo">DirectoryInfo</see>を返します。</value>
		public DirectoryInfo Directory
		{
			get { return ftpDir; }
		}
		/// <summary>
		/// ディレクトリの名称を取得します。
		/// </summary>
		/// <value>ディレクトリ名。
		/// 指定した<see cref="DirectoryInfo">DirectoryInfo</see>
		/// .nameを返します。</value>
		protected override string Name
		{
			get { return ftpDir.Name; }
		}
		/// <summary>
		/// ディレクトリの最終更新時刻を取得する。
		/// </summary>
		/// <value>最終更新時刻。
		/// 指定した<see cref="DirectoryInfo">DirectoryInfo</see>
		/// .LastWriteTimeを返します。</value>
		protected override DateTime LastWriteTime
		{
			get { return ftpDir.LastWriteTime; }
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
		/// 新規ディレクトリ作成メソッド。
		/// </summary>
		/// <returns>作成した<see cref="DirectoryInfo">DirectoryInfo</see></returns>
		public DirectoryInfo CreateNewFolder()
		{
			string dirName = "NewFolder";
			int index = 0;

			// Each probe lists the server again, so finding a free numbered name costs one round
			// trip per attempt.
			while (ftpDir.GetDirectories(dirName).Length != 0)
			{
				index++;
                dirName = "NewFolder" + index.ToString();
			}

			// A full path is passed to CreateSubdirectory, built from FullName plus the chosen
			// name.
			return ftpDir.CreateSubdirectory(
				ftpDir.FullName + MELVALOR.IO.Path.DirectorySeparatorChar + dirName);
		}
	}
}
