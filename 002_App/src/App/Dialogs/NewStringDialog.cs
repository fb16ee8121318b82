/*
 * A modal prompt for one line of text, optionally seeded with a starting value, with a settable
 * title, prompt and validation callback. Input returns the text as typed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace App.Dialogs {
	public class NewStringDialog : System.Windows.Forms.Form {
    public delegate bool InputValidator(string NewString);
		private System.Windows.Forms.Label _ExpLabel;
    private System.Windows.Forms.TextBox _NewString;
    private System.Windows.Forms.Button CancelBtn;
    private System.Windows.Forms.Button OkButton;
    private System.ComponentModel.Container components;
    private InputValidator m_handler;
    public string Input
    {
      get
      {
        return this._NewString.Text;
      }
    }
    public string Title
    {
      set
      {
        this.Text = value;
      }
    }
    public string Prompt
    {
      set
      {
        this._ExpLabel.Text = value;
      }
    }
    public InputValidator Validator
    {
      set
      {
        this.m_handler = value;
      }
    }

		public NewStringDialog() {
			InitializeComponent();
    }
    public NewStringDialog(
        string defstring) : this() {
      this._NewString.Text = defstring;
    }

    /// <summary> 
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    protected override void Dispose( bool disposing ) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

    #region Windows フォーム デザイナで生成されたコード 
		private void InitializeComponent() {
      this._ExpLabel = new System.Windows.Forms.Label();
      this._NewString = new System.Windows.Forms.TextBox();
      this.CancelBtn = new System.Windows.Forms.Button();
      this.OkButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // _ExpLabel
      // 
      this._ExpLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this._ExpLabel.AutoSize = true;
      this._ExpLabel.Location = new System.Drawing.Point(16, 8);
      this._ExpLabel.Name = "label1";
      this._ExpLabel.Size = new System.Drawing.Size(246, 19);
      this._ExpLabel.TabIndex = 0;
      this._ExpLabel.Text = "追加する文字列を入力してください";
      // 
      // _NewString
      // 
      this._NewString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this._NewString.Location = new System.Drawing.Point(32, 32);
      this._NewString.Name = "_NewString";
      this._NewString.Size = new System.Drawing.Size(408, 23);
      this._NewString.TabIndex = 1;
      this._NewString.Text = "";
      // 
      // CancelBtn
      // 
      this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CancelBtn.Location = new System.Drawing.Point(352, 64);
      this.CancelBtn.Name = "_Cancel";
      this.CancelBtn.Size = new System.Drawing.Size(88, 24);
      this.CancelBtn.TabIndex = 7;
      this.CancelBtn.Text = "キャンセル";
      this.CancelBtn.Click += new System.EventHandler(this.OnCancel);
      // 
      // OkButton
      // 
      this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.OkButton.Location = new System.Drawing.Point(256, 64);
      this.OkButton.Name = "_OK";
      this.OkButton.Size = new System.Drawing.Size(88, 24);
      this.OkButton.TabIndex = 6;
      this.OkButton.Text = "OK";
      this.OkButton.Click += new System.EventHandler(this.OnOK);
      // 
      // NewStringDialog
      // 
      this.AcceptButton = this.OkButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
      this.CancelButton = this.CancelBtn;
      this.ClientSize = new System.Drawing.Size(448, 93);
      this.Controls.Add(this.CancelBtn);
      this.Controls.Add(this.OkButton);
      this.Controls.Add(this._NewString);
      this.Controls.Add(this._ExpLabel);
      this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "NewStringDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "NewStringDialog";
      this.ResumeLayout(false);

    }
		#endregion

    /// <summary>
    /// OK closes the dialog only for text that is not blank and that the validator, when set,
    /// accepts. Otherwise the dialog stays open with no message.
    /// </summary>
    private void OnOK(object sender, System.EventArgs e) {
      if (this._NewString.Text.Trim().Length == 0) {
        return;
      }

      // The validator gets the untrimmed text, so leading and trailing spaces reach both it and
      // Input.
      if (this.m_handler != null
          && !this.m_handler(
          this._NewString.Text)) {
        return;
      }
      // OkButton has no DialogResult of its own, so this assignment is what closes the form.
      this.DialogResult = DialogResult.OK;
    }

    private void OnCancel(object sender, System.EventArgs e) {
      this.DialogResult = DialogResult.Cancel;
    }
	}
}
