/*
 * Provides a tree-style list of file nodes that can be paired with a second list so that matching
 * rows line up. Setting a root pairs it with the partner's root, and scrolling the focused list
 * brings the partner's counterpart of the top row to the partner's top. Mouse handling starts a
 * drag from a label once the cursor leaves the system drag rectangle, and files dropped here
 * become ItemDragRequested events that name the target folder and the dropped entries. During a
 * drag, a timer scrolls near the edges and expands a folder the cursor rests on. Changes to the
 * account's settings reload the root.
 */
namespace App.Listing2
{
	/// <summary>
	/// 全オブジェクトが表示する一覧の基本実装を提供する。
	/// </summary>
	internal abstract partial class ExplorerListView : App.Items.ExtendedListView
	{
		private bool isUpdating;
		private bool isSelectionSuspended;
		/// <summary>
		/// While false, selection changes clear the partner's highlight; ClearHighlight sets it to
		/// true only for the duration of its own clearing.
		/// </summary>
		private bool isActive;
		private System.Drawing.Font itemFont;
		/// <summary>
		/// Column order that FileNode.UpdateLabel uses to fill sub-items; while it is null, rows
		/// show only their name text.
		/// </summary>
		public Priority[] ColumnKinds;
		/// <summary>
		/// Kept two-way by the PairedView setter: the partner's own field points back here.
		/// </summary>
		private ExplorerListView pairedView;
		/// <summary>
		/// Runs only while a drag is over the list: it is started in OnDragEnter and stopped on
		/// drop or leave.
		/// </summary>
		private System.Windows.Forms.Timer scrollTimer;
		/// <summary>
		/// The moment the cursor last moved onto a different row during a drag; the auto-expand
		/// delay is counted from here.
		/// </summary>
		private System.DateTime lastScrollTime;
		/// <summary>
		/// The row that was under the cursor at the last timer tick, compared on each tick to
		/// detect hovering.
		/// </summary>
		private FileNode dropTarget;
		private App.Encoding.FtpSiteSettings account;

		public abstract void RefreshItems();

		public ExplorerListView()
		{
			// ListViewの設定（.Netが自動生成する部分以外の設定）
			InitializeListView();
			scrollTimer = new System.Windows.Forms.Timer();
			scrollTimer.Tick += new System.EventHandler( OnScrollTimerTick );
		}

		/// <summary>
		/// 項目のドラッグが要求された時のイベント
		/// </summary>
		public event ItemDragHandler ItemDragRequested;

		/// <summary>
		/// 項目のドラッグが要求された時のイベントを起こす
		/// </summary>
		protected void RaiseItemDrag( DragItemsArgs e )
		{
			if ( ItemDragRequested != null )
			{
				ItemDragRequested( this, e );
			}
		}

		protected App.Encoding.FtpSiteSettings Account
		{
			set
			{
				// Assigning the same account returns early, so the handler is not subscribed
				// twice.
				if ( account == value )
				{
					return;
				}

				// 接続先の環境が変更された時に発生するイベントを解除する
				if ( account != null )
				{
					account.SettingsChanged -= new System.EventHandler( OnAccountChanged );
				}

				account = value;

				// 接続先の環境が変更された時にイベントを起す
				if ( account != null )
				{
					account.SettingsChanged += new System.EventHandler( OnAccountChanged );
				}
			}
		}

		protected bool IsActive
		{
			get
			{
				return isActive;
			}
			set
			{
				if ( isActive == value )
					return;

				// Only a change to inactive clears the partner's selection and resets the hover
				// state; becoming active changes nothing else.
				if ( ! value )
				{
					if ( pairedView != null )
						pairedView.ClearHighlight();
					ResetScroll();
				}

				isActive = value;
			}
		}

		/// <summary>
		/// true の時、先頭項目の同期を行わない。
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public bool IsSelectionSuspended
		{
			get
			{
				return isSelectionSuspended;
			}
			set
			{
				isSelectionSuspended = value;
			}
		}

		/// <summary>
		/// ルートの項目を取得する。
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public FileNode RootNode
		{
			get;
			private set;
		}

