using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace App.Dialogs {
	public partial class PathListControl {
    /// <summary>
    /// 一覧の文字列を取得または設定します。
    /// </summary>
    public string[] Paths
    {
      get
      {
        string[] paths = new string[this.m_InnerListBox.Items.Count];
        this.m_InnerListBox.Items.CopyTo(paths, 0);
        return paths;
      }
      set
      {
        this.m_InnerListBox.Items.Clear();
        this.m_InnerListBox.Items.AddRange(value);
      }
    }

    private void InvokeClear(EventArgs e) {
      if (this.m_clearEvent != null) {
        this.m_clearEvent(this, e);
      }
    }

    /// <summary>
    /// 入力した文字列を一覧の最後に加えます。追加の通知で取り消されたら加えません。
    /// </summary>
    private void AddClick(object sender, System.EventArgs e) {
      NewStringDialog nsdialog = new NewStringDialog(string.Empty);
      nsdialog.Title = this.DialogTitle;
      nsdialog.Prompt = this.DialogPrompt;
      nsdialog.Validator = this.m_validator;
      if (nsdialog.ShowDialog() != DialogResult.OK) {
        return;
      }

      SelectionEventArgs args = new SelectionEventArgs();
      if (this.m_addEvent != null) {
        this.m_addEvent(this, args);
      }
      if (args.Cancelled) {
        return;
      }
      this.m_InnerListBox.Items.Add(nsdialog.Input);
    }

    #region コンポーネント デザイナで生成されたコード
    private void InitializeComponent() {
      this.CapLabel = new System.Windows.Forms.Label();
      this.m_InnerListBox = new System.Windows.Forms.ListBox();
      this.AddButton = new System.Windows.Forms.Button();
      this.EditButton = new System.Windows.Forms.Button();
      this.DelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // CapLabel
      // 
      this.CapLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.CapLabel.Location = new System.Drawing.Point(0, 0);
      this.CapLabel.Name = "CapLabel";
      this.CapLabel.Size = new System.Drawing.Size(288, 24);
      this.CapLabel.TabIndex = 0;
      this.CapLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_InnerListBox
      // 
      this.m_InnerListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                  | System.Windows.Forms.AnchorStyles.Left) 
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_InnerListBox.IntegralHeight = false;
      this.m_InnerListBox.Location = new System.Drawing.Point(0, 24);
      this.m_InnerListBox.Name = "m_InnerListBox";
      this.m_InnerListBox.Size = new System.Drawing.Size(288, 152);
      this.m_InnerListBox.TabIndex = 1;
      // 
      // AddButton
      // 
      this.AddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.AddButton.Location = new System.Drawing.Point(296, 24);
      this.AddButton.Name = "AddButton";
      this.AddButton.Size = new System.Drawing.Size(72, 24);
      this.AddButton.TabIndex = 2;
      this.AddButton.Text = "追加";
      this.AddButton.Click += new System.EventHandler(this.AddClick);
      // 
      // EditButton
      // 
      this.EditButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.EditButton.Location = new System.Drawing.Point(296, 52);
      this.EditButton.Name = "EditButton";
      this.EditButton.Size = new System.Drawing.Size(72, 24);
      this.EditButton.TabIndex = 3;
      this.EditButton.Text = "編集";
      this.EditButton.Click += new System.EventHandler(this.EditClick);
      // 
      // DelButton
      // 
      this.DelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.DelButton.Location = new System.Drawing.Point(296, 80);
      this.DelButton.Name = "DelButton";
      this.DelButton.Size = new System.Drawing.Size(72, 24);
      this.DelButton.TabIndex = 4;
      this.DelButton.Text = "削除";
      this.DelButton.Click += new System.EventHandler(this.RemoveClick);
      // 
      // PathListControl
      // 
      this.Controls.Add(this.CapLabel);
      this.Controls.Add(this.m_InnerListBox);
      this.Controls.Add(this.AddButton);
      this.Controls.Add(this.EditButton);
      this.Controls.Add(this.DelButton);
      this.Name = "PathListControl";
      this.Size = new System.Drawing.Size(368, 176);
      this.ResumeLayout(false);
    }
    #endregion
	}
}
