/*
 * Exposes a list view's selected items typed as ListItem, so callers need not cast each element of
 * the base SelectedListViewItemCollection.
 */
using System;
namespace App.Items
{
	/// <summary>
	/// <see cref="System.Windows.Forms.ListView.SelectedListViewItemCollection"/> をジェネリック化するクラスです。
	/// </summary>
	public class SelectedItemsView : System.Windows.Forms.ListView.SelectedListViewItemCollection
	{
		/// <summary>
		/// 参照を設定します。
		/// </summary>
		/// <param name="index">配列の要素インデックス。</param>
		/// <returns>参照。</returns>
		public new ListItem this[int index]
		{
			get
			{
				// Throws InvalidCastException if the selected item at that index is not a
				// ListItem.
				return (ListItem)base[ index ];
			}
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="parent">リストビュー情報。</param>
		public SelectedItemsView( ExtendedListView parent ) : base( parent )
		{
			
		}

		/// <summary>
		/// 要素の存在を確認します。
		/// </summary>
		/// <param name="value">値。</param>
		/// <returns>存在する場合 true 、しない場合 false 。</returns>
		public bool ContainsItem( ListItem value )
		{
			// Searches only the selected items through the base Contains, so an item that is in
			// the list but not selected gives false.
			return this.Contains( value );
		}

		/// <summary>
		/// 要素のインデックスを取得します。
		/// </summary>
		/// <param name="value">値。</param>
		/// <returns>インデックス。存在しない場合 -1 。</returns>
		public int IndexOfItem( ListItem value )
		{
			// Gives the item's position among the selected items, not its index in the whole list.
			return this.IndexOf( value );
		}

	}
}