		/// <summary>
		/// ルートの項目をすべて取得する。
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public FileNode[] RootNodes
		{
			get
			{
				// The selected nodes, leaving out those under another selected node.
				System.Collections.Generic.List<FileNode> nodes = new System.Collections.Generic.List<FileNode>();
				foreach ( System.Windows.Forms.ListViewItem item in SelectedItems )
				{
					bool nested = false;
					// All ancestors are checked, not only the parent, so a node under a selected
					// grandparent is also left out; for example, selecting folder A and A/B/c
					// gives only A.
					for ( App.Items.ListItem parent = ((FileNode)item).Parent; parent != null; parent = parent.Parent )
					{
						if ( parent.Selected )
						{
							nested = true;
							break;
						}
					}
					if ( ! nested )
					{
						nodes.Add( (FileNode)item );
					}
				}
				return nodes.ToArray();
			}
		}

		/// <summary>
		/// 取得／設定 一覧の文字を表示するフォント。
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public System.Drawing.Font ItemFont
		{
			get
			{
				return itemFont;
			}
			set
			{
				itemFont = value;
			}
		}

		/// <summary>
		/// この一覧と対になる一覧。
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public ExplorerListView PairedView
		{
			get
			{
				return pairedView;
			}
			set
			{
				if ( pairedView == value )
				{
					return;
				}
				if ( value == null )
				{
					// Clearing reaches through the old partner to unlink it too. Here pairedView
					// is not null, because equal values already returned.
					pairedView.pairedView = null;
					pairedView = null;
					return;
				}
				// A former partner is unlinked, so it no longer points back here.
				if ( pairedView != null )
					pairedView.pairedView = null;
				pairedView = value;
				// Both directions are set, so either list can reach the other.
				value.pairedView = this;
			}
		}

		/// <summary>
		/// マウスの左ボタンがラベルの上で押された位置
		/// </summary>
		private System.Drawing.Point mouseDownPoint = System.Drawing.Point.Empty;

		#region ListView の設定（.Netが自動生成する部分以外の設定）

		protected override void ApplyNodeImage( App.Items.FinishedArgs e )
		{
			// Each node switches to its selected image whenever the list applies node images.
			FileNode item = (FileNode)e.Item;
			item.ApplySelectedImage();
			base.ApplyNodeImage(e);
		}

		protected override void OnSelectedIndexChanged( System.EventArgs e )
		{
			base.OnSelectedIndexChanged( e );
			// As in IsActive, an inactive list clears its partner's highlight when it has one.
			if ( !isActive )
			{
				if ( pairedView != null )
					pairedView.ClearHighlight();
				ResetScroll();
			}
		}

		protected override void OnBeforeLabelEdit( App.Items.StartedArgs e )
		{
			// Row 0 is the first row added (the root once SetRoot has run) and column 0 is the
			// name, so only the names of later rows can be edited.
			if ( e.Item.Index == 0 || e.Column != 0 )
			{
				e.Cancel = true;
			}

			base.OnBeforeLabelEdit( e );
		}

		protected override void OnAfterLabelEdit( App.Items.FailedArgs e )
		{
			FileNode node = (FileNode)e.Item;
			if ( node != null )
			{
				// A failed rename cancels the edit, so the row keeps its old text.
				if ( ! node.Rename( e.Label ) )
				{
					e.Cancel = true;
				}
			}
			base.OnAfterLabelEdit( e );
		}

		public void RefreshRoot()
		{
			this.RefreshTree( RootNode );
		}

		protected override void WndProc( ref System.Windows.Forms.Message e )
		{
			// 0x14 is the Windows WM_ERASEBKGND message, sent when the background is repainted,
			// which includes after scrolling; only the focused list syncs, so the partner's own
			// repaint does not sync back.
			if ( e.Msg == 0x14 && ! isSelectionSuspended && this.Focused )
			{
				SyncTopItem();
			}
			base.WndProc( ref e );
		}

		/// <summary>
		/// 対になる一覧の先頭項目を、この一覧の先頭項目に合わせる。
		/// </summary>
		public void SyncTopItem()
		{
			if ( pairedView != null && TopItem != null )
			{
				FileNode top = (FileNode)TopItem;
				// An index of -1 means the counterpart is not a row in the partner list at the
				// moment, so nothing scrolls.
				if ( top.Counterpart != null && ( top.Counterpart.Index > -1 ) )
				{
					pairedView.ScrollToIndex( top.Counterpart.Index );
				}
			}
		}

		/// <summary>
		/// PairedViewと同じ項目が、先頭の項目になるまでスクロールする。
		/// </summary>
		/// <param name="targetIndex">PairedViewの項目が保持するインデックス番号。</param>
		private void ScrollToIndex( int targetIndex )
		{
			if ( targetIndex < 0 )
			{
				return;
			}

			// EnsureVisible is called for the target and then for each following index until the
			// target becomes the top row; the Items.Count bound ends the loop when the list cannot
			// scroll that far, for example near its end.
			for ( int index = targetIndex; TopItem.Index != targetIndex && index < Items.Count; index++ )
			{
				EnsureVisible( index );
			}
		}

