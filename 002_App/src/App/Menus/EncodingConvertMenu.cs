/*
 * Offers a dropdown of character-conversion rules for the entries selected in a file list: no
 * conversion, JIS, Shift JIS, EUC or UTF-8, plus a command that removes the rules. A local
 * DirectoryListView writes to the session's upload rules. Any other list is cast to
 * RemoteFileListView and writes to the download rules. Each opening reads the rule of every
 * selected entry and checks the kind they all share, and each change marks the session settings
 * dirty. Tree and Document must be set before the dropdown opens or an item is clicked.
 */
namespace App.Menus
{
    /// <summary>
    /// 文字コード変換指定用メニュー(自動変換を含める)
    /// </summary>
    internal partial class EncodingConvertMenu : System.Windows.Forms.ToolStripMenuItem
    {
        /// <summary>
        /// 選択解除メニュー
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem clearItem;
        /// <summary>
        /// 常に変換しないメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem noConvertItem;
        /// <summary>
        /// 常にJISに変換して送るメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem jisItem;
        /// <summary>
        /// 常にシフトJISに変換して送るメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem shiftJisItem;
        /// <summary>
        /// 常にEUCに変換して送るメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem eucItem;
        /// <summary>
        /// 常にUTF-8に変換して送るメニュー
        /// </summary>
        private App.ContextMenus.IconMenuItem utf8Item;
        /// <summary>
        /// 変数
        /// </summary>
        private EncodingConvertMenu.ConvertState state;
        /// <summary>
        /// アクティブペイン
        /// </summary>
        public App.Listing2.ExplorerListView Tree
        {
            // Tree and Document live in the state object and stay null until the caller assigns them.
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
        /// 文字コード
        /// </summary>
        public EncodingConvertMenu()
        {
            // The state object is created before InitializeMenu and before any caller can set Tree
            // or Document, both of which write into it.
            state = new EncodingConvertMenu.ConvertState();
            InitializeMenu();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        private void InitializeMenu()
        {
            clearItem = new System.Windows.Forms.ToolStripMenuItem("自動変換の解除(&R)");
            clearItem.Click += new System.EventHandler(ClearItem_Click);
            noConvertItem = new App.ContextMenus.IconMenuItem("常に変換しない(&N)", App.Resources.ImageLists.MenuIcon.NoConvert);
            noConvertItem.Click += new System.EventHandler(NoConvertItem_Click);
            jisItem = new App.ContextMenus.IconMenuItem("常にＪＩＳに変換して転送(&J)", App.Resources.ImageLists.MenuIcon.ConvertJis);
            jisItem.Click += new System.EventHandler(JisItem_Click);
            shiftJisItem = new App.ContextMenus.IconMenuItem("常にシフトＪＩＳに変換して転送(&S)", App.Resources.ImageLists.MenuIcon.ConvertShiftJis);
            shiftJisItem.Click += new System.EventHandler(ShiftJisItem_Click);
            eucItem = new App.ContextMenus.IconMenuItem("常にＥＵＣに変換して転送(&E)", App.Resources.ImageLists.MenuIcon.ConvertEuc);
            eucItem.Click += new System.EventHandler(EucItem_Click);
            utf8Item = new App.ContextMenus.IconMenuItem("常にＵＴＦ－８に変換して転送(&U)", App.Resources.ImageLists.MenuIcon.ConvertUtf8);
            utf8Item.Click += new System.EventHandler(Utf8Item_Click);
            //はめ込み
            this.Text = "文字コード自動変換(&J)";
            // The five kind items come first, and their order must match EncodingKind's values,
            // because the opening handler checks them by position.
            this.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.noConvertItem,
				this.jisItem,
				this.shiftJisItem,
				this.eucItem,
				this.utf8Item,
				new System.Windows.Forms.ToolStripSeparator(),
				this.clearItem});
            // The opening handler reads the current Tree and Document each time, so they can change
            // between openings.
            this.DropDownOpening += new System.EventHandler(Menu_DropDownOpening);
        }
        /// <summary>
        /// 常に変換しない
        /// </summary>
        private void NoConvertItem_Click(object sender, System.EventArgs e)
        {
            // None goes through the same AddConversions call as the other kinds, and the opening
            // handler checks this item when every selected entry has a rule whose kind is None.
            SetConversion(App.Encoding.TextEncodingSetting.EncodingKind.None);
        }
        /// <summary>
        /// 常にJISに変換して送る
        /// </summary>
        private void JisItem_Click(object sender, System.EventArgs e)
        {
            SetConversion(App.Encoding.TextEncodingSetting.EncodingKind.Jis);
        }
        /// <summary>
        /// 常にシフトJISに変換して送る
        /// </summary>
        private void ShiftJisItem_Click(object sender, System.EventArgs e)
        {
            SetConversion(App.Encoding.TextEncodingSetting.EncodingKind.ShiftJis);
        }
        /// <summary>
        /// 常にEUCに変換して送る
        /// </summary>
        private void EucItem_Click(object sender, System.EventArgs e)
        {
            SetConversion(App.Encoding.TextEncodingSetting.EncodingKind.EucJp);
        }
        /// <summary>
        /// 常にUTF-8に変換して送る
        /// </summary>
        private void Utf8Item_Click(object sender, System.EventArgs e)
        {
            SetConversion(App.Encoding.TextEncodingSetting.EncodingKind.Utf8);
        }
        /// <summary>
        /// 選択した項目の変換をルールに登録する。ローカルの一覧はアップロード、リモートの一覧はダウンロードのルール。
        /// </summary>
        private void SetConversion(App.Encoding.TextEncodingSetting.EncodingKind kind)
        {
            // The tree's type picks the rule set: a local list feeds the upload rules, and any
            // other tree is cast to RemoteFileListView for the download rules.
            App.Entries.DirectoryListView local = state.Tree as App.Entries.DirectoryListView;
            if (local != null)
            {
                // All the selected entries get the same kind in one call.
                state.Document.Settings.FileRules.UploadCharsets.AddConversions(local.SelectedEntries, kind);
            }
            else
            {
                state.Document.Settings.FileRules.DownloadCharsets.AddConversions(((App.Remote.RemoteFileListView)state.Tree).SelectedEntries, kind);
            }
            // MarkDirty runs after the rules change, in either branch.
            state.Document.Settings.MarkDirty();
        }
        /// <summary>
        /// 自動変換の解除
        /// </summary>
        private void ClearItem_Click(object sender, System.EventArgs e)
        {
            App.Entries.DirectoryListView local = state.Tree as App.Entries.DirectoryListView;
            if (local != null)
            {
                // Local entries go through RemoveRule2 and remote entries through RemoveRule, one
                // call per selected entry.
                foreach (System.IO.FileSystemInfo entry in local.SelectedEntries)
                {
                    state.Document.Settings.FileRules.UploadCharsets.RemoveRule2(entry);
                }
            }
            else
            {
                foreach (MELVALOR.IO.FileSystemInfo entry in ((App.Remote.RemoteFileListView)state.Tree).SelectedEntries)
                {
                    state.Document.Settings.FileRules.DownloadCharsets.RemoveRule(entry);
                }
            }
            state.Document.Settings.MarkDirty();
        }
        /// <summary>
        /// 選択した項目の全てに同じ変換のルールがあれば、その変換にチェックを付ける
        /// </summary>
        private void Menu_DropDownOpening(object sender, System.EventArgs e)
        {
            // found gets one entry per selected item, so its count equals the selection size; a
            // null entry counts as having no rule.
            System.Collections.Generic.List<App.Encoding.TextEncodingSetting> found = new System.Collections.Generic.List<App.Encoding.TextEncodingSetting>();
            App.Entries.DirectoryListView local = state.Tree as App.Entries.DirectoryListView;
            if (local != null)
            {
                foreach (System.IO.FileSystemInfo entry in local.SelectedEntries)
                {
                    found.Add(state.Document.Settings.FileRules.UploadCharsets.FindConversionOf(entry));
                }
            }
            else
            {
                foreach (MELVALOR.IO.FileSystemInfo entry in ((App.Remote.RemoteFileListView)state.Tree).SelectedEntries)
                {
                    found.Add(state.Document.Settings.FileRules.DownloadCharsets.FindConversion(entry));
                }
            }
            App.ContextMenus.IconMenuItem[] kinds = new App.ContextMenus.IconMenuItem[] { noConvertItem, jisItem, shiftJisItem, eucItem, utf8Item };
            // The items stand in EncodingKind order, None to Utf8.
            for (int index = 0; index < kinds.Length; index++)
            {
                // Example: three entries with ShiftJis rules each give 2, so only kinds[2], the
                // Shift JIS item, is checked. If one of them has no rule or a Jis rule, no item is
                // checked. With no selection, found is empty and nothing is checked.
                kinds[index].Checked = found.Count != 0 && found.TrueForAll(rule => rule != null && (int)rule.SelectedEncoding == index);
            }
            // Clearing is offered when at least one selected entry has a rule, even if the rules
            // differ.
            clearItem.Enabled = found.Exists(rule => rule != null);
        }
        /// <summary>
        /// 変数
        /// </summary>
        private class ConvertState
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
