/*
 * A submenu with two items that add or remove the entries selected in a list to or from the
 * current session's FileFilter. When the submenu opens, the selection is counted against the
 * filter to enable each item. A click edits the filter and then marks the session's settings
 * dirty. A DirectoryListView as Tree takes the System.IO entries and the Converted and 2 methods
 * of the filter; any other list is cast to RemoteFileListView and uses the MELVALOR entries.
 */
using System.Windows.Forms;

using App.ContextMenus;
using App.Listing2;
using App.Session;

namespace App.Menus
{
	internal partial class ConnectionMenuItem : ToolStripMenuItem
	{
		#region フィールド
		private IconMenuItem addItem;
		private IconMenuItem removeItem;
		/// <summary>
		/// Created in the constructor, so Document and Tree can be read before they are assigned;
		/// they return null until set.
		/// </summary>
		private MenuTargets menuTargets;
		#endregion

		#region パブリック。	メニュー
		public ConnectionMenuItem()
		{
			menuTargets = new MenuTargets();
			InitializeComponentChild();
		}
		#endregion

		#region パブリック。	対象
		/// <summary>
		/// 対象のセッション
		/// </summary>
		public SyncSession Document
		{
			get { return menuTargets.ConnectionTarget; }
			set { menuTargets.ConnectionTarget = value; }
		}

		/// <summary>
		/// 対象の一覧
		/// </summary>
		public ExplorerListView Tree
		{
			get { return menuTargets.ShellTarget; }
			set { menuTargets.ShellTarget = value; }
		}
		#endregion

		#region プライベート。	同期しないリスト
		/// <summary>
		/// 項目を作る。選択した項目を同期しないリスト（サイトの FileFilter）に登録、解除する。
		/// </summary>
		private void InitializeComponentChild()
		{
			addItem = new IconMenuItem( "同期しないリストに登録(&A)" );
			addItem.Click += new System.EventHandler( AddItem_Click );
			removeItem = new IconMenuItem( "同期しないリストから解除(&R)" );
			removeItem.Click += new System.EventHandler( RemoveItem_Click );
			this.Text = "同期しないリスト(&Y)";
			this.DropDownItems.AddRange( new ToolStripItem[] { addItem, removeItem } );
			this.DropDownOpening += new System.EventHandler( Menu_DropDownOpening );
		}

		private void AddItem_Click( object sender, System.EventArgs e )
		{
			// Document must be set before the menu is used, since its settings supply the filter.
			App.Encoding.FileFilter filter = Document.Settings.FileRules.FileFilter;
			// A list that is neither local nor remote fails the cast in the else branch with
			// InvalidCastException.
			App.Entries.DirectoryListView local = Tree as App.Entries.DirectoryListView;
			if ( local != null )
			{
				foreach ( System.IO.FileSystemInfo entry in local.SelectedEntries )
				{
					filter.AddFileConverted( entry );
				}
			}
			else
			{
				foreach ( MELVALOR.IO.FileSystemInfo entry in ( (App.Remote.RemoteFileListView)Tree ).SelectedEntries )
				{
					filter.AddFile( entry );
				}
			}
			// MarkDirty also raises SettingsChanged and resets the cached port entry of the
			// settings.
			Document.Settings.MarkDirty();
		}

		private void RemoveItem_Click( object sender, System.EventArgs e )
		{
			App.Encoding.FileFilter filter = Document.Settings.FileRules.FileFilter;
			App.Entries.DirectoryListView local = Tree as App.Entries.DirectoryListView;
			if ( local != null )
			{
				foreach ( System.IO.FileSystemInfo entry in local.SelectedEntries )
				{
					filter.RemoveRule2( entry );
				}
			}
			else
			{
				foreach ( MELVALOR.IO.FileSystemInfo entry in ( (App.Remote.RemoteFileListView)Tree ).SelectedEntries )
				{
					filter.RemoveRule( entry );
				}
			}
			Document.Settings.MarkDirty();
		}

		/// <summary>
		/// 登録済みの項目が選択にあれば解除を、無いものがあれば登録を有効にする。
		/// </summary>
		private void Menu_DropDownOpening( object sender, System.EventArgs e )
		{
			// The filter is read again on each opening, so the counts follow the session set at
			// that time.
			App.Encoding.FileFilter filter = Document.Settings.FileRules.FileFilter;
			int count = 0;
			int registered = 0;
			App.Entries.DirectoryListView local = Tree as App.Entries.DirectoryListView;
			if ( local != null )
			{
				foreach ( System.IO.FileSystemInfo entry in local.SelectedEntries )
				{
					count++;
					if ( filter.HasRule2( entry ) ) registered++;
				}
			}
			else
			{
				foreach ( MELVALOR.IO.FileSystemInfo entry in ( (App.Remote.RemoteFileListView)Tree ).SelectedEntries )
				{
					count++;
					if ( filter.HasRule( entry ) ) registered++;
				}
			}
			// Add is enabled while some selected entry is unregistered; for example, 3 selected
			// with 1 registered enables both items.
			addItem.IsActionable = registered < count;
			// Remove is enabled when at least one is registered; an empty selection gives 0 and 0,
			// so both items are disabled.
			removeItem.IsActionable = registered != 0;
		}
		#endregion

		/// <summary>
		/// A plain holder for the two targets, read and written through Document and Tree.
		/// </summary>
		private class MenuTargets
		{
			public ExplorerListView ShellTarget;
			public SyncSession ConnectionTarget;
		}
	}
}
