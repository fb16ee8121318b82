/*
 * Offers a dropdown that fixes the transfer mode, ASCII or binary, for the entries selected in a
 * file list, plus a command that removes those rules. All the rules live in the session's
 * TransferTypes resolver. A local DirectoryListView passes System.IO entries, and any other list
 * is cast to RemoteFileListView and passes remote entries. Each opening checks the mode that every
 * selected entry shares, and each change marks the session settings dirty. Tree and Document must
 * be set before the dropdown opens or an item is clicked.
 */
namespace App.Menus
{
    /// <summary>
    /// 転送モード設定メニュー(自動選択を含める)
    /// </summary>
    internal partial class TransferModeMenu : System.Windows.Forms.ToolStripMenuItem
    {
        /// <summary>
        /// 選択解除メニュー
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem clearItem;
        /// <summary>
        /// 常にアスキーメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem asciiItem;
        /// <summary>
        /// 常にバイナリメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem binaryItem;
        /// <summary>
        /// 変数
        /// </summary>
        private TransferModeMenu.TransferModeState state;
        /// <summary>
        /// アクティブペイン
        /// </summary>
        public App.Listing2.ExplorerListView Tree
        {
            // Tree and Document are held in the state object; both are null until the caller sets
            // them.
            get { return state.Tree; }
            set { state.Tree = value; }
        }
        /// <summary>
        /// 対象のセッション
        /// </summary>
        public App.Session.SyncSession Document
        {
            get { return state.Document; }
            set { state.Document = value; }
        }
        /// <summary>
        /// 転送モード自動選択メニュー
        /// </summary>
        public TransferModeMenu()
        {
            // The state object is created before InitializeMenu and before any caller can set Tree
            // or Document.
            state = new TransferModeMenu.TransferModeState();
            InitializeMenu();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        private void InitializeMenu()
        {
            clearItem = new System.Windows.Forms.ToolStripMenuItem("自動選択の解除(&N)");
            clearItem.Click += new System.EventHandler(ClearItem_Click);
            asciiItem = new App.ContextMenus.IconMenuItem("常にアスキーモード(&A)", App.Resources.ImageLists.MenuIcon.AlwaysAscii);
            asciiItem.Click += new System.EventHandler(AsciiItem_Click);
            binaryItem = new App.ContextMenus.IconMenuItem("常にバイナリモード(&B)", App.Resources.ImageLists.MenuIcon.AlwaysBinary);
            binaryItem.Click += new System.EventHandler(BinaryItem_Click);
            //はめ込み
            this.Text = "転送モード自動選択(&T)";
            // There are only two mode items, and the opening handler checks each one by its mode
            // rather than by position.
            this.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.asciiItem,
				this.binaryItem,
				new System.Windows.Forms.ToolStripSeparator(),
				this.clearItem});
            // Menu_DropDownOpening runs on every opening, so it sees whatever Tree and Document hold
            // at that moment.
            this.DropDownOpening += new System.EventHandler(Menu_DropDownOpening);
        }
        /// <summary>
        /// 常にアスキーモード
        /// </summary>
        private void AsciiItem_Click(object sender, System.EventArgs e)
        {
            SetTransferType(MELVALOR.Net.TransferTypes.Ascii);
        }
        /// <summary>
        /// 常にバイナリモード
        /// </summary>
        private void BinaryItem_Click(object sender, System.EventArgs e)
        {
            SetTransferType(MELVALOR.Net.TransferTypes.Binary);
        }
        /// <summary>
        /// 選択した項目の転送モードをルールに登録する
        /// </summary>
        private void SetTransferType(MELVALOR.Net.TransferTypes type)
        {
            // A single resolver holds both local and remote rules; only the overload used depends
            // on the tree type.
            App.Encoding.TransferTypeResolver rules = state.Document.Settings.FileRules.TransferTypes;
            App.Entries.DirectoryListView local = state.Tree as App.Entries.DirectoryListView;
            if (local != null)
            {
                // Every selected entry gets the same mode in one call.
                rules.AddTransferTypes(local.SelectedEntries, type);
            }
            else
            {
                rules.AddTransferTypes(((App.Remote.RemoteFileListView)state.Tree).SelectedEntries, type);
            }
            // MarkDirty runs after either branch.
            state.Document.Settings.MarkDirty();
        }
        /// <summary>
        /// 自動選択の解除
        /// </summary>
        private void ClearItem_Click(object sender, System.EventArgs e)
        {
            App.Encoding.TransferTypeResolver rules = state.Document.Settings.FileRules.TransferTypes;
            App.Entries.DirectoryListView local = state.Tree as App.Entries.DirectoryListView;
            if (local != null)
            {
                foreach (System.IO.FileSystemInfo entry in local.SelectedEntries)
                {
                    // Local entries use RemoveRule2 and remote entries use RemoveRule, once per
                    // selected entry.
                    rules.RemoveRule2(entry);
                }
            }
            else
            {
                foreach (MELVALOR.IO.FileSystemInfo entry in ((App.Remote.RemoteFileListView)state.Tree).SelectedEntries)
                {
                    rules.RemoveRule(entry);
                }
            }
            state.Document.Settings.MarkDirty();
        }
        /// <summary>
        /// 選択した項目の全てに同じモードのルールがあれば、そのモードにチェックを付ける
        /// </summary>
        private void Menu_DropDownOpening(object sender, System.EventArgs e)
        {
            App.Encoding.TransferTypeResolver rules = state.Document.Settings.FileRules.TransferTypes;
            // found gets one rule per selected entry, from GetEntry2 for local entries and
            // GetEntry for remote ones; a null entry counts as having no rule.
            System.Collections.Generic.List<App.Encoding.FtpSettings> found = new System.Collections.Generic.List<App.Encoding.FtpSettings>();
            App.Entries.DirectoryListView local = state.Tree as App.Entries.DirectoryListView;
            if (local != null)
            {
                foreach (System.IO.FileSystemInfo entry in local.SelectedEntries)
                {
                    found.Add(rules.GetEntry2(entry));
                }
            }
            else
            {
                foreach (MELVALOR.IO.FileSystemInfo entry in ((App.Remote.RemoteFileListView)state.Tree).SelectedEntries)
                {
                    found.Add(rules.GetEntry(entry));
                }
            }
            // Example: two entries that both have Ascii rules check only the ASCII item. An Ascii
            // rule and a Binary rule check neither item. Any entry with no rule unchecks both, and
            // an empty selection checks nothing.
            asciiItem.Checked = found.Count != 0 && found.TrueForAll(rule => rule != null && rule.TransferType == MELVALOR.Net.TransferTypes.Ascii);
            binaryItem.Checked = found.Count != 0 && found.TrueForAll(rule => rule != null && rule.TransferType == MELVALOR.Net.TransferTypes.Binary);
            // Clearing is enabled when any selected entry has a rule.
            clearItem.Enabled = found.Exists(rule => rule != null);
        }
        /// <summary>
        /// 変数
        /// </summary>
        private class TransferModeState
        {
            /// <summary>
            /// アクティブペイン
            /// </summary>
            public App.Listing2.ExplorerListView Tree;
            /// <summary>
            /// 対象のセッション
            /// </summary>
            public App.Session.SyncSession Document;
        }
    }
}
