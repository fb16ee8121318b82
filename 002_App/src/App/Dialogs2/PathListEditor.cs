/*
 * User control that edits an ordered list of BooleanRule path patterns in a one-column,
 * label-editable ListView. Paths loads rules into items, and reading Paths rebuilds the rules from
 * the items' current texts. The add, remove, up and down buttons and in-place label edits change
 * only the ListView items. Edited labels are normalized to the remote separator before they are
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Config;
using App.Encoding;
namespace App.Dialogs2
{
	/// <summary>
	/// ミラーリングを行わないパスを設定するリストです。
	/// </summary>	
	public partial class PathListEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds the rules last assigned through Paths and is used only to refill the list in
		/// RefreshItems.
		/// </summary>
		System.Collections.Generic.List<BooleanRule> _ExceptionalPaths;

		/// <summary>
		/// リストアイテムの配列を設定／取得します。
		/// </summary>		
		public BooleanRule[] Paths
		{
			set
			{
				// The incoming array is copied into a new list, and the items are rebuilt from it
				// at once.
				_ExceptionalPaths = new List<BooleanRule>( value );
				this.RefreshItems();
			}
			get
			{
				// Every add, edit, removal and move counts here, because the rules are rebuilt
				// from the visible item texts. Each rule is created with true as its second
				// argument, whatever the rule it was loaded from held.
				System.Collections.Generic.List<BooleanRule> pathes = new List<BooleanRule>();
				
				foreach( PathListItem item in _List.Items )
				{
					pathes.Add( new BooleanRule( item.Text, true ) );
				}

				return pathes.ToArray();
			}
		}

		/// <summary>
		/// <see cref="System.Windows.Forms.ListView"/> の各要素です。
		/// </summary>
		private class PathListItem : System.Windows.Forms.ListViewItem
		{
			/// <summary>
			/// 値を参照します。
			/// </summary>
			public readonly BooleanRule Entry;

			/// <summary>
			/// このインスタンスを初期化します。
			/// </summary>
			/// <param name="path">除外のマッチパス。</param>			
			public PathListItem( BooleanRule path )
			{
				Entry			= path;
				this.Text		= path.Pattern;
			}
		}

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		public PathListEditor()
		{
			this.InitializeComponent();
			_ExceptionalPaths = new List<BooleanRule>();
		}
		
		public void RefreshItems()
		{
			_List.Items.Clear();
			foreach( BooleanRule path in _ExceptionalPaths )
			{
				_List.Items.Add( new PathListItem( path ) );
			}
		}

		#region イベント処理

		private void OnList_Resize(object sender, System.EventArgs e)
		{
			// Keeps the single column 5 pixels narrower than the list whenever the list is
			// resized.
			_CItemName.Width = _List.Width - 5;
		}


		private void OnAddString_Click(object sender, System.EventArgs e)
		{
			// A new item starts as *.* and enters label edit at once. If the edit ends with an
			// empty label, the edit is cancelled and the item stays *.*.
			PathListItem item = new PathListItem( new BooleanRule( "*.*", true ) );
			_List.Items.Add( item );
			item.Selected = true;
			item.BeginEdit();
		}


		/// <summary>
		/// リストアイテムの削除イベントを処理します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRemoveString_Click( object sender, System.EventArgs e)
		{
			// Without a selection, nothing happens and no confirmation is shown.
			if( _List.SelectedItems.Count == 0 )
			{
				//なにも選択されてないので処理を終了
				return;
			}

			//削除の確認
			if( MessageBox.Show( this, "選択している情報を削除します。", "削除の確認", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk ) != System.Windows.Forms.DialogResult.Yes )
			{
				return;
			}

			//選択されているアイテムを削除
			foreach( PathListItem item in _List.SelectedItems )
			{
				_List.Items.Remove( item );
			}
		}

		private void OnList_AfterLabelEdit( object sender, LabelEditEventArgs e )
		{
			//ラベルが無しに設定された場合は編集を破棄する。
			if( e.Label == null || e.Label.Length == 0 )
			{
				e.CancelEdit = true;
				return;
			}

			//ファイルシステムとして可能な文字に置き換える。
			string itemName = e.Label.Replace( AppConstants.SystemSeparator, AppConstants.RemoteSeparator );

			// A name that contains a separator is treated as a path and must start with one. A
			// name with none stays a bare file or folder name.
			if( itemName.IndexOf( AppConstants.RemoteSeparator ) != -1 && itemName[0] != AppConstants.RemoteSeparator )
			{
				itemName = AppConstants.RemoteSeparator + itemName;
			}

			//名前の文字を置き換えた場合は編集を破棄
			if( !e.Label.Equals( itemName ) )
			{
				// The corrected text is written to the item, and the edit is cancelled so the
				// ListView does not overwrite it with the raw label. For example, a label with
				// system separators has each one replaced and gains a leading remote separator if
				// it lacks one.
				_List.Items[ e.Item ].Text = itemName;
				e.CancelEdit = true;
			}

		}

		/// <summary>
		/// 上に移動ボタンのクリックイベントを処理します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnUp_Click( object sender, System.EventArgs e)
		{
			if( _List.SelectedItems.Count == 0 )
			{
				//なにも選択されてないので処理を終了
				return;
			}

			// The scan runs top to bottom, so a moved item lands on an index that has already been
			// visited. For A B C D with B and C selected, B moves first (B A C D), then C (B C A
			// D).
			for( int i = 0 ; i < _List.Items.Count ; i++ )
			{
				PathListItem item = (PathListItem)_List.Items[ i ];
				if( item.Selected )
				{
					// When the topmost selected item is already first, the method returns before
					// anything moves, so the selected items keep their relative gaps.
					if( item.Index == 0 )
					{						
						//一番目のアイテムのため処理を中止します。
						return;
					}

					int newIndex = item.Index - 1;
					item.Remove();
					_List.Items.Insert( newIndex, item );
					item.Selected = true;
				}

			}
		}

		/// <summary>
		/// 下に移動ボタンのクリックイベントを処理します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDown_Click( object sender, System.EventArgs e)
		{
			if( _List.SelectedItems.Count == 0 )
			{
				//なにも選択されてないので処理を終了
				return;
			}

			// The scan runs bottom to top, mirroring OnUp_Click. A selected item already in the
			// last position stops the whole move before anything changes.
			for( int i = _List.Items.Count - 1 ; i >= 0 ; i-- )
			{
				PathListItem item = (PathListItem)_List.Items[ i ];
				if( item.Selected )
				{
					if( item.Index == _List.Items.Count - 1 )
					{						
						//最後のアイテムのため処理を中止します。
						return;
					}

					int newIndex = item.Index + 1;
					item.Remove();
					_List.Items.Insert( newIndex, item );
					item.Selected = true;
				}
			}
		}

		#endregion
	}
}