		/// <summary>
		/// OnMouseDown メソッドが呼ばれたときに発生するイベント
		/// </summary>
		/// <param name="e">イベントの情報を保持したインスタンスが渡される</param>
		protected override void OnMouseDown( System.Windows.Forms.MouseEventArgs e )
		{
			// Cleared on every press, so only a left press on a label arms a drag.
			mouseDownPoint = System.Drawing.Point.Empty;

			if ( e.Button == System.Windows.Forms.MouseButtons.Left )
			{
				// マウスの下にある ListViewItem オブジェクトを取得
				System.Windows.Forms.ListViewItem item = GetItemAtPoint(e.X,e.Y);
				if ( item != null )
				{
					// テキスト部分の座標
					System.Drawing.Rectangle r = item.GetBounds( System.Windows.Forms.ItemBoundsPortion.Label );
					// Only the label's horizontal extent is tested, because the hit row already
					// fixes the vertical position.
					if ( r.Left < e.X && e.X < r.Right )
					{
						// 「ラベルの上の左ボタンの押下」を記録
						mouseDownPoint = new System.Drawing.Point( e.X, e.Y );
					}
				}
			}

			base.OnMouseDown( e );
		}

		/// <summary>
		/// マウスのボタンが離された時の処理
		/// </summary>
		protected override void OnMouseUp( System.Windows.Forms.MouseEventArgs e )
		{
			// Releasing the button disarms the drag.
			mouseDownPoint = System.Drawing.Point.Empty;
			base.OnMouseUp( e );
		}

		/// <summary>
		/// ドラッグ＆ドロップを開始するかどうかの判定
		/// </summary>
		protected override void OnMouseMove( System.Windows.Forms.MouseEventArgs e )
		{
			// Armed only by a left press on a label; for example, with a 4 by 4 drag size and a
			// press at (100, 50), the rectangle covers x 98 to 101 and y 48 to 51, so moving to x
			// 102 starts the drag.
			if ( mouseDownPoint != System.Drawing.Point.Empty )
			{
				// Rectangle オブジェクトのプロパティ経由で、どのくらいマウスが動いたら
				// ドラッグ＆ドロップ扱いにするかを取得できる
				System.Drawing.Rectangle r = new System.Drawing.Rectangle(
					mouseDownPoint.X - System.Windows.Forms.SystemInformation.DragSize.Width / 2,
					mouseDownPoint.Y - System.Windows.Forms.SystemInformation.DragSize.Height / 2,
					System.Windows.Forms.SystemInformation.DragSize.Width,
					System.Windows.Forms.SystemInformation.DragSize.Height );
				// ドラッグ範囲の外に出た時にドラッグ＆ドロップ処理を実行
				if ( r.Contains( e.X, e.Y ) == false )
				{
					// Subclasses add their own formats through CreateDragData, and the source list
					// also stores itself under the private format name.
					System.Windows.Forms.IDataObject data = CreateDragData(new System.Windows.Forms.DataObject());
					data.SetData( DragFormat, this );
					// DoDragDrop blocks until the drop ends, and moves that arrive meanwhile come here
					// too. Resetting first stops a second drag from starting on them.
					mouseDownPoint = System.Drawing.Point.Empty;
					this.DoDragDrop( data, System.Windows.Forms.DragDropEffects.Copy );
					// The drag takes the button release, so the list reports it when the drag ends;
					// handlers of the release (the drop processing) run then.
					OnMouseUp( new System.Windows.Forms.MouseEventArgs( System.Windows.Forms.MouseButtons.Left, 0, e.X, e.Y, 0 ) );
				}
			}

			base.OnMouseMove( e );
		}

		/// <summary>
		/// Returns the object unchanged; overrides can add data before the drag starts.
		/// </summary>
		protected virtual System.Windows.Forms.IDataObject CreateDragData(System.Windows.Forms.IDataObject data)
		{
			return data;
		}

