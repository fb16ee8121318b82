/*
 * Builds the folder commands that share the tree's context menu and a parent menu's dropdown: new
 * folder, rename, expand all and collapse. The items are only collected in a list here, and the
 * caller places them in a menu through MenuItems. The context menu's Opening and the parent's
 * DropDownOpening both run the same handler. That handler reads the tree's RootNodes selection and
 * enables each command to fit it, and each click handler reads that selection again when it runs.
 */
namespace App.ContextMenus
{
    /// <summary>
    /// フォルダ関連機能追加
    /// </summary>
    internal partial class FolderContextMenu
    {
        /// <summary>
        /// 名前の変更メニュー
        /// </summary>
        private IconMenuItem renameItem;
        /// <summary>
        /// 全て展開メニュー
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem expandAllItem;
        /// <summary>
        /// 折りたたみメニュー
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem collapseItem;
        /// <summary>
        /// 新しいフォルダメニュー
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem newFolderItem;
        /// <summary>
        /// ツリー
        /// </summary>
        private App.Listing2.ExplorerListView tree;
        /// <summary>
        /// フック用未加工情報
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> items;
        /// <summary>
        /// メニューのフック用情報
        /// </summary>
        public System.Windows.Forms.ToolStripItem[] MenuItems
        {
            // List.ToArray returns a new array on each read, so a caller that changes the returned
            // array does not change the item set held here.
            get { return items.ToArray(); }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FolderContextMenu(App.Listing2.ExplorerListView tree, System.Windows.Forms.ToolStripMenuItem parent)
        {
            // The list must exist before InitializeMenu, which appends to it.
            items = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>();
            InitializeMenu();
            this.tree = tree;
            // Hooking both openings keeps the enabled states current whichever way the commands
            // are shown. The tree must already have a ContextMenuStrip, because it is dereferenced
            // here.
            this.tree.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(Menu_Opening);
            parent.DropDownOpening += new System.EventHandler(Menu_Opening);
        }
        /// <summary>
        /// 初期化
        /// </summary>
        private void InitializeMenu()
        {
            this.newFolderItem = new System.Windows.Forms.ToolStripMenuItem("新しいフォルダを作成(&M)");
            this.newFolderItem.Click += new System.EventHandler(NewFolderItem_Click);
            this.renameItem = new IconMenuItem("名前の変更(&N)", App.Resources.ImageLists.MenuIcon.Rename);
            this.renameItem.Click += new System.EventHandler(RenameItem_Click);
            this.expandAllItem = new System.Windows.Forms.ToolStripMenuItem("全て展開(&E)");
            this.expandAllItem.Click += new System.EventHandler(ExpandAllItem_Click);
            this.collapseItem = new System.Windows.Forms.ToolStripMenuItem("折りたたみ(&C)");
            this.collapseItem.Click += new System.EventHandler(CollapseItem_Click);
            // The first separator sets these commands apart from whatever items the host menu
            // already holds. The second separator splits the folder commands from the expand and
            // collapse commands.
            items.AddRange(
            new System.Windows.Forms.ToolStripItem[]
            {
                new System.Windows.Forms.ToolStripSeparator(),
                this.newFolderItem,
                renameItem,
                new System.Windows.Forms.ToolStripSeparator(),
                this.expandAllItem,
                this.collapseItem
            });
        }
        /// <summary>
        /// メニューを開くときに、選択に合わせて項目の状態を変える
        /// </summary>
        private void Menu_Opening(object sender, System.EventArgs e)
        {
            // RootNodes is treated as the selection throughout this class. For example, with
            // nothing selected and RootNode present the new-folder item is enabled, with one
            // folder selected it is enabled, and with two nodes or one non-folder node selected it
            // is disabled.
            App.Listing2.FileNode[] nodes = tree.RootNodes;
            // 新しいフォルダは一つ選んだフォルダの下、選択が無ければルートの下に作る
            this.newFolderItem.Enabled = tree.RootNode != null && (nodes.Length == 0 || (nodes.Length == 1 && IsFolder(nodes[0])));
            // ルートの項目は名前を変更できない
            this.renameItem.IsActionable = nodes.Length == 1 && nodes[0] != tree.RootNode;
            // Expand and collapse need at least one selected node, and they act on all of them.
            this.expandAllItem.Enabled = nodes.Length != 0;
            this.collapseItem.Enabled = nodes.Length != 0;
        }
        /// <summary>
        /// 新しいフォルダを作成し、名前の変更を始める
        /// </summary>
        private void NewFolderItem_Click(object sender, System.EventArgs e)
        {
            App.Listing2.FileNode[] nodes = tree.RootNodes;
            // The target is the single selected node, or RootNode when the selection count is not
            // one.
            App.Listing2.FileNode folder = (nodes.Length == 1) ? nodes[0] : tree.RootNode;
            App.Listing2.FileNode created = null;
            // Local and remote folders create directories with different DirectoryInfo types, so
            // each branch runs the same steps with its own type. A target of neither type leaves
            // created null.
            if (folder is App.Entries.LocalFolderItem)
            {
                App.Entries.LocalFolderItem local = (App.Entries.LocalFolderItem)folder;
                System.IO.DirectoryInfo directory = local.CreateNewFolder();
                // Reload comes before FindNode so that the new directory exists as a child node,
                // and Expand makes that node visible before it is selected.
                local.Reload();
                local.Expand();
                created = local.FindNode(directory);
            }
            else if (folder is App.Remote.RemoteFolderItem)
            {
                App.Remote.RemoteFolderItem remote = (App.Remote.RemoteFolderItem)folder;
                MELVALOR.IO.DirectoryInfo directory = remote.CreateNewFolder();
                remote.Reload();
                remote.Expand();
                created = remote.FindNode(directory);
            }
            // Nothing is selected or edited when no node was found for the new directory.
            if (created == null) { return; }
            // Clearing the selection first leaves the new node as the only selected one, and
            // BeginEdit then starts label editing on it.
            tree.SelectedItems.Clear();
            created.Selected = true;
            created.EnsureVisible();
            created.BeginEdit();
        }
        /// <summary>
        /// 選択した項目の名前の変更を始める
        /// </summary>
        private void RenameItem_Click(object sender, System.EventArgs e)
        {
            App.Listing2.FileNode[] nodes = tree.RootNodes;
            // Only a selection of exactly one node starts editing; any other count does nothing.
            if (nodes.Length != 1) { return; }
            nodes[0].BeginEdit();
        }
        /// <summary>
        /// 子を持てる項目かどうか
        /// </summary>
        private static bool IsFolder(App.Listing2.FileNode node)
        {
            // Only the local and remote folder types count as folders; any other node type, and
            // null, give false.
            return node is App.Entries.LocalFolderItem || node is App.Remote.RemoteFolderItem;
        }
        /// <summary>
        /// 全て展開
        /// </summary>
        private void ExpandAllItem_Click(object sender, System.EventArgs e)
        {
            foreach (App.Listing2.FileNode node in tree.RootNodes)
            {
                // ExpandAll and CollapseAll run on each selected node, not only on the first.
                node.ExpandAll();
            }
        }
        /// <summary>
        /// 折りたたみ
        /// </summary>
        private void CollapseItem_Click(object sender, System.EventArgs e)
        {
            foreach (App.Listing2.FileNode node in tree.RootNodes)
            {
                node.CollapseAll();
            }
        }
    }
}
