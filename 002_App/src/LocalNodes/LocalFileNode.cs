using System;
using System.IO;

namespace LocalNodes
{
	/// <summary>
	/// ファイル情報把握を行うアクセサの本体です。
	/// </summary>
	public partial class LocalFileNode : FileNodeBase
	{
		/// <summary>
		/// ファイル情報把握を行うアクセサの本体を初期化します。
		/// </summary>
		/// <param name="targetFile">ファイル情報把握を行う為の<see cref="FileInfo">FileInfo</see>。</param>
		/// <param name="placeInfo">どの組み合わせに使われるか情報を示した物。</param>
		public LocalFileNode(FileInfo targetFile, a.OperationContext placeInfo) : base(placeInfo)
		{
			// Describes a local file for the tree view; Size and LastWriteTime read the FileInfo
			// as it currently stands.
			this.localFile = targetFile;
		}

		/// <summary>
		/// ファイルの名称を取得します。
		/// </summary>
		/// <value>ファイル名。</value>
		protected override string Name
		{
			get { return localFile.Name; }
		}
		/// <summary>
		/// <see cref="FileSystemInfo">FileSystemInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value><see cref="FileSystemInfo">FileSystemInfo</see>オブジェクト。
		/// 指定した<see cref="System.IO.FileInfo">System.IO.FileInfo</see>を返します。</value>
		public override FileSystemInfo Item
		{
			get { return localFile; }
		}
		/// <summary>
		/// <see cref="FileInfo">FileInfo</see>オブジェクトを取得します。
		/// </summary>
		/// <value>指定した<see cref="System.IO.FileInfo">System.IO.FileInfo</see>を返します。</value>
		public FileInfo File
		{
			get { return localFile; }
		}
		/// <summary>
		/// ファイルサイズを取得します。
		/// </summary>
		/// <value>ファイルサイズ。
		/// 指定した<see cref="System.IO.FileInfo">System.IO.FileInfo</see>.Lengthを返します。</value>
		protected override long Size
		{
			// Reading Length throws if the file no longer exists.
			get { return localFile.Length; }
		}
		/// <summary>
		/// ファイルの最終更新時刻を取得する。
		/// </summary>
		/// <value>最終更新時刻。
		/// 指定した<see cref="System.IO.FileInfo">System.IO.FileInfo</see>
		/// .LastWriteTimeを返します。</value>
		protected override DateTime LastWriteTime
		{
			get { return localFile.LastWriteTime; }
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
		/// <value>常に<c>false</c>.</value>
		public override bool IsContainer
		{
			// A file node never has children.
			get { return false; }
		}

		/// <summary>
		/// 選択された際に呼び出されるメソッドです。
		/// </summary>
		protected override void OnSelected() { }
		/// <summary>
		/// 削除された際に呼び出されるメソッドです。
		/// </summary>
		protected override void OnRemoved() { }
	}
}