		/// <summary>
		/// ドラッグ＆ドロップが開始されたときに発生するイベント
		/// </summary>
		/// <param name="e">イベントの情報を保持したインスタンスが渡される</param>
		protected override void OnDragEnter( System.Windows.Forms.DragEventArgs e )
		{
			// Taking focus makes this the focused list, which the scroll sync in WndProc checks
			// for.
			Focus();
			// スクロール用のタイマーを起動する
			scrollTimer.Interval = App.Config.AppContext.Settings.DragDropAutoScrollInterval;
			scrollTimer.Enabled = true;
			// OnDragOver is called so the first effect is set right away instead of on the next
			// move.
			OnDragOver( e );
			base.OnDragEnter( e );
		}

		/// <summary>
		/// ファイルのドロップだけを受け付ける
		/// </summary>
		protected override void OnDragOver( System.Windows.Forms.DragEventArgs e )
		{
			// Only data that offers the FileDrop format is accepted, as Copy; anything else shows
			// the no-drop cursor.
			e.Effect = e.Data.GetDataPresent( System.Windows.Forms.DataFormats.FileDrop ) ? System.Windows.Forms.DragDropEffects.Copy : System.Windows.Forms.DragDropEffects.None;
			base.OnDragOver( e );
		}

		/// <summary>
		/// ドロップされたファイルを、落とされたフォルダ（ファイルの上ならそのファイルのあるフォルダ、項目の無い所ならルート）への
		/// ドラッグの要求として知らせる。リモートの一覧から来たファイルは、一時フォルダに届いてから知らせる。
		/// </summary>
		protected override void OnDragDrop( System.Windows.Forms.DragEventArgs e )
		{
			// The drag is over, so auto-scrolling and hover tracking end here even when the data
			// holds no files.
			scrollTimer.Enabled = false;
			dropTarget = null;
			string[] paths = e.Data.GetData( System.Windows.Forms.DataFormats.FileDrop ) as string[];
			if ( paths != null && RootNode != null )
			{
				// Drop coordinates are in screen space and are converted before hit testing.
				System.Drawing.Point point = PointToClient( new System.Drawing.Point( e.X, e.Y ) );
				// Dropping on empty space targets the root, and dropping on a file row targets its
				// parent folder when that parent is a FileNode.
				FileNode node = GetItemAt( point.X, point.Y ) as FileNode ?? RootNode;
				if ( ! node.IsDirectory && node.Parent is FileNode )
				{
					node = (FileNode)node.Parent;
				}
				// The operation is executed before the entries are built, then passed on in the
				// event, where it is null for drops that did not bring one.
				App.Remote.DragOperation operation = e.Data.GetData( typeof( App.Remote.DragOperation ) ) as App.Remote.DragOperation;
				if ( operation != null )
				{
					operation.Execute();
				}
				System.IO.FileSystemInfo[] items = new System.IO.FileSystemInfo[paths.Length];
				for ( int index = 0; index < paths.Length; index++ )
				{
					// Any path that is not an existing directory becomes a FileInfo, including a
					// path that does not exist.
					items[index] = System.IO.Directory.Exists( paths[index] ) ? (System.IO.FileSystemInfo)new System.IO.DirectoryInfo( paths[index] ) : new System.IO.FileInfo( paths[index] );
				}
				// Recursive is false for every drop made here.
				RaiseItemDrag( new DragItemsArgs( node, items, false, operation ) );
			}
			base.OnDragDrop( e );
		}

		/// <summary>
		/// ドラッグ＆ドロップがオブジェクトから外れたときに発生するイベント
		/// </summary>
		/// <param name="e">イベントの情報を保持したインスタンスが渡される</param>
		protected override void OnDragLeave( System.EventArgs e )
		{
			// 起動しているタイマーを止める。
			scrollTimer.Enabled = false;
			// Clearing the hover target makes the next drag start its expand delay from scratch.
			dropTarget = null;

			base.OnDragLeave( e );
		}
		#endregion

		/// <summary>
		/// The format name under which the source list stores itself in drag data.
		/// </summary>
		private static string DragFormat = "DragControl";
		private void OnAccountChanged( object sender, System.EventArgs e )
		{
			ReloadView();
		}

		/// <summary>
		/// ルートの項目を設定して表示する。対になる一覧にルートがあれば、それと組み合わせる。
		/// </summary>
		protected void SetRoot( FileNode root )
		{
			// The view is reset and the old root detached before the new root is stored, so the
			// old root loses its counterpart links on both sides.
			ResetView();
			if ( RootNode != null )
			{
				RootNode.Detach();
			}
			RootNode = root;
			// A null root leaves the list empty and unpaired.
			if ( root == null )
			{
				return;
			}
			Items.Add( root );
			if ( pairedView != null && pairedView.RootNode != null )
			{
				// The two roots point at each other, and SetCounterpart marks them unlinked, so
				// the propagation below pairs their children.
				FileNode.SetCounterpart( root, pairedView.RootNode );
				FileNode.SetCounterpart( pairedView.RootNode, root );
			}
			// Loads the root (and its partner) and pairs their children; the rows of an
			// expanded root are shown below it.
			root.PropagateChange();
			RefreshTree( root );
		}

