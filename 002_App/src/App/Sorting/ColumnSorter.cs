/*
 * Sorts a ListView by the clicked column. The constructor only subscribes to ColumnClick, and the
 * click handler installs this object as the view's item sorter and re-sorts. Compare takes the two
 * cell texts and hands them to the column header, which must itself implement IComparer.
 */
using System;
using System.Collections;
using System.Windows.Forms;
namespace App.Sorting
{
	/// <summary>
	/// リストビューの列の内容で項目を並べ替えるクラスです。
	/// </summary>
	public partial class ColumnSorter : IComparer
	{
		/// <summary>
		/// 並べ替えの対象の列です。
		/// </summary>
		private int _Column;

		/// <summary>
		/// 並べ替えの順序です。
		/// </summary>
		private SortOrder _Order = SortOrder.Ascending;

		/// <summary>
		/// 対象のリストビューを指定してインスタンスを初期化します。
		/// </summary>
		/// <param name="listView">リストビュー。</param>
		public ColumnSorter( ListView listView )
		{
			listView.ColumnClick += new ColumnClickEventHandler( OnColumnClick );
		}

		/// <summary>
		/// 列ヘッダーがクリックされた時、その列で並べ替えます。同じ列をもう一度クリックすると順序が逆になります。
		/// </summary>
		private void OnColumnClick( object sender, ColumnClickEventArgs e )
		{
			ListView listView = (ListView)sender;
			// Clicking the column already in use flips the order. Clicking another column, or this
			// one while another sorter is installed, starts ascending. Clicks on columns 2, 2 and
			// 3 give column 2 ascending, column 2 descending, then column 3 ascending.
			if( _Column == e.Column && listView.ListViewItemSorter == this )
			{
				_Order = _Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			}
			else
			{
				_Column = e.Column;
				_Order = SortOrder.Ascending;
			}
			// 並べ替えは最初のクリックから始まる（それまでは追加した順）
			listView.ListViewItemSorter = this;
			listView.Sort();
		}

		/// <summary>
		/// IComparer の実装です。列ヘッダーの比較方法で比較します。
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare( object x, object y )
		{
			ListViewItem xItem = (ListViewItem)x;
			ListViewItem yItem = (ListViewItem)y;

			string xText;
			if( _Column < xItem.SubItems.Count )
			{
				xText = xItem.SubItems[ _Column ].Text;
			}
			else
			{
				// An item without a cell for the column compares equal to every other item.
				return 0;
			}

			string yText;
			if( _Column < yItem.SubItems.Count )
			{
				yText = yItem.SubItems[ _Column ].Text;
			}
			else
			{
				return 0;
			}

			// Throws InvalidCastException unless the column header implements IComparer, as
			// ResultColumnHeader does. Descending order swaps the arguments rather than negating
			// the result.
			IComparer comparer = (IComparer)xItem.ListView.Columns[ _Column ];
			if( _Order == SortOrder.Ascending )
			{
				return comparer.Compare( xText, yText );
			}
			return comparer.Compare( yText, xText );
		}
	}
}
