/*
 * Edits the list of upload permission rules: each ListView row shows a rule path and its
 * permission, and rows can be added, edited, reordered and removed. The Permissions setter copies
 * the given entries and rebuilds the rows. The getter builds fresh entries from the rows as they
 * stand, so label edits, dialog changes and moves reach the caller. The entries field only feeds
 * RefreshList.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Ui
{
	/// <summary>
	/// アップロード時に属性の変更を行う情報の編集 UI を表します。
	/// </summary>
	public class PermissionListControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// A row keeps the rule it shows, so the permission dialog can edit that rule in place.
		/// </summary>
		private class PermissionListItem : ListViewItem
		{
			public readonly Rules.PermissionEntry permission;

			public PermissionListItem(Rules.PermissionEntry _opt)
			{
				permission = _opt;
				this.Text = _opt.Path;
				this.SubItems.Add(FormatPermissions());
			}
			public void RefreshSubItems()
			{
				// ListView keeps the row text in its first subitem, so clearing the subitems also
				// clears Text; saving and restoring it keeps the path.
				string txt = this.Text;

				this.SubItems.Clear();
				this.Text = txt;

				this.SubItems.Add(FormatPermissions());
			}
			protected string FormatPermissions()
			{
				if (Options.Current.UnixStyle)
				{
					return permission.Permission.PermissionCode;
				}


				// Starts from nine dashes and sets r, w and x for owner, group and other. With
				// read and write for the owner and read for group and other, the result is
				// rw-r--r--.
				char[] code = (new String('-', 9)).ToCharArray();

				if ((permission.Permission.User & MELVALOR.IO.FilePermissions.Read) != 0) code[0] = 'r';
				if ((permission.Permission.User & MELVALOR.IO.FilePermissions.Write) != 0) code[1] = 'w';
				if ((permission.Permission.User & MELVALOR.IO.FilePermissions.Execute) != 0) code[2] = 'x';

				if ((permission.Permission.Group & MELVALOR.IO.FilePermissions.Read) != 0) code[3] = 'r';
				if ((permission.Permission.Group & MELVALOR.IO.FilePermissions.Write) != 0) code[4] = 'w';
				if ((permission.Permission.Group & MELVALOR.IO.FilePermissions.Execute) != 0) code[5] = 'x';

				if ((permission.Permission.Other & MELVALOR.IO.FilePermissions.Read) != 0) code[6] = 'r';
				if ((permission.Permission.Other & MELVALOR.IO.FilePermissions.Write) != 0) code[7] = 'w';
				if ((permission.Permission.Other & MELVALOR.IO.FilePermissions.Execute) != 0) code[8] = 'x';

				return new String(code);
			}
		}

		private Button removeButton;
		private Button addButton;
		private Label controlLabel;
		private ListView list;
		private ColumnHeader pathColumn;
		private ColumnHeader permissionColumn;
		private Button upButton;
		private Button downButton;
		/// <summary>
		/// 変更候補のパーミッションの一覧を取得／設定します。
		/// </summary>
		public Rules.PermissionEntry[] Permissions
		{
			get
			{
				ArrayList v = new ArrayList();

				// The path comes from the row text, which may have been relabelled, not from the
				// stored entry.
				foreach (PermissionListItem item in list.Items)
					v.Add(new Rules.PermissionEntry(item.Text, item.permission.Permission.PermissionCode));

				return (Rules.PermissionEntry[])(v.ToArray(typeof(Rules.PermissionEntry)));
			}
			set
			{
				// The entries are copied into a new list, so the caller's array is not what
				// RefreshList reads.
				this.entries = new ArrayList(value);
				this.RefreshList();
			}
		}
		private System.ComponentModel.Container components = null;
		private System.Collections.ArrayList entries;

		/// <summary>
		/// アップロード時に属性の変更を行うファイルの情報の編集 UI を初期化します。
		/// </summary>
		public PermissionListControl()
		{
			this.InitializeComponent();

			this.entries = new ArrayList();
		}

		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose(bool _dispose)
		{
			if (_dispose)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(_dispose);
		}
		private void InitializeComponent()
		{
			this.removeButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.controlLabel = new System.Windows.Forms.Label();
			this.list = new System.Windows.Forms.ListView();
			this.pathColumn = new System.Windows.Forms.ColumnHeader();
			this.permissionColumn = new System.Windows.Forms.ColumnHeader();
			this.upButton = new System.Windows.Forms.Button();
			this.downButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _RemoveString
			// 
			this.removeButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(552, 16);
			this.removeButton.Name = "_RemoveString";
			this.removeButton.Size = new System.Drawing.Size(72, 24);
			this.removeButton.TabIndex = 17;
			this.removeButton.Text = "削除";
			this.removeButton.Click += new System.EventHandler(this.OnRemoveClick);
			// 
			// _AddString
			// 
			this.addButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(480, 16);
			this.addButton.Name = "_AddString";
			this.addButton.Size = new System.Drawing.Size(72, 24);
			this.addButton.TabIndex = 16;
			this.addButton.Text = "追加";
			this.addButton.Click += new System.EventHandler(this.OnAddClick);
			// 
			// _ControlLabel
			// 
			this.controlLabel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.controlLabel.Location = new System.Drawing.Point(0, 0);
			this.controlLabel.Name = "_ControlLabel";
			this.controlLabel.Size = new System.Drawing.Size(552, 24);
			this.controlLabel.TabIndex = 19;
			this.controlLabel.Text = "アップロード時に属性の自動変更を行います。";
			this.controlLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _List
			// 
			this.list.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				 this.pathColumn,
																				 this.permissionColumn});
			this.list.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.list.FullRowSelect = true;
			this.list.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.list.HideSelection = false;
			this.list.LabelEdit = true;
			this.list.Location = new System.Drawing.Point(16, 40);
			this.list.Name = "_List";
			this.list.Size = new System.Drawing.Size(584, 344);
			this.list.TabIndex = 20;
			this.list.View = System.Windows.Forms.View.Details;
			this.list.Resize += new System.EventHandler(this.OnListResize);
			this.list.DoubleClick += new System.EventHandler(this.OnListDoubleClick);
			this.list.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnAfterLabelEdit);
			// 
			// ColumnHeader1
			// 
			this.pathColumn.Text = "ファイル／フォルダ名またはフルパス";
			this.pathColumn.Width = 480;
			// 
			// ColumnHeader2
			// 
			this.permissionColumn.Text = "変更する属性";
			this.permissionColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.permissionColumn.Width = 98;
			// 
			// _Up
			// 
			this.upButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.upButton.Location = new System.Drawing.Point(600, 56);
			this.upButton.Name = "_Up";
			this.upButton.Size = new System.Drawing.Size(24, 24);
			this.upButton.TabIndex = 21;
			this.upButton.Text = "↑";
			this.upButton.Click += new System.EventHandler(this.OnUpClick);
			// 
			// _Down
			// 
			this.downButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.downButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.downButton.Location = new System.Drawing.Point(600, 80);
			this.downButton.Name = "_Down";
			this.downButton.Size = new System.Drawing.Size(24, 24);
			this.downButton.TabIndex = 22;
			this.downButton.Text = "↓";
			this.downButton.Click += new System.EventHandler(this.OnDownClick);
			// 
			// ChangePermissionList
			// 
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.list);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.controlLabel);
			this.Name = "ChangePermissionList";
			this.Size = new System.Drawing.Size(624, 384);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// 変更候補のパーミッションの一覧を再描画します。
		/// </summary>
		public void RefreshList()
		{
			// Rows are rebuilt only from entries, so rows added, removed or moved since the last
			// set are dropped.
			this.list.Items.Clear();

			foreach (Rules.PermissionEntry option in this.entries)
				this.list.Items.Add(new PermissionListItem(option));
		}
		private void OnListResize(object _s, System.EventArgs _e)
		{ this.pathColumn.Width = this.list.Width - this.permissionColumn.Width - 5; }
		private void OnAddClick(object _s, System.EventArgs _e)
		{
			// New rows start as path *.* with permission 644 and go straight into label editing.
			PermissionListItem add = new PermissionListItem(new Rules.PermissionEntry("*.*", "644"));
			this.list.Items.Add(add);
			add.Selected = true;
			add.BeginEdit();
		}		
		private void OnListDoubleClick(object _s, System.EventArgs _e)
		{
			// Only a single selection opens the dialog. The dialog result is written into the
			// row's own PermissionEntry, so the row is refreshed afterwards.
			if (this.list.SelectedItems.Count != 1) return;

			PermissionListItem select = (PermissionListItem)(this.list.SelectedItems[0]);

			using (PermissionDialog dlg = new PermissionDialog())
			{
				dlg.Permissions = new MELVALOR.IO.Permission[] { select.permission.Permission };
				if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

				select.permission.Permission = dlg.Permissions[0];
			}
			select.RefreshSubItems();
		}
		private void OnRemoveClick(object _s, System.EventArgs _e)
		{
			if (this.list.SelectedItems.Count == 0) return;

			// Every selected row is deleted after Yes; the change reaches callers only through the
			// Permissions getter.
			System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(this, "選択している情報を削除します。", "削除の確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information);
			if (result != System.Windows.Forms.DialogResult.Yes) return;

			foreach (PermissionListItem select in this.list.SelectedItems)
				this.list.Items.Remove(select);
		}
		private void OnAfterLabelEdit(object _s, System.Windows.Forms.LabelEditEventArgs _e)
		{
			// A null label or an empty one cancels the edit and keeps the previous text.
			if (_e.Label == null || _e.Label.Length == 0)
			{
				_e.CancelEdit = true;
				return;
			}

			// Windows separators become the Unix one, and a path containing a separator is made to
			// start with one.
			string str = _e.Label.Replace(PathConstants.WindowsSeparator, PathConstants.UnixSeparator);

			if (str.IndexOf(PathConstants.UnixSeparator) != -1 && str[0] != PathConstants.UnixSeparator)
				str = PathConstants.UnixSeparator + str;

			// When normalising changed the text, the row text is set directly and the edit is
			// cancelled, so the raw label does not replace it.
			if (!_e.Label.Equals(str))
			{
				this.list.Items[_e.Item].Text = str;
				_e.CancelEdit = true;
			}
		}
		private void OnUpClick(object _s, System.EventArgs _e)
		{
			if (this.list.SelectedItems.Count == 0) return;

			// Scanning from the top, the first selected row met is the highest; if it is already
			// first, the method returns and no row moves. Otherwise each selected row moves up
			// one, so selected rows 2 and 3 become 1 and 2.
			for (int loop = 0; loop < this.list.Items.Count; loop++)
			{
				PermissionListItem item = (PermissionListItem)(this.list.Items[loop]);

				if (!item.Selected) continue;

				if (item.Index == 0) return;

				int to = item.Index - 1;
				item.Remove();
				this.list.Items.Insert(to, item);
				// The row is selected again after being re-inserted, so it stays selected.
				item.Selected = true;
			}
		}
		private void OnDownClick(object _s, System.EventArgs _e)
		{
			if (this.list.SelectedItems.Count == 0) return;

			// Mirror of OnUpClick: scanning from the bottom, a selected last row stops the whole
			// move, and otherwise each selected row moves down one.
			for (int loop = this.list.Items.Count - 1; 0 <= loop; loop--)
			{
				PermissionListItem item = (PermissionListItem)(this.list.Items[loop]);

				if (!item.Selected) continue;

				if (item.Index == this.list.Items.Count - 1) return;

				int to = item.Index + 1;
				item.Remove();
				this.list.Items.Insert(to, item);
				item.Selected = true;
			}
		}
	}
}
