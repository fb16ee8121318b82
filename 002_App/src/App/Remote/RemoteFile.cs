/*
 * Represents one server file as a leaf in the remote listing tree; its name, size, date and key
 * are read straight from the wrapped file info, and Update swaps that info and redraws the label,
 * while every child-related override does nothing.
 */
using System;

namespace App.Remote
{
	/// <summary>
	/// サーバー上のファイルを表現する項目。子を持たないので、子に関する処理は何もしない。
	/// </summary>
	internal class RemoteFile : RemoteFileNode
	{
		/// <summary>
		/// Every display property and GetKey read this field, so after Update they all reflect the
		/// new listing at once.
		/// </summary>
		private MELVALOR.IO.FileInfo file;

		public override MELVALOR.IO.FileSystemInfo RemoteInfo { get { return file; } }

		protected override string DisplayName { get { return file.Name; } }

		protected override long SizeBytes { get { return file.Length; } }

		protected override DateTime ModifiedAt { get { return file.LastWriteTime; } }

		public override bool IsDirectory { get { return false; } }

		public override bool IsVisible { get { return false; } }

		/// <summary>
		/// このファイルがある木のルート（親が無い時は自分）。
		/// </summary>
		public override Listing2.FileNode Root
		{
			get
			{
				Listing2.FileNode parent = Parent as Listing2.FileNode;
				// A parent that is not a Listing2.FileNode, or no parent, ends the walk here.
				return parent == null ? this : parent.Root;
			}
		}

		public RemoteFile( MELVALOR.IO.FileInfo info, App.Encoding.FtpSiteSettings settings ) : base( settings )
		{
			file = info;
		}

		/// <summary>
		/// 読み込み直した一覧の情報に置き換える。
		/// </summary>
		internal void Update( MELVALOR.IO.FileInfo info )
		{
			file = info;
			UpdateLabel();
		}

		protected override void ClearChildren()
		{
		}

		protected override void LoadChildren()
		{
		}

		protected override void ExpandNode()
		{
		}

		protected override string GetKey()
		{
			return file.FullName;
		}

		/// <summary>
		/// Every change notification redraws the label, whatever the name.
		/// </summary>
		protected override void NotifyChanged( string name )
		{
			UpdateLabel();
		}

		public override void Rebuild()
		{
		}
	}
}
