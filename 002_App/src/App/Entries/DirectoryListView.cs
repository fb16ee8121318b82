/*
 * Lists a local folder's files and folders in an ExplorerListView rooted at a LocalFolderItem
 * built for a site's folder. Every lookup goes through that root by DirectoryInfo or FileInfo, so
 * selecting, refreshing and removing act only on entries already loaded as nodes. After a reload,
 * RefreshRoot is called on the paired view, and MainForm pairs this list with the remote list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App.Encoding;
using App.Listing2;

namespace App.Entries {

	/// <summary>
	/// ローカルのフォルダを表示するリストです。
	/// </summary>
	internal partial class DirectoryListView : ExplorerListView {

		public DirectoryListView()
		{
			this.InitializeComponent();
			// RefreshItems rebuilds the columns from VisibleColumns again after a settings change.
			this.ColumnKinds = SortableColumnHeader.VisibleColumns;
			this.Columns.AddRange(SortableColumnHeader.CreateColumns(this.ColumnKinds));
		}

		[Browsable(false)]
		[DefaultValue((string)null)]
		public FileSystemInfo[] SelectedEntries
		{
			get
			{
				return this.GetSelectedEntries();
			}
			set
			{
				if (value == null)
				{
					return;
				}
				// IsActive stays true while the selection is rebuilt. Entries with no loaded node
				// are skipped, and a null array leaves the selection as it is.
				base.IsActive = true;
				this.ClearSelection();
				FileEntryNode node;
				foreach (FileSystemInfo info in value)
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

		public void ShowDirectory(DirectoryInfo directory, FtpSiteSettings site)
		{
			this.SetRoot(new LocalFolderItem(directory, true, site));
			base.Account = site;
		}

		public void RefreshAll()
		{
			FileEntryNode root = (FileEntryNode)this.RootNode;
			// Re-reads the root folder's file system data before its children are reloaded.
			root.Info.Refresh();
			root.Reload();
			this.PairedView.RefreshRoot();
		}

		public void RefreshEntry(FileSystemInfo info)
		{
			// When the entry itself has no node, such as a file not listed yet, the node of its
			// containing folder is reloaded instead. A folder with no Parent finds nothing, and
			// the call returns.
			FileEntryNode node = this.FindNode(info);
			if (node == null)
			{
				if (info is DirectoryInfo)
				{
					node = this.FindNode(((DirectoryInfo)info).Parent);
				}
				if (info is FileInfo)
				{
					node = this.FindNode(((FileInfo)info).Directory);
				}
			}
			if (node == null)
			{
				return;
			}
			node.Info.Refresh();
			node.Reload();
			this.PairedView.RefreshRoot();
		}

		public override void RefreshItems()
		{
			this.ColumnKinds = SortableColumnHeader.VisibleColumns;
			this.Columns.Clear();
			this.Columns.AddRange(SortableColumnHeader.CreateColumns(this.ColumnKinds));
			this.RefreshList();
		}

		/// <summary>
		/// Takes the entry's row out of the list; an entry that is not loaded has no row.
		/// </summary>
		public void RemoveEntry(FileSystemInfo info)
		{
			FileEntryNode node = this.FindNode(info);
			if (node == null)
			{
				return;
			}
			node.Detach();
			node.Remove();
		}

		/// <summary>
		/// The entries of the selected rows (the top-most of the selection).
		/// </summary>
		private FileSystemInfo[] GetSelectedEntries()
		{
			// Reads the nodes from RootNodes and returns each node's Info in the same order.
			FileNode[] nodes = this.RootNodes;
			FileSystemInfo[] entries = new FileSystemInfo[nodes.Length];
			for (int index = 0; index < nodes.Length; index++)
			{
				entries[index] = ((FileEntryNode)nodes[index]).Info;
			}
			return entries;
		}

		/// <summary>
		/// Any other type, or null, gives null, and every caller in this class treats that as
		/// nothing to act on.
		/// </summary>
		private FileEntryNode FindNode(FileSystemInfo info)
		{
			LocalFolderItem root = (LocalFolderItem)this.RootNode;
			if (info is DirectoryInfo)
			{
				return root.FindNode((DirectoryInfo)info);
			}
			if (info is FileInfo)
			{
				return root.FindNode((FileInfo)info);
			}
			return null;
		}

		protected override IDataObject CreateDragData(IDataObject data)
		{
			ArrayList paths = new ArrayList();
			foreach (FileSystemInfo info in this.SelectedEntries)
			{
				paths.Add(info.FullName);
			}
			// FileDrop is set only when at least one entry is selected; the base class then
			// finishes the data object.
			if (paths.Count != 0)
			{
				data.SetData(DataFormats.FileDrop, (string[])paths.ToArray(typeof(string)));
			}
			return base.CreateDragData(data);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			FileSystemInfo[] entries = this.SelectedEntries;
			// Only FileInfo entries are opened. Unless LocalFileOpneAll is set, the loop stops
			// after the first selected entry, so a folder that comes first in the selection opens
			// nothing.
			foreach (FileSystemInfo info in entries)
			{
				if (info is FileInfo)
				{
					Stubs.ShellOpen.Start(info.FullName);
				}
				if (!App.Config.AppContext.Settings.LocalFileOpneAll)
				{
					break;
				}
			}
			base.OnDoubleClick(e);
		}
	}
}