		/// <summary>
		/// 表示している内容を読み込み直す。
		/// </summary>
		public void UpdateView()
		{
			if ( RootNode != null )
			{
				RootNode.Reload();
			}
		}

		private void ReloadView()
		{
			UpdateView();
		}

		protected override void UpdateRow( App.Items.ListItem item )
		{
			((FileNode)item).UpdateLabel();
		}

		/// <summary>
		/// ダブルクリックでフォルダを展開する・折りたたむ。
		/// </summary>
		protected override void OnDoubleClick( System.EventArgs e )
		{
			// Nothing happens when the focused item is missing, is not a FileNode, or is a file.
			FileNode node = FocusedItem as FileNode;
			if ( node != null && node.IsDirectory )
			{
				if ( node.IsExpanded )
				{
					node.Collapse();
				}
				else
				{
					node.Expand();
				}
			}
			base.OnDoubleClick( e );
		}

		/// <summary>
		/// この一覧の選択を外す。対になる一覧には伝えない。
		/// </summary>
		private void ClearHighlight()
		{
			// isActive is set to true for the duration so OnSelectedIndexChanged does not reach
			// back into the partner, which would clear this list in turn; the previous value is
			// restored afterwards.
			bool active = isActive;
			isActive = true;
			ClearSelection();
			isActive = active;
		}

		private void ResetScroll()
		{
			dropTarget = null;
			// Restarting the timestamp keeps the expand delay from counting time that passed
			// before the reset.
			lastScrollTime = System.DateTime.Now;
		}

		/// <summary>
		/// ドラッグ中、端に近い時はスクロールし、同じフォルダの上に留まった時は展開する。
		/// </summary>
		private void OnScrollTimerTick( object sender, System.EventArgs e )
		{
			System.Drawing.Point point = PointToClient( System.Windows.Forms.Cursor.Position );
			if ( TopItem != null )
			{
				// The edge zone is one row high, taken from the top row's height.
				int margin = TopItem.Bounds.Height;
				// Near the top, the list scrolls up one row unless the first item is already at
				// the top.
				if ( point.Y < TopItem.Bounds.Top + margin && TopItem.Index > 0 )
				{
					EnsureVisible( TopItem.Index - 1 );
				}
				else if ( point.Y > ClientSize.Height - margin )
				{
					// The row at the bottom edge zone is found and the row after it revealed, so
					// the list scrolls down by one row per tick.
					System.Windows.Forms.ListViewItem last = GetItemAt( point.X, ClientSize.Height - margin );
					if ( last != null && last.Index + 1 < Items.Count )
					{
						EnsureVisible( last.Index + 1 );
					}
				}
			}
			FileNode node = GetItemAt( point.X, point.Y ) as FileNode;
			// Moving onto another row or onto empty space restarts the hover clock; staying on the
			// same collapsed folder for at least DragDropAutoExpandInterval milliseconds expands
			// it, so with 1000 a tick 1200 ms after arriving expands.
			if ( node != dropTarget )
			{
				dropTarget = node;
				lastScrollTime = System.DateTime.Now;
			}
			else if ( node != null && node.IsDirectory && ! node.IsExpanded
				&& ( System.DateTime.Now - lastScrollTime ).TotalMilliseconds >= App.Config.AppContext.Settings.DragDropAutoExpandInterval )
			{
				node.Expand();
			}
		}

		public class DragItemsArgs
		{
			public readonly FileNode Node;
			public readonly System.IO.FileSystemInfo[] Items;
			public readonly bool Recursive;
			public readonly App.Remote.DragOperation Operation;
			/// <summary>
			/// The node the entries were dropped on, the entries, and the drag operation that
			/// brought them from the remote list (null for other drops).
			/// </summary>
			public DragItemsArgs( FileNode node, System.IO.FileSystemInfo[] items, bool recursive, App.Remote.DragOperation operation )
			{
				Node = node;
				Items = items;
				Recursive = recursive;
				Operation = operation;
			}
		}
		public delegate void ItemDragHandler( object sender, DragItemsArgs e );
	}
}
