/*
 * Shows a tree of ListItem objects as a flat list. The rows of an expanded item's children are
 * inserted right after its own row with one more indent, recursively. Hiding removes those rows
 * depth-first. Every batch change is wrapped in SuspendDrawing and ResumeDrawing, which nest
 * through a counter so that only the outermost pair calls BeginUpdate and EndUpdate. Subclasses
 * fill row text in UpdateRow and react in ApplyNodeImage, and label edits are rewrapped into
 * StartedArgs and FailedArgs so subclasses can cancel them.
 */
using System;
using System.Windows.Forms;

namespace App.Items
{
	/// <summary>
	/// 子項目を持つ項目（<see cref="ListItem"/>）を、展開した順に字下げして並べるリストビューです。
	/// </summary>
	public partial class ExtendedListView : ListView
	{
		/// <summary>
		/// SuspendDrawing と ResumeDrawing の入れ子の深さ
		/// </summary>
		private int updateDepth;

		/// <summary>
		/// ListViewの設定（.Netが自動生成する部分以外の設定）
		/// </summary>
		protected void InitializeListView()
		{
			this.View = View.Details;
			this.FullRowSelect = true;
			this.HideSelection = false;
			this.LabelEdit = true;
			this.AllowDrop = true;
		}

		/// <summary>
		/// 指定した位置の項目を取得します。
		/// </summary>
		public ListViewItem GetItemAtPoint(int x, int y)
		{
			return this.GetItemAt(x, y);
		}

		/// <summary>
		/// 選択を解除します。
		/// </summary>
		public void ClearSelection()
		{
			this.SelectedItems.Clear();
		}

		/// <summary>
		/// 表示をすべて消します。
		/// </summary>
		public virtual void ResetView()
		{
			this.Items.Clear();
		}

		/// <summary>
		/// 表示している行の文字を作り直します。
		/// </summary>
		public void RefreshList()
		{
			SuspendDrawing();
			foreach (ListViewItem item in this.Items)
			{
				// The cast assumes every row is a ListItem.
				UpdateRow((ListItem)item);
			}
			ResumeDrawing();
		}

		/// <summary>
		/// 項目の子の行を、子のコレクションに合わせて表示し直します。
		/// </summary>
		public void RefreshTree(ListItem item)
		{
			// An item that is null or not shown in this view is ignored, so the call has no
			// effect.
			if (item == null || item.ListView != this)
			{
				return;
			}
			SuspendDrawing();
			// The child rows are removed and inserted again, so their order and indent follow the
			// current Children collection.
			HideChildren(item);
			UpdateRow(item);
			ShowChildren(item);
			ResumeDrawing();
		}

		/// <summary>
		/// 行を追加した時・文字を作り直す時に呼ばれます。
		/// </summary>
		protected virtual void UpdateRow(ListItem item)
		{
		}

		/// <summary>
		/// 項目の展開が終わった時に呼ばれます。
		/// </summary>
		protected virtual void ApplyNodeImage(FinishedArgs e)
		{
		}

		/// <summary>
		/// 展開している項目の子の行を、その項目の行の後に入れます。
		/// </summary>
		internal void ShowChildren(ListItem item)
		{
			if (item.ListView != this || !item.IsExpanded)
			{
				return;
			}
			SuspendDrawing();
			// InsertRows returns the next free index, so an expanded child's descendants come
			// before its next sibling. For a parent at row 4 whose first child has two shown
			// grandchildren, the rows are 5, 6, 7, and the second child goes to 8.
			int index = item.Index + 1;
			foreach (ListItem child in item.Children)
			{
				index = InsertRows(child, index, item.IndentCount + 1);
			}
			ResumeDrawing();
			// This runs only for an item that is shown and expanded, and it runs after drawing has
			// resumed.
			ApplyNodeImage(new FinishedArgs(item, Status.Idle));
		}

		/// <summary>
		/// 子の行（とその子の行）を取り除きます。
		/// </summary>
		internal void HideChildren(ListItem item)
		{
			SuspendDrawing();
			foreach (ListItem child in item.Children)
			{
				RemoveRows(child);
			}
			ResumeDrawing();
		}

		/// <summary>
		/// 項目の行と、その子の行を取り除きます。
		/// </summary>
		internal void RemoveRows(ListItem item)
		{
			// Descendants go first, and the ListView check skips rows that are not in this view.
			foreach (ListItem child in item.Children)
			{
				RemoveRows(child);
			}
			if (item.ListView == this)
			{
				this.Items.Remove(item);
			}
		}

		/// <summary>
		/// 展開している項目に加わった子の行を、並び順の位置に入れます。
		/// </summary>
		internal void InsertChildRow(ListItem parent, ListItem child)
		{
			if (parent.ListView != this)
			{
				return;
			}
			// The row goes after the last shown row of the sibling before it, or right after the
			// parent when it is the first child.
			int position = parent.Children.IndexOfItem(child);
			ListItem previous = position > 0 ? parent.Children[position - 1] : parent;
			InsertRows(child, LastRowIndex(previous) + 1, parent.IndentCount + 1);
		}

		/// <summary>
		/// Returns the index of the last shown row in the item's subtree by following expanded
		/// children that are in this view, for example 7 for the parent at 4 above.
		/// </summary>
		private int LastRowIndex(ListItem item)
		{
			int last = item.Index;
			if (item.IsExpanded)
			{
				foreach (ListItem child in item.Children)
				{
					if (child.ListView == this)
					{
						last = Math.Max(last, LastRowIndex(child));
					}
				}
			}
			return last;
		}

		private int InsertRows(ListItem item, int index, int indent)
		{
			// The indent is set before the row is inserted, so UpdateRow already sees it.
			item.IndentCount = indent;
			this.Items.Insert(index, item);
			UpdateRow(item);
			index++;
			if (item.IsExpanded)
			{
				foreach (ListItem child in item.Children)
				{
					index = InsertRows(child, index, indent + 1);
				}
			}
			return index;
		}

		/// <summary>
		/// 描画を保留します（ResumeDrawing と対で使います）。
		/// </summary>
		internal void SuspendDrawing()
		{
			// Only the change from 0 to 1 calls BeginUpdate. In RefreshTree the depth goes 1, 2,
			// 1, 2, 1, 0, and EndUpdate runs only at the final 0, so every Suspend must be matched
			// by a Resume.
			if (updateDepth++ == 0)
			{
				this.BeginUpdate();
			}
		}

		/// <summary>
		/// 保留した描画を再開します。
		/// </summary>
		internal void ResumeDrawing()
		{
			if (--updateDepth == 0)
			{
				this.EndUpdate();
			}
		}

		#region ラベルの編集

		protected virtual void OnBeforeLabelEdit(StartedArgs e)
		{
		}

		protected virtual void OnAfterLabelEdit(FailedArgs e)
		{
		}

		protected override void OnBeforeLabelEdit(LabelEditEventArgs e)
		{
			// Cancel from the subclass is copied to e before the base method raises the event, so
			// handlers of that event see the decision.
			StartedArgs args = new StartedArgs((ListItem)this.Items[e.Item], e.Item, e.Label);
			OnBeforeLabelEdit(args);
			e.CancelEdit = args.Cancel;
			base.OnBeforeLabelEdit(e);
		}

		protected override void OnAfterLabelEdit(LabelEditEventArgs e)
		{
			FailedArgs args = new FailedArgs((ListItem)this.Items[e.Item], e.Item, e.Label);
			OnAfterLabelEdit(args);
			e.CancelEdit = args.Cancel;
			base.OnAfterLabelEdit(e);
		}

		#endregion
	}
}
