/*
 * Lets the user keep a list of external tools, each with a menu name, a program path and
 * arguments. The Tools setter fills the list view with ToolListItem rows, and the getter rebuilds
 * ToolEntry objects from those rows in display order. Selecting a row copies its values into the
 * name, path and argument boxes. Add builds a new row from those boxes, and the up, down and
 * remove buttons rearrange rows. Icons for both the rows and the preview picture box come from the
 * program file through IconExtractor.
 */
namespace App.Dialogs2 {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 外部ツールを設定します
    /// </summary>
    public partial class ExternalToolEditor : System.Windows.Forms.UserControl {
        
        /// <summary>
        /// オプションの TextBox
        /// </summary>
        public System.Windows.Forms.TextBox ArgumentsBox;
        
        /// <summary>
        /// "オプション"ラベル
        /// </summary>
        private System.Windows.Forms.Label argumentsLabel;
        
        /// <summary>
        /// プログラムの TextBox
        /// </summary>
        public System.Windows.Forms.TextBox ProgramPathBox;
        
        /// <summary>
        /// 実行ファイルアイコン表示コントロール
        /// </summary>
        private System.Windows.Forms.PictureBox iconPictureBox;
        
        /// <summary>
        /// "プログラム"ラベル
        /// </summary>
        private System.Windows.Forms.Label programPathLabel;
        
        /// <summary>
        /// "参照"ボタン
        /// </summary>
        public System.Windows.Forms.Button BrowseButton;
        
        /// <summary>
        /// メニュー名の TextBox
        /// </summary>
        public System.Windows.Forms.TextBox NameBox;
        
        /// <summary>
        /// "名前"ラベル
        /// </summary>
        private System.Windows.Forms.Label nameLabel;
        
        /// <summary>
        /// "削除"ボタン
        /// </summary>
        private System.Windows.Forms.Button removeButton;
        
        /// <summary>
        /// "追加"ボタン
        /// </summary>
        private System.Windows.Forms.Button addButton;
        
        /// <summary>
        /// "↓"ボタン
        /// </summary>
        private System.Windows.Forms.Button downButton;
        
        /// <summary>
        /// "↑"ボタン
        /// </summary>
        private System.Windows.Forms.Button upButton;
        
        /// <summary>
        /// "外部ツールの登録と設定を行ないます"ラベル
        /// </summary>
        private System.Windows.Forms.Label descriptionLabel;
        
        /// <summary>
        /// リストビューイメージ
        /// </summary>
        private System.Windows.Forms.ImageList iconImageList;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// メニュー名桁
        /// </summary>
        private System.Windows.Forms.ColumnHeader nameColumn;
        
        /// <summary>
        /// プログラムファイル桁
        /// </summary>
        private System.Windows.Forms.ColumnHeader programPathColumn;
        
        /// <summary>
        /// 登録しているデータの一覧
        /// </summary>
        private System.Windows.Forms.ListView toolListView;
        
