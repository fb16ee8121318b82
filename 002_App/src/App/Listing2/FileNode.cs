/*
 * Provides a list row for one file or folder that can be linked to a counterpart row in another
 * list and that loads its children lazily. EnsureExpanded runs ExpandNode once per isLoaded cycle.
 * PropagateChange loads this node and its counterpart, then pairs each side's children with the
 * other's by kind and exact name and marks each side linked; SetCounterpart clears that mark so
 * that a changed pairing is redone on the next propagation. Reload and ResetState clear the flags
 * and propagate again, and UpdateLabel fills the sub-items in the order of the owning view's
 * ColumnKinds.
 */
namespace App.Listing2
{
	internal abstract partial class FileNode : App.Items.ListItem
	{
		/// <summary>
		/// A single sorter instance is shared by the children of every node.
		/// </summary>
		public static ColumnSorter SharedSorter;

		protected int normalImageIndex;
		protected int selectedImageIndex;
		private FileNode counterpart;
		protected App.Encoding.FtpSiteSettings account;
		/// <summary>
		/// True once this node's children have been paired with the counterpart's children.
		/// </summary>
		private bool isLinked;
		/// <summary>
		/// True once ExpandNode has run since the last reset.
		/// </summary>
		protected bool isLoaded;
		private bool isRefreshed;
		protected int sortIndex = -1;
		private FileNode.NodeState state;

		protected abstract string DisplayName
		{
			get;
		}

		protected abstract long SizeBytes
		{
			get;
		}

		protected abstract System.DateTime ModifiedAt
		{
			get;
		}

		public abstract bool IsDirectory
		{
			get;
		}

		public abstract FileNode Root
		{
			get;
		}

		public abstract bool IsVisible
		{
			get;
		}

		protected abstract void LoadChildren();

		protected abstract void NotifyChanged( string name );

		protected abstract void ClearChildren();

		protected abstract void ExpandNode();

		protected abstract string GetKey();

		public abstract void Rebuild();

		static FileNode()
		{
			SharedSorter = new ColumnSorter();
		}

		protected FileNode( App.Encoding.FtpSiteSettings site )
		{
			account = site;
			// Children are kept in the shared entry order (folders first, then by name).
			Children.comparer = SharedSorter;
			Highlighted = App.Config.AppContext.Settings.HighlightNewItems;
			sortIndex = -1;
			isLinked = false;
			isLoaded = false;
		}

		public FileNode Counterpart
		{
			get
			{
				return counterpart;
			}
		}



		/// <summary>
		/// Marks the node as already paired, so PropagateChange skips pairing it.
		/// </summary>
		public void MarkLinked()
		{
			isLinked = true;
		}

		public void ApplyNormalImage()
		{
			ImageIndex = normalImageIndex;
		}

		public void ApplySelectedImage()
		{
			ImageIndex = selectedImageIndex;
		}

		public void RefreshNode()
		{
			UpdateLabel();
			EnsureExpanded();
			PropagateChange();
		}

		/// <summary>
		/// 情報を更新する
		/// </summary>
		public void Reload()
		{
			// Children are reloaded and isLoaded is cleared so EnsureExpanded runs ExpandNode
			// again; isLinked is cleared just before PropagateChange so the children are paired
			// anew.
			LoadChildren();
			isRefreshed = false;
			UpdateLabel();
			isLoaded = false;
			EnsureExpanded();
			UpdateItem( this );
			isLinked = false;
			PropagateChange();
		}

		public void ResetState()
		{
			// Does nothing for a node that has never been expanded.
			if ( isLoaded )
			{
				RequestUpdate( Priority.High, GetKey() );
				state = null;
				Highlighted = App.Config.AppContext.Settings.HighlightNewItems;
				UpdateItem( this );
				isLinked = false;
				PropagateChange();
			}
		}

		public void Detach()
		{
			// The counterpart's own link is cleared first and then this node's; SetCounterpart
			// ignores a null node, so a node without a counterpart clears only itself.
			SetCounterpart( counterpart, null );
			SetCounterpart( this, null );
		}

		public void EnsureExpanded()
		{
			if ( !isLoaded )
			{
				ExpandNode();
				isLoaded = true;
				UpdateItem( this );
			}
		}

		public void PropagateChange()
		{
			EnsureExpanded();

			if ( counterpart != null )
			{
				counterpart.EnsureExpanded();
			}

			if ( !isLinked )
			{
				// PairNodes accepts a null counterpart, and then sets every child's counterpart to
				// null.
				PairNodes( this, counterpart );
				isLinked = true;
			}

			// The counterpart pairs its own children back in the other direction, so both sides
			// point at each other.
			if ( counterpart != null && !counterpart.isLinked )
			{
				PairNodes( counterpart, this );
				counterpart.isLinked = true;
			}
		}

		/// <summary>
		/// 属性の列に表示する文字列。
		/// </summary>
		protected virtual string AttributeText
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// 名前を変更する。変更できない場合は false を返す。
		/// </summary>
		public virtual bool Rename( string name )
		{
			return false;
		}

