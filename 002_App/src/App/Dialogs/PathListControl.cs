/*
 * A user control that holds a list box of strings with buttons to add, edit and remove entries.
 * The dialog title and prompt it keeps are passed to NewStringDialog when an entry is edited.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace App.Dialogs {
	public partial class PathListControl : System.Windows.Forms.UserControl {
    public delegate void ItemChangedHandler(object sender, SelectionEventArgs e);
    public class SelectionEventArgs : EventArgs {
      public bool Cancelled;
      public SelectionEventArgs() {
        this.Cancelled = false;
      }
    }
    private ItemChangedHandler m_addEvent;
    private System.EventHandler m_clearEvent;
    private System.Windows.Forms.Button AddButton;
    private System.Windows.Forms.Button DelButton;
    private System.Windows.Forms.ListBox m_InnerListBox;
		private System.ComponentModel.Container components;
    private string m_title = string.Empty;
    public string DialogTitle
    {
      get
      {
        return this.m_title;
      }
      set
      {
        this.m_title = value;
      }
    }
    private System.Windows.Forms.Button EditButton;
    private System.Windows.Forms.Label CapLabel;
    private string m_caption = string.Empty;
    private NewStringDialog.InputValidator m_validator;
    public string DialogPrompt
    {
      get
      {
        return this.m_caption;
      }
      set
      {
        this.m_caption = value;
      }
    }

    public PathListControl() {
      InitializeComponent();
    }

    /// <summary> 
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

 
    /// <summary>
    /// Nothing happens without a selection. After the selected entry is removed, the clear
    /// notification is raised through InvokeClear.
    /// </summary>
    private void RemoveClick(object sender, System.EventArgs e) {
      if (this.m_InnerListBox.SelectedItem != null)
      {
        m_InnerListBox.Items.Remove(
            this.m_InnerListBox.SelectedItem
            );
        this.InvokeClear(EventArgs.Empty);
      }
    }

    private void EditClick(object sender, System.EventArgs e) {
      if (this.m_InnerListBox.SelectedItem == null) {
        return;
      }

      // Items are cast to string, so the list must hold only strings. The dialog is disposed when
      // the block ends.
      using (NewStringDialog nsdialog = new NewStringDialog(
        (string)this.m_InnerListBox.SelectedItem
        ))
      {
        nsdialog.Title = this.DialogTitle;
        nsdialog.Prompt = this.DialogPrompt;
        // Cancel or closing the dialog leaves the entry unchanged.
        if (nsdialog.ShowDialog() != DialogResult.OK)
        {
		      return;
        }

        // The edited text replaces the entry at the same index, so it keeps its position in the
        // list.
        m_InnerListBox.Items[m_InnerListBox.SelectedIndex]
            = nsdialog.Input;
      }
    }
	}
}