        /// <summary>
        /// オプション桁
        /// </summary>
        private System.Windows.Forms.ColumnHeader argumentsColumn;
        
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ArgumentsBox = new System.Windows.Forms.TextBox();
            this.argumentsLabel = new System.Windows.Forms.Label();
            this.ProgramPathBox = new System.Windows.Forms.TextBox();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.programPathLabel = new System.Windows.Forms.Label();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.NameBox = new System.Windows.Forms.TextBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.toolListView = new System.Windows.Forms.ListView();
            this.removeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.iconImageList = new System.Windows.Forms.ImageList(this.components);
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.programPathColumn = new System.Windows.Forms.ColumnHeader();
            this.argumentsColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // _OptionText
            // 
            this.ArgumentsBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ArgumentsBox.Location = new System.Drawing.Point(120, 296);
            this.ArgumentsBox.Name = "_OptionText";
            this.ArgumentsBox.Size = new System.Drawing.Size(416, 23);
            this.ArgumentsBox.TabIndex = 0;
            this.ArgumentsBox.Text = "\"%1\"";
            // 
            // _OptionLabel
            // 
            this.argumentsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.argumentsLabel.Location = new System.Drawing.Point(0, 296);
            this.argumentsLabel.Name = "_OptionLabel";
            this.argumentsLabel.Size = new System.Drawing.Size(112, 24);
            this.argumentsLabel.TabIndex = 0;
            this.argumentsLabel.Text = "オプション";
            this.argumentsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _ProgramText
            // 
            this.ProgramPathBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgramPathBox.Location = new System.Drawing.Point(120, 264);
            this.ProgramPathBox.Name = "_ProgramText";
            this.ProgramPathBox.Size = new System.Drawing.Size(352, 23);
            this.ProgramPathBox.TabIndex = 0;
            this.ProgramPathBox.Text = "";
            this.ProgramPathBox.TextChanged += new System.EventHandler(this.ProgramPathBox_TextChanged);
            // 
            // _AppIcon
            // 
            this.iconPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.iconPictureBox.Location = new System.Drawing.Point(96, 264);
            this.iconPictureBox.Name = "_AppIcon";
            this.iconPictureBox.Size = new System.Drawing.Size(24, 24);
            this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.iconPictureBox.TabIndex = 1;
            this.iconPictureBox.TabStop = false;
            // 
            // _ProgramLabel
            // 
            this.programPathLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.programPathLabel.Location = new System.Drawing.Point(0, 264);
            this.programPathLabel.Name = "_ProgramLabel";
            this.programPathLabel.Size = new System.Drawing.Size(88, 24);
            this.programPathLabel.TabIndex = 0;
            this.programPathLabel.Text = "プログラム";
            this.programPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _ProgramSelect
            // 
            this.BrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BrowseButton.Location = new System.Drawing.Point(480, 264);
            this.BrowseButton.Name = "_ProgramSelect";
            this.BrowseButton.Size = new System.Drawing.Size(56, 24);
            this.BrowseButton.TabIndex = 0;
            this.BrowseButton.Text = "参照";
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // _NameText
            // 
            this.NameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NameBox.Location = new System.Drawing.Point(120, 232);
            this.NameBox.Name = "_NameText";
            this.NameBox.Size = new System.Drawing.Size(416, 23);
            this.NameBox.TabIndex = 0;
            this.NameBox.Text = "";
            // 
            // _NameLabel
            // 
            this.nameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nameLabel.Location = new System.Drawing.Point(0, 232);
            this.nameLabel.Name = "_NameLabel";
            this.nameLabel.Size = new System.Drawing.Size(112, 24);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "名前";
            this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _DataList
            // 
            this.toolListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.nameColumn,
                        this.programPathColumn,
                        this.argumentsColumn});
            this.toolListView.FullRowSelect = true;
            this.toolListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.toolListView.LabelEdit = true;
            this.toolListView.Location = new System.Drawing.Point(0, 24);
            this.toolListView.Name = "_DataList";
            this.toolListView.Size = new System.Drawing.Size(536, 200);
            this.toolListView.SmallImageList = this.iconImageList;
            this.toolListView.TabIndex = 5;
            this.toolListView.View = System.Windows.Forms.View.Details;
            this.toolListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ToolListView_AfterLabelEdit);
            this.toolListView.SelectedIndexChanged += new System.EventHandler(this.ToolListView_SelectedIndexChanged);
            // 
            // _RemoveString
            // 
            this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.removeButton.Location = new System.Drawing.Point(464, 0);
            this.removeButton.Name = "_RemoveString";
            this.removeButton.Size = new System.Drawing.Size(72, 24);
            this.removeButton.TabIndex = 19;
            this.removeButton.Text = "削除";
            this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // _AddString
            // 
            this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.addButton.Location = new System.Drawing.Point(392, 0);
            this.addButton.Name = "_AddString";
            this.addButton.Size = new System.Drawing.Size(72, 24);
            this.addButton.TabIndex = 18;
            this.addButton.Text = "追加";
            this.addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // _Down
            // 
            this.downButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.downButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.downButton.Location = new System.Drawing.Point(536, 48);
            this.downButton.Name = "_Down";
            this.downButton.Size = new System.Drawing.Size(24, 24);
            this.downButton.TabIndex = 24;
            this.downButton.Text = "↓";
            this.downButton.Click += new System.EventHandler(this.DownButton_Click);
            // 
            // _Up
            // 
            this.upButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.upButton.Location = new System.Drawing.Point(536, 24);
            this.upButton.Name = "_Up";
            this.upButton.Size = new System.Drawing.Size(24, 24);
            this.upButton.TabIndex = 23;
            this.upButton.Text = "↑";
            this.upButton.Click += new System.EventHandler(this.UpButton_Click);
            // 
            // label1
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(0, 0);
            this.descriptionLabel.Name = "label1";
            this.descriptionLabel.Size = new System.Drawing.Size(424, 24);
            this.descriptionLabel.TabIndex = 25;
            this.descriptionLabel.Text = "外部ツールの登録と設定を行ないます";
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ToolImages
            // 
            this.iconImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.iconImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.iconImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // RecordedNameHeader
            // 
            this.nameColumn.Text = "メニュー名";
            this.nameColumn.Width = 163;
            // 
            // RecordedPathHeader
            // 
            this.programPathColumn.Text = "プログラムファイル";
            this.programPathColumn.Width = 281;
            // 
            // RecordedOptionHeader
            // 
            this.argumentsColumn.Text = "オプション";
            this.argumentsColumn.Width = 88;
            // 
            // ExtToolSetting
            // 
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.toolListView);
            this.Controls.Add(this.NameBox);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.programPathLabel);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.ProgramPathBox);
            this.Controls.Add(this.BrowseButton);
            this.Controls.Add(this.ArgumentsBox);
            this.Controls.Add(this.argumentsLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", ((float)(12F)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Name = "ExtToolSetting";
            this.Size = new System.Drawing.Size(560, 320);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Lays out the controls; the list starts empty until Tools is set.
        /// </summary>
        public ExternalToolEditor() {
            // This creates the list view and binds the image list that ShowProgramIcon appends to,
            // so it has to run before Tools is set.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// 登録されている外部ツールを取得または設定します。
        /// </summary>
        public App.Config.ToolEntry[] Tools {
            // Builds a new array in display order, so the order set with the up and down buttons
            // is the saved order.
            get {
                // One slot per row, so an empty list yields an empty array rather than null.
                App.Config.ToolEntry[] tools = new App.Config.ToolEntry[this.toolListView.Items.Count];
                for (int i = 0; (i < tools.Length); i = (i + 1)) {
                    // Every row is cast to ToolListItem, which holds because only the Tools setter
                    // and AddButton_Click add rows, and both add ToolListItem.
                    ExternalToolEditor.ToolListItem item = ((ExternalToolEditor.ToolListItem)(this.toolListView.Items[i]));
                    // The list item's text is used as the tool name, so a name renamed in place is
                    // kept.
                    tools[i] = new App.Config.ToolEntry(item.Text, item.ProgramPath, item.Arguments);
                }
                return tools;
            }
            set {
                // A null array leaves the list unchanged.
                if ((value == null)) {
                    return;
                }
                ExternalToolEditor.ToolListItem item;
                // Items are appended, never replaced, so the list should be empty before this is
                // set.
                foreach (App.Config.ToolEntry tool in value) 
                {
                    item = new ExternalToolEditor.ToolListItem(tool.Name, tool.ProgramPath, tool.Arguments);
                    this.toolListView.Items.Add(item);
                    // ShowProgramIcon runs after Add, once the item belongs to the list view.
                    item.ShowProgramIcon();
                }
            }
        }
        
        private void BrowseButton_Click(object sender, System.EventArgs args) {
            System.Windows.Forms.OpenFileDialog dialog;
            // The using block disposes the dialog once the chosen path has been copied out.
            using (dialog = new System.Windows.Forms.OpenFileDialog()) {
                // The current program path is used as the starting folder, even though it may name
                // a file rather than a folder.
                dialog.InitialDirectory = this.ProgramPathBox.Text;
                dialog.Filter = "プログラムファイル(*.exe)|*.exe";
                // Cancelling leaves the path box unchanged.
                if ((dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)) {
                    return;
                }
                // Setting the text raises TextChanged, which refreshes the icon preview through
                // ProgramPathBox_TextChanged.
                this.ProgramPathBox.Text = dialog.FileName;
            }
        }
        
        /// <summary>
        /// This runs on every change of the path box, whether typed, chosen in the dialog or copied
        /// from a selected row.
        /// </summary>
        private void ProgramPathBox_TextChanged(object sender, System.EventArgs args) {
            // The icon is only updated for a path that exists; otherwise the previous icon stays.
            if (System.IO.File.Exists(this.ProgramPathBox.Text)) {
                // Takes the icon at index 0 of the chosen file.
                System.Drawing.Icon icon = new App.Icons.IconExtractor(this.ProgramPathBox.Text).ExtractIcon(0);
                // A program without an icon shows none.
                this.iconPictureBox.Image = (icon == null) ? null : icon.ToBitmap();
            }
        }
        
        private void ToolListView_SelectedIndexChanged(object sender, System.EventArgs args) {
            // Deselecting clears nothing, so the edit boxes keep the last selection's values.
            if ((this.toolListView.SelectedItems.Count == 0)) {
                return;
            }
            // When several rows are selected, only the first one's values are shown.
            ExternalToolEditor.ToolListItem item = ((ExternalToolEditor.ToolListItem)(this.toolListView.SelectedItems[0]));
            this.NameBox.Text = item.Text;
            // Setting the path here also refreshes the icon preview when the path names an
            // existing file.
            this.ProgramPathBox.Text = item.ProgramPath;
            this.ArgumentsBox.Text = item.Arguments;
        }
        
        private void AddButton_Click(object sender, System.EventArgs args) {
            // A tool needs both a name and a program path; arguments may be empty.
            if (((this.NameBox.Text.Length == 0) 
                        || (this.ProgramPathBox.Text.Length == 0))) {
                return;
            }
            // The three box values are taken as they are, so the same name may be added more than
            // once.
            ExternalToolEditor.ToolListItem item = new ExternalToolEditor.ToolListItem(this.NameBox.Text, this.ProgramPathBox.Text, this.ArgumentsBox.Text);
            // The new row is always appended at the end, whatever is currently selected.
            this.toolListView.Items.Add(item);
            item.ShowProgramIcon();
        }
        
        private void RemoveButton_Click(object sender, System.EventArgs args) {
            // Copies the selection first, because removing items while enumerating SelectedItems
            // would change the collection being walked.
            System.Collections.ArrayList selected = new System.Collections.ArrayList(this.toolListView.SelectedItems);
            foreach (System.Windows.Forms.ListViewItem item in selected) {
                this.toolListView.Items.Remove(item);
            }
        }
        
        /// <summary>
        /// Moves each selected item up one place and stops altogether once a selected item is
        /// already at the top.
        /// </summary>
        private void UpButton_Click(object sender, System.EventArgs args) {
            // With nothing selected, there is nothing to move.
            if ((this.toolListView.SelectedItems.Count == 0)) {
                return;
            }
            // Scanning from the top means an item moved to i-1 has already been passed, so it is
            // not moved a second time.
            for (int i = 0; (i < this.toolListView.Items.Count); i = (i + 1)) {
                ExternalToolEditor.ToolListItem item = ((ExternalToolEditor.ToolListItem)(this.toolListView.Items[i]));
                if (item.Selected) {
                    // Returning here also leaves any later selected rows where they are. For
                    // example, with rows A,B,C,D and A and C selected, nothing moves.
                    if ((item.Index == 0)) {
                        return;
                    }
                    // For example, with rows A,B,C,D and B and D selected, B moves to 0 giving
                    // B,A,C,D, the scan passes A and C, and then D moves to 2, giving B,A,D,C.
                    int newIndex = (item.Index - 1);
                    // newIndex is taken before Remove, because a removed item no longer reports a
                    // position in the list.
                    item.Remove();
                    this.toolListView.Items.Insert(newIndex, item);
                    // Remove and Insert clear the selection, so it is set again.
                    item.Selected = true;
                }
            }
        }
        
        /// <summary>
        /// Mirror of UpButton_Click: the scan runs from the bottom so an item moved to i+1 is not
        /// visited again.
        /// </summary>
        private void DownButton_Click(object sender, System.EventArgs args) {
            if ((this.toolListView.SelectedItems.Count == 0)) {
                return;
            }
            for (int i = (this.toolListView.Items.Count - 1); (0 <= i); i = (i - 1)) {
                ExternalToolEditor.ToolListItem item = ((ExternalToolEditor.ToolListItem)(this.toolListView.Items[i]));
                if (item.Selected) {
                    // A selected row that is already last stops the whole move, just as the top
                    // row does in UpButton_Click.
                    if ((item.Index == (this.toolListView.Items.Count - 1))) {
                        return;
                    }
                    // For example, with rows A,B,C,D and A and C selected, C moves to 3 giving
                    // A,B,D,C, and then A moves to 1, giving B,A,D,C.
                    int newIndex = (item.Index + 1);
                    item.Remove();
                    this.toolListView.Items.Insert(newIndex, item);
                    // As in UpButton_Click, the selection is restored after Remove and Insert.
                    item.Selected = true;
                }
            }
        }
        
        private void ToolListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs args) {
            // Label is null when the edit is dropped unchanged; an empty name is refused, so every
            // tool keeps a non-empty name.
            if (((args.Label == null) 
                        || (args.Label.Length == 0))) {
                // Cancelling keeps the previous text, which the Tools getter later reads as the
                // tool's name.
                args.CancelEdit = true;
            }
        }
        
        private partial class ToolListItem : System.Windows.Forms.ListViewItem {
            
            /// <summary>
            /// Path and arguments are held both in these fields and in the subitems. The Tools
            /// getter reads only the fields, so changing a subitem's text would not change the
            /// saved values.
            /// </summary>
            private string programPath;
            
            private string arguments;
            
            public string ProgramPath {
                get {
                    return this.programPath;
                }
            }
            
            /// <summary>
            /// The subitems are added in the order of the path and arguments columns.
            /// </summary>
            public ToolListItem(string name, string programPath, string arguments) {
                // The item text fills the first column. In-place label editing changes it, and the
                // Tools getter reads it as the name.
                this.Text = name;
                this.programPath = programPath;
                this.arguments = arguments;
                this.SubItems.Add(this.programPath);
                this.SubItems.Add(this.arguments);
            }
        }
    }
}