		/// <summary>
		/// 子を読み込んで（対になる項目と組み合わせて）展開する。
		/// </summary>
		public override void Expand()
		{
			if ( ! IsDirectory )
			{
				return;
			}
			// Children are loaded and paired before the base shows them.
			PropagateChange();
			base.Expand();
		}

		public override void Collapse()
		{
			base.Collapse();
			// Back to the normal image after collapsing.
			ApplyNormalImage();
		}

		/// <summary>
		/// この項目と、その下のフォルダをすべて展開する。
		/// </summary>
		public void ExpandAll()
		{
			Expand();
			// Recursion goes only into folders, and each folder loads its children in its own
			// Expand.
			foreach ( FileNode child in Children )
			{
				if ( child.IsDirectory )
				{
					child.ExpandAll();
				}
			}
		}

		/// <summary>
		/// この項目と、その下のフォルダをすべて折りたたむ。
		/// </summary>
		public void CollapseAll()
		{
			// Children are collapsed before this node, innermost first.
			foreach ( FileNode child in Children )
			{
				child.CollapseAll();
			}
			Collapse();
		}

		/// <summary>
		/// 一覧の列に合わせて表示する文字列を作る。
		/// </summary>
		public void UpdateLabel()
		{
			Text = DisplayName;
			ExplorerListView view = ListView as ExplorerListView;
			// Without an explorer view, or without column kinds, only the name text is set.
			if ( view == null || view.ColumnKinds == null )
			{
				return;
			}
			Priority[] kinds = view.ColumnKinds;
			// Sub-items are padded or trimmed to exactly the number of column kinds; for example,
			// 2 sub-items and 4 kinds get 2 blank ones added, and then all 4 are filled.
			while ( SubItems.Count < kinds.Length )
			{
				SubItems.Add( string.Empty );
			}
			while ( SubItems.Count > kinds.Length )
			{
				SubItems.RemoveAt( SubItems.Count - 1 );
			}
			for ( int index = 0; index < kinds.Length; index++ )
			{
				SubItems[index].Text = GetColumnText( kinds[index] );
			}
		}

		/// <summary>
		/// 列の種類ごとの文字列。サイズは "1,234KB" の形（SortableColumnHeader.CompareSizes が読む形）。
		/// </summary>
		protected string GetColumnText( Priority kind )
		{
			switch ( kind )
			{
				case Priority._name:
					return DisplayName;
				case Priority._size:
					if ( IsDirectory )
					{
						return string.Empty;
					}
					// Sizes round up to whole kilobytes: 0 bytes gives 0KB, 1 and 1024 give 1KB,
					// and 1025 gives 2KB.
					return ( ( SizeBytes + 1023 ) / 1024 ).ToString( "#,0" ) + "KB";
				case Priority._date:
					return ModifiedAt.ToString( App.Config.AppConstants.DateTimeFormat );
				case Priority._attr:
					return AttributeText;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// 一覧に表示している子の行を作り直す。
		/// </summary>
		protected static void UpdateItem( FileNode node )
		{
			ExplorerListView view = node.ListView as ExplorerListView;
			if ( view != null )
			{
				view.RefreshTree( node );
			}
		}

		/// <summary>
		/// 指定したキーの項目の情報の更新を求める。
		/// </summary>
		protected void RequestUpdate( Priority priority, string key )
		{
			NotifyChanged( key );
		}

		/// <summary>
		/// 子を、対になる項目の子と、名前（大文字小文字を区別）と種類が同じもの同士で組み合わせる。
		/// </summary>
		protected static void PairNodes( FileNode node, FileNode other )
		{
			if ( node == null )
			{
				return;
			}
			// Each child takes the first candidate of the same kind whose display name is equal by
			// ordinal, case-sensitive comparison; children with no match get a null counterpart.
			foreach ( FileNode child in node.Children )
			{
				FileNode match = null;
				if ( other != null )
				{
					foreach ( FileNode candidate in other.Children )
					{
						if ( candidate.IsDirectory == child.IsDirectory && string.Equals( candidate.DisplayName, child.DisplayName ) )
						{
							match = candidate;
							break;
						}
					}
				}
				SetCounterpart( child, match );
			}
		}

		/// <summary>
		/// 対になる項目を設定する。
		/// </summary>
		internal static void SetCounterpart( FileNode node, FileNode value )
		{
			// Assigning the counterpart the node already has keeps its linked flag, so an
			// unchanged pairing is not redone.
			if ( node != null && node.counterpart != value )
			{
				node.counterpart = value;
				// The children of a re-paired node are paired again when it next propagates.
				node.isLinked = false;
			}
		}

		protected class NodeState
		{
			public int SortKey = -1;
			public int GroupKey = -1;
			public int ImageKey = -1;

			public NodeState()
			{
			}
		}
	}
}
