namespace Controls {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    internal partial class ColorListEditor {
        
        /// <summary>
        /// 項目を取得または設定します。設定すると一覧を作り直します。
        /// </summary>
        public ColorListEditor.ColorEntry[] Entries {
            get {
                return this.entries.ToArray();
            }
            set {
                this.entries.Clear();
                this.listView.Items.Clear();
                foreach (ColorListEditor.ColorEntry entry in value) {
                    this.entries.Add(entry);
                    this.listView.Items.Add(entry.Item);
                }
            }
        }
        
        private void InitializeComponent() {
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.sampleColumn = new System.Windows.Forms.ColumnHeader();
            this.listView = new System.Windows.Forms.ListView();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.modifyButton = new System.Windows.Forms.Button();
            this.subButton = new System.Windows.Forms.Button();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.previewLabel = new System.Windows.Forms.Label();
            this.buttonPanel.SuspendLayout();
            this.previewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // nameColumn
            // 
            this.nameColumn.Text = "項目";
            this.nameColumn.Width = 160;
            // 
            // sampleColumn
            // 
            this.sampleColumn.Text = "サンプル";
            this.sampleColumn.Width = 96;
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.nameColumn,
                        this.sampleColumn});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            this.listView.SizeChanged += new System.EventHandler(this.ListView_SizeChanged);
            // 
            // modifyButton
            // 
            this.modifyButton.Enabled = false;
            this.modifyButton.Location = new System.Drawing.Point(8, 4);
            this.modifyButton.Name = "modifyButton";
            this.modifyButton.Size = new System.Drawing.Size(96, 24);
            this.modifyButton.TabIndex = 0;
            this.modifyButton.Text = "変更";
            this.modifyButton.Click += new System.EventHandler(this.ModifyButton_Click);
            // 
            // subButton
            // 
            this.subButton.Enabled = false;
            this.subButton.Location = new System.Drawing.Point(8, 32);
            this.subButton.Name = "subButton";
            this.subButton.Size = new System.Drawing.Size(96, 24);
            this.subButton.TabIndex = 1;
            this.subButton.Text = "背景色";
            this.subButton.Click += new System.EventHandler(this.SubButton_Click);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.modifyButton);
            this.buttonPanel.Controls.Add(this.subButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(112, 120);
            this.buttonPanel.TabIndex = 1;
            // 
            // previewLabel
            // 
            this.previewLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.previewLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Text = "サンプル 2006/01/01 12:00";
            this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // previewPanel
            // 
            this.previewPanel.Controls.Add(this.previewLabel);
            this.previewPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.previewPanel.Size = new System.Drawing.Size(360, 36);
            this.previewPanel.TabIndex = 2;
            // 
            // ColorListEditor
            // 
            this.Controls.Add(this.listView);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.previewPanel);
            this.Name = "ColorListEditor";
            this.Size = new System.Drawing.Size(360, 200);
            this.buttonPanel.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// 一覧の項目に対応する色の項目を探します。
        /// </summary>
        private ColorListEditor.ColorEntry FindEntry(System.Windows.Forms.ListViewItem item) {
            foreach (ColorListEditor.ColorEntry entry in this.entries) {
                if ((entry.Item == item)) {
                    return entry;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 背景色を変更します。文字色はそのままです。
        /// </summary>
        private void SubButton_Click(object sender, System.EventArgs args) {
            System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog();
            dialog.Color = this.previewLabel.BackColor;
            System.Windows.Forms.DialogResult result = dialog.ShowDialog(this);
            if ((result != System.Windows.Forms.DialogResult.OK)) {
                return;
            }
            this.previewLabel.BackColor = dialog.Color;
            this.FindEntry(this.listView.SelectedItems[0]).BackColor = dialog.Color;
        }
        
        public partial class ColorEntry {
            
            /// <summary>
            /// リストビューの項目を取得します。
            /// </summary>
            internal System.Windows.Forms.ListViewItem Item {
                get {
                    return this.item;
                }
            }
            
            /// <summary>
            /// 項目の背景色を取得または設定します。
            /// </summary>
            public System.Drawing.Color BackColor {
                get {
                    return this.sampleSubItem.BackColor;
                }
                set {
                    this.sampleSubItem.BackColor = value;
                    this.UpdateView();
                }
            }
            
            /// <summary>
            /// 項目の表示に使うフォントを取得します。
            /// </summary>
            public System.Drawing.Font Font {
                get {
                    return this.sampleSubItem.Font;
                }
            }
            
            /// <summary>
            /// 変更を一覧の表示に反映します。
            /// </summary>
            private void UpdateView() {
                if ((this.updateEnabled && (this.item.ListView != null))) {
                    this.item.ListView.Invalidate();
                }
            }
        }
    }
}
