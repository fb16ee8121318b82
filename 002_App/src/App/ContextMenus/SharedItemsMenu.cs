/*
 * Keeps one set of menu items that moves between this menu's own dropdown and any context menu
 * attached to it, because a ToolStripItem can sit in only one ToolStrip at a time. registeredOwner
 * records the current host. Opening the dropdown or an attached context menu releases the items
 * from wherever they are and adds them to the host being opened, unless that host already holds
 * them. Subclasses supply items through AddItem or AddItems, which place them in the dropdown
 * first.
 */
namespace App.ContextMenus
{
    /// <summary>
    /// ツールメニュー管理
    /// </summary>
    internal partial class SharedItemsMenu : System.Windows.Forms.ToolStripMenuItem
    {
        /// <summary>
        /// フックしているコンテキストメニュー
        /// </summary>
        private System.Windows.Forms.ToolStripItem[] items;
        /// <summary>
        /// 登録済みのインスタンス
        /// </summary>
        private System.ComponentModel.IComponent registeredOwner;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SharedItemsMenu()
        {
            // Starting with an empty array lets ReleaseItems and AddRange run before any item has
            // been added.
            items = new System.Windows.Forms.ToolStripItem[] { };
            this.DropDownOpening += new System.EventHandler(Self_DropDownOpening);
        }
        /// <summary>
        /// フックするメニューの指定
        /// </summary>
        /// <param name="contextMenu">コンテキストメニュー</param>
        public void AttachToContextMenu(System.Windows.Forms.ContextMenuStrip contextMenu)
        {
            //開かれたときにイベントで後からメニューを追加する
            SharedItemsMenu.OpeningContext context = new SharedItemsMenu.OpeningContext();
            // Each call makes its own context object, so several context menus can be attached,
            // and each one pulls the items over when it opens.
            context.ContextMenu = contextMenu;
            context.Owner = this;
            context.ContextMenu.Opening += new System.ComponentModel.CancelEventHandler(context.OnContextMenuOpening);
        }
        /// <summary>
        /// メニューへの追加
        /// </summary>
        /// <param name="item">追加するメニュー</param>
        protected void AddItem(System.Windows.Forms.ToolStripItem item)
        {
            // Growing the array by one keeps the earlier items in order and puts the new one last;
            // for example, three items become four, with the new item at index 3.
            System.Array.Resize<System.Windows.Forms.ToolStripItem>(ref items, items.Length + 1);
            items[items.Length - 1] = item;
            ShowInDropDown();
        }
        /// <summary>
        /// メニューへの追加
        /// </summary>
        /// <param name="newItems">追加するメニュー</param>
        protected void AddItems(System.Windows.Forms.ToolStripItem[] newItems)
        {
            // The existing items are copied into a list, and the new ones are appended after them.
            System.Collections.Generic.List<System.Windows.Forms.ToolStripItem> list = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>(items);
            list.AddRange(newItems);
            items = list.ToArray();
            ShowInDropDown();
        }
        /// <summary>
        /// 追加した項目を自分のドロップダウンに並べ直す（項目が無いとドロップダウンが開かないため）
        /// </summary>
        private void ShowInDropDown()
        {
            // Clearing registeredOwner forces RegisterDropDown to run even when the dropdown is
            // already the host, so newly added items get placed in it too.
            registeredOwner = null;
            RegisterDropDown(this);
        }
        /// <summary>
        /// コンテキストメニューを開くときの処理
        /// </summary>
        private void Self_DropDownOpening(object sender, System.EventArgs e)
        {
            RegisterDropDown(this);
        }
        /// <summary>
        /// メニューストリップに登録
        /// </summary>
        /// <param name="owner"></param>
        private void RegisterDropDown(System.Windows.Forms.ToolStripMenuItem owner)
        {
            // Skipping when the host is unchanged avoids removing and re-adding the same items on
            // every opening.
            if (registeredOwner == owner) { return; }
            ReleaseItems();
            owner.DropDownItems.AddRange(items);
            registeredOwner = owner;
        }
        /// <summary>
        /// コンテキストメニューストリップに登録
        /// </summary>
        /// <param name="owner"></param>
        private void RegisterContextMenu(System.Windows.Forms.ContextMenuStrip owner)
        {
            if (registeredOwner == owner) { return; }
            ReleaseItems();
            // The shared items are appended after the context menu's own items.
            owner.Items.AddRange(items);
            registeredOwner = owner;
        }
        /// <summary>
        /// 項目を今のメニューから外す（追加しても前のメニューから外れない環境があるため）
        /// </summary>
        private void ReleaseItems()
        {
            foreach (System.Windows.Forms.ToolStripItem item in items)
            {
                // Items with no owner are skipped, such as those not yet placed in any menu.
                if (item.Owner != null) { item.Owner.Items.Remove(item); }
            }
        }
        /// <summary>
        /// フックするメニューの指定
        /// </summary>
        private sealed partial class OpeningContext
        {
            public SharedItemsMenu Owner;
            public System.Windows.Forms.ContextMenuStrip ContextMenu;
            /// <summary>
            /// コンテキストメニューが開くときに項目を移す
            /// </summary>
            public void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // The stored ContextMenu is passed rather than the event sender, so the items go
                // to the menu this context was attached to.
                Owner.RegisterContextMenu(ContextMenu);
            }
        }
    }
}
