/*
 * User control that shows colour entries in a two-column ListView, with each entry's sample text
 * drawn in its colours in the second column. Selecting a row copies that entry's colours and font
 * to a preview label and enables the buttons. The modify button opens a ColorDialog and writes the
 * chosen colour to both the preview and the selected entry's TextColor. Each ColorEntry owns its
 * own ListViewItem with a sample sub-item, and its TextColor is stored as that sub-item's
 * ForeColor.
 */
namespace Controls {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 項目ごとの色を設定するリストビューのユーザーコントロールです。
    /// </summary>
    internal partial class ColorListEditor : System.Windows.Forms.UserControl {
        
        /// <summary>
        /// 項目名の列ヘッダ
        /// </summary>
        private System.Windows.Forms.ColumnHeader nameColumn;
        
        /// <summary>
        /// サンプルの列ヘッダ
        /// </summary>
        private System.Windows.Forms.ColumnHeader sampleColumn;
        
        /// <summary>
        /// 項目のリストビュー
        /// </summary>
        private System.Windows.Forms.ListView listView;
        
        /// <summary>
        /// ボタン用パネル
        /// </summary>
        private System.Windows.Forms.Panel buttonPanel;
        
        /// <summary>
        /// プレビューラベルのあるパネル
        /// </summary>
        private System.Windows.Forms.Panel previewPanel;
        
        /// <summary>
        /// 変更ボタン
        /// </summary>
        private System.Windows.Forms.Button modifyButton;
        
        /// <summary>
        /// Enabled and disabled together with modifyButton by the selection handler.
        /// </summary>
        private System.Windows.Forms.Button subButton;
        
        /// <summary>
        /// プレビューラベル
        /// </summary>
        private System.Windows.Forms.Label previewLabel;
        
        /// <summary>
        /// 項目リスト
        /// </summary>
        private System.Collections.Generic.List<ColorListEditor.ColorEntry> entries;
        
        /// <summary>
        /// Disposed only when disposing is true and the container is not null.
        /// </summary>
        private System.ComponentModel.Container components;
        
        /// <summary>
        /// 変更ボタンの表示状態を取得または設定します。
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowModifyButton {
            // Reads and writes modifyButton.Visible directly. DefaultValue(true) only tells the
            // designer which value it need not save.
            get {
                return this.modifyButton.Visible;
            }
            set {
                this.modifyButton.Visible = value;
            }
        }
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public ColorListEditor() {
            // InitializeComponent is called before entries is created, so it must not touch entries.
            this.InitializeComponent();
            this.entries = new System.Collections.Generic.List<ColorListEditor.ColorEntry>();
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// The dialog starts from the preview's ForeColor, which the selection handler set from the
        /// entry. Cancelling changes nothing. SelectedItems[0] needs a selected row, and the
        /// selection handler disables this button whenever no row is selected.
        /// </summary>
        private void ModifyButton_Click(object sender, System.EventArgs args) {
            System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog();
            dialog.Color = this.previewLabel.ForeColor;
            System.Windows.Forms.DialogResult result = dialog.ShowDialog(this);
            if ((result != System.Windows.Forms.DialogResult.OK)) {
                return;
            }
            this.previewLabel.ForeColor = dialog.Color;
            this.FindEntry(this.listView.SelectedItems[0]).TextColor = dialog.Color;
        }
        
        private void ListView_SelectedIndexChanged(object sender, System.EventArgs args) {
            // With no selection, the preview's text and background are both set to the Control
            // system colour, so its text cannot be seen, and both buttons are disabled.
            if ((this.listView.SelectedItems.Count == 0)) {
                this.previewLabel.ForeColor = System.Drawing.SystemColors.Control;
                this.previewLabel.BackColor = System.Drawing.SystemColors.Control;
                this.modifyButton.Enabled = false;
                this.subButton.Enabled = false;
                return;
            }
            ColorListEditor.ColorEntry entry = this.FindEntry(this.listView.SelectedItems[0]);
            this.previewLabel.ForeColor = entry.TextColor;
            this.previewLabel.BackColor = entry.BackColor;
            // The preview also takes the entry's Font, not just its colours.
            this.previewLabel.Font = entry.Font;
            this.modifyButton.Enabled = true;
            this.subButton.Enabled = true;
        }
        
        /// <summary>
        /// Keeps the name column filling the width the sample column leaves, minus 5 pixels. For
        /// example, a list 300 wide with a sample column of 100 gives a name column of 195.
        /// </summary>
        private void ListView_SizeChanged(object sender, System.EventArgs args) {
            this.nameColumn.Width = ((this.listView.Width - this.sampleColumn.Width) 
                        - 5);
        }
        
        /// <summary>
        /// ColorListEditor の項目を表すクラスです。
        /// </summary>
        public partial class ColorEntry : System.ComponentModel.Component {
            
            /// <summary>
            /// リストビューの項目
            /// </summary>
            private System.Windows.Forms.ListViewItem item;
            
            /// <summary>
            /// リストビューの項目のサンプル表示用サブ項目
            /// </summary>
            private System.Windows.Forms.ListViewItem.ListViewSubItem sampleSubItem;
            
            /// <summary>
            /// Set to true in the constructor; UpdateView runs after every change to the name or colour.
            /// </summary>
            private bool updateEnabled;
            
            /// <summary>
            /// 項目名を取得または設定します。
            /// </summary>
            public string DisplayName {
                // The name is the ListViewItem's own text, shown in the first column.
                get {
                    return this.item.Text;
                }
                set {
                    this.item.Text = value;
                    this.UpdateView();
                }
            }
            
            /// <summary>
            /// 項目の文字色を取得または設定します。
            /// </summary>
            [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "WindowText")]
            public System.Drawing.Color TextColor {
                // The colour is kept only in sampleSubItem.ForeColor, so the list shows it without
                // a separate field.
                get {
                    return this.sampleSubItem.ForeColor;
                }
                set {
                    this.sampleSubItem.ForeColor = value;
                    this.UpdateView();
                }
            }
            
            /// <summary>
            /// このクラスのインスタンスを初期化します。
            /// </summary>
            public ColorEntry() {
                this.updateEnabled = true;
                this.item = new System.Windows.Forms.ListViewItem();
                this.sampleSubItem = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                this.sampleSubItem.Text = "サンプル";
                // Lets the sample sub-item keep its own ForeColor instead of the row's style,
                // which TextColor depends on.
                this.item.UseItemStyleForSubItems = false;
                this.item.SubItems.Add(this.sampleSubItem);
            }
        }
    }
}
