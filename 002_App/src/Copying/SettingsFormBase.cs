namespace Copying {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// ページを切り替えて設定を編集し、ＯＫで保存するダイアログの基本クラスです。
    /// </summary>
    internal class SettingsFormBase : System.Windows.Forms.Form {
        
        private System.Windows.Forms.TabControl pageTabControl;
        
        private ThemedButton okButton;
        
        private ThemedButton cancelButton;
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public SettingsFormBase() {
            this.InitializeComponent();
        }
        
        private void InitializeComponent() {
            this.pageTabControl = new System.Windows.Forms.TabControl();
            this.okButton = new ThemedButton();
            this.cancelButton = new ThemedButton();
            this.SuspendLayout();
            // 
            // pageTabControl
            // 
            this.pageTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pageTabControl.Location = new System.Drawing.Point(8, 8);
            this.pageTabControl.Name = "pageTabControl";
            this.pageTabControl.Size = new System.Drawing.Size(624, 440);
            this.pageTabControl.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(448, 456);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 28);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "ＯＫ";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(544, 456);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 28);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            // 
            // SettingsFormBase
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(640, 492);
            this.Controls.Add(this.pageTabControl);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsFormBase";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// ページを追加します。ページはタブの中いっぱいに広がります。
        /// </summary>
        protected void AddPage(string title, System.Windows.Forms.Control page) {
            System.Windows.Forms.TabPage tab = new System.Windows.Forms.TabPage(title);
            page.Dock = System.Windows.Forms.DockStyle.Fill;
            tab.Controls.Add(page);
            this.pageTabControl.TabPages.Add(tab);
        }
        
        /// <summary>
        /// ＯＫで閉じる前に呼ばれます。Cancel を true にすると閉じません。
        /// </summary>
        protected virtual void ValidateClosing(System.ComponentModel.CancelEventArgs e) {
        }
        
        /// <summary>
        /// ＯＫで閉じるときに、入力を設定へ書き込みます。
        /// </summary>
        protected virtual void SaveSettings(System.EventArgs e) {
        }
        
        /// <summary>
        /// フォームが初めて表示されたときに呼ばれます。
        /// </summary>
        protected virtual void OnFormShown(System.EventArgs e) {
        }
        
        protected override void OnShown(System.EventArgs e) {
            base.OnShown(e);
            this.OnFormShown(e);
        }
        
        private void OkButton_Click(object sender, System.EventArgs args) {
            System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
            this.ValidateClosing(e);
            if (e.Cancel) {
                return;
            }
            this.SaveSettings(System.EventArgs.Empty);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}
