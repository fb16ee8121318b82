/*
 * Column header for the result list that also serves as the comparer ColumnSorter uses for its
 * column. The constructor sets caption and width from the Stage shown and picks a compare method:
 * plain string comparison, or left-padded comparison for the size column. ParseColumns turns a
 * comma-separated list of Stage numbers into a column order, and CreateColumns builds one header
 * per Stage in that order.
 */
using System;
using System.Windows.Forms;
namespace Progress
{
	/// <summary>
	/// 処理結果リストの列ヘッダーです。
	/// </summary>
	internal class ResultColumnHeader : System.Windows.Forms.ColumnHeader, System.Collections.IComparer
	{
		/// <summary>
		/// TransferListItem finds its cells by matching this value, so the on-screen column order
		/// can differ from the Stage numbers.
		/// </summary>
		public readonly Stage column;

		public ResultColumnHeader( Stage item ) 
		{
			// Every column compares with CompareStrings unless the switch below replaces it.
			_HeaderDelegate = new CompareDelegate( CompareStrings );
			column	= item;
			switch( item )
			{
				case Stage.Name:
					this.Text		= "名前";
					this.Width		= 250;
					break;
				case Stage.Local:
					this.Text		= "ローカル";
					this.Width		= 200;
					break;
				case Stage.Remote:
					this.Text		= "リモート";
					this.Width		= 200;
					break;
				case Stage.Comment:
					this.Text		= "結果";
					this.Width		= 200;
					break;
				case Stage.Connect:
					this.Text		= "処理した接続";
					this.Width		= 150;
					break;
				case Stage.Length:
					this.Text		= "サイズ";
					this.TextAlign	= HorizontalAlignment.Right;
					this.Width		= 150;
					// Sizes are right-aligned numbers, so plain string order would put 987 after
					// 1,234.
					_HeaderDelegate = new CompareDelegate( CompareWithPadding );
					break;
			}
		}

		public static ResultColumnHeader[] CreateColumns( Stage[] vals )
		{
			ResultColumnHeader[] column = new ResultColumnHeader[ vals.Length ];
			for( int i = 0 ; i < vals.Length ; i++ )
			{			
				column[ i ] = new ResultColumnHeader( vals[ i ] );
			}
			return column;
		}

		/// <summary>
		/// 表示するヘッダをカンマ区切りでパースします。
		/// </summary>
		/// <param name="header">カンマ区切りの文字列。</param>
		/// <param name="vals">デフォルト。</param>
		/// <returns>配列。</returns>
		public static Stage[] ParseColumns( string header ,Stage[] vals  )
		{			
			// An empty string selects the given defaults.
			if( header.Length == 0 ) return vals;
			string[] headers = header.Split( ',' );
			Stage[] items = new Stage[headers.Length];
			for( int i = 0 ; i < headers.Length ; i++ )
			{
				// A non-numeric entry makes int.Parse throw FormatException. "0,2,1" gives the
				// Stage values 0, 2 and 1 in that order.
				items[i] = (Stage)int.Parse( headers[i] );
			}
			return items;
		}


		/// <summary>
		/// デフォルトのリストビューのヘッダー表示
		/// </summary>
		public static Stage[] DefaultOrder = new Stage[]{ Stage.Name , Stage.Local , Stage.Remote , Stage.Length , Stage.Comment , Stage.Connect };


		/// <summary>
		/// IComparer の実装です。
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			// Runs whichever compare method the constructor chose for this column.
			return _HeaderDelegate.Invoke( x, y );
		}

		private delegate int CompareDelegate( object x, object y );
		private CompareDelegate _HeaderDelegate;
		
		/// <summary>
		/// 左側を空白で埋めてから文字列の比較を行います。
		/// </summary>
		/// <param name="x">ｘ。</param>
		/// <param name="y">ｙ。</param>
		public int CompareWithPadding( object x, object y )
		{
			string xVal = (string)x;
			string yVal = (string)y;
			// Padding to 25 characters right-aligns the texts. "987" gets 22 spaces and "1,234"
			// gets 20, so position 20 is a space against 1 and 987 sorts first. Texts longer than
			// 25 characters are not padded.
			xVal = xVal.PadLeft( 25 , ' ' );
			yVal = yVal.PadLeft( 25 , ' ' );
			return xVal.CompareTo( yVal );
		}

		/// <summary>
		/// 文字列の比較を行います。
		/// </summary>
		/// <param name="x">ｘ。</param>
		/// <param name="y">ｙ。</param>
		public int CompareStrings( object x, object y )
		{
			return ((string)x).CompareTo( y );
		}
	}
}
