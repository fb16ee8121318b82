/*
 * Lists a server folder the way DirectoryListView lists a local one, with MELVALOR.IO entries
 * under a RemoteFolderItem root and DetailColumns as its column set. The drag data is not filled
 * here: CreateDragData raises FileDrop, whose handlers may put a different IDataObject into the
 * event arguments, and that object is passed to the base class. Sorter only stores the comparer it
 * is given.
 */
using System.ComponentModel;
using System.Windows.Forms;
using App.Connections;
using App.Encoding;
using App.Listing2;

namespace App.Remote {
	/// <summary>
	/// サーバーのフォルダを表示するリストです。
	/// </summary>
	internal class RemoteFileListView : ExplorerListView {
		private ColumnSorter.RemoteEntryComparer sorter;

		public event FileDropHandler FileDrop;

		protected void OnFileDrop(FileDropEventArgs e)
		{
			if (this.FileDrop != null)
			{
				this.FileDrop(this, e);
			}
		}

		public ColumnSorter.RemoteEntryComparer Sorter
		{
			get
			{
				return this.sorter;
			}
			set
			{
				this.sorter = value;
			}
		}

		public RemoteFileListView()
		{
			this.InitializeComponent();
			this.ColumnKinds = SortableColumnHeader.DetailColumns;
			this.Columns.AddRange(SortableColumnHeader.CreateColumns(this.ColumnKinds));
		}

		[DefaultValue((string)null)]
		[Browsable(false)]
		public MELVALOR.IO.FileSystemInfo[] SelectedEntries
		{
			get
			{
				// Each RootNodes entry is cast to RemoteFileNode, and its RemoteInfo is returned
				// in node order.
				FileNode[] nodes = this.RootNodes;
				MELVALOR.IO.FileSystemInfo[] entries = new MELVALOR.IO.FileSystemInfo[nodes.Length];
				for (int index = 0; index < nodes.Length; index++)
				{
					entries[index] = ((RemoteFileNode)nodes[index]).RemoteInfo;
				}
				return entries;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				// Follows the same rules as the local list: null is ignored and entries with no
				// loaded node are skipped.
				base.IsActive = true;
				this.ClearSelection();
				RemoteFileNode node;
				foreach (MELVALOR.IO.FileSystemInfo info in value)
				{
					node = this.FindNode(info);
					if (node != null)
					{
						node.Selected = true;
					}
				}
				base.IsActive = false;
			}
		}

		private void InitializeComponent()
		{
		}

		public void ShowDirectory(MELVALOR.IO.DirectoryInfo directory, FtpSiteSettings site)
		{
			// The site is passed both to the new root and to Account.
			this.SetRoot(new RemoteFolderItem(directory, true, site));
			base.Account = site;
		}

		public void RefreshAll()
		{
			// Unlike the local list there is no Info.Refresh step; only Reload is called before
			// the paired view's root is refreshed.
			RemoteFileNode root = (RemoteFileNode)this.RootNode;
			root.Reload();
			this.PairedView.RefreshRoot();
		}

		public void RefreshEntry(MELVALOR.IO.FileSystemInfo info)
		{
			// Falls back to the node of the containing folder when the entry itself is not listed;
			// if neither is found, nothing is reloaded.
			RemoteFileNode node = this.FindNode(info);
			if (node == null)
			{
				if (info is MELVALOR.IO.DirectoryInfo)
				{
					node = this.FindNode(((MELVALOR.IO.DirectoryInfo)info).Parent);
				}
				if (info is MELVALOR.IO.FileInfo)
				{
					node = this.FindNode(((MELVALOR.IO.FileInfo)info).Directory);
				}
			}
			if (node == null)
			{
				return;
			}
			node.Reload();
			this.PairedView.RefreshRoot();
		}

		public override void RefreshItems()
		{
			this.ColumnKinds = SortableColumnHeader.DetailColumns;
			this.Columns.Clear();
			this.Columns.AddRange(SortableColumnHeader.CreateColumns(this.ColumnKinds));
			this.RefreshList();
		}

		/// <summary>
		/// Takes the entry's row out of the list; an entry that is not loaded has no row.
		/// </summary>
		public void RemoveEntry(MELVALOR.IO.FileSystemInfo info)
		{
			RemoteFileNode node = this.FindNode(info);
			if (node == null)
			{
				return;
			}
			node.Detach();
			node.Remove();
		}

		private RemoteFileNode FindNode(MELVALOR.IO.FileSystemInfo info)
		{
			// Casts RootNode to RemoteFolderItem, the type ShowDirectory sets. Any other entry
			// type, or null, gives null.
			RemoteFolderItem root = (RemoteFolderItem)this.RootNode;
			if (info is MELVALOR.IO.DirectoryInfo)
			{
				return root.FindNode((MELVALOR.IO.DirectoryInfo)info);
			}
			if (info is MELVALOR.IO.FileInfo)
			{
				return root.FindNode((MELVALOR.IO.FileInfo)info);
			}
			return null;
		}

		protected override IDataObject CreateDragData(IDataObject data)
		{
			// Handlers can replace args.DataObject, and whatever it holds after the event goes to
			// the base class; with no handlers the original data passes through unchanged.
			FileDropEventArgs args = new FileDropEventArgs(data);
			this.OnFileDrop(args);
			return base.CreateDragData(args.DataObject);
		}

		/// <summary>
		/// Carries the data object in a public field so FileDrop handlers can swap it.
		/// </summary>
		public class FileDropEventArgs {
			public IDataObject DataObject;

			public FileDropEventArgs(IDataObject data)
			{
				this.DataObject = data;
			}
		}

		public delegate void FileDropHandler(object sender, FileDropEventArgs e);
	}
}
