using System;
using System.Windows.Forms;

namespace App.Items
{
	/// <summary>
	/// 項目の処理に関するイベント（拡張）
	/// </summary>
	[Serializable]
	public class StartedArgs : FailedArgs
	{
		/// <summary>
		/// 画面コントロール
		/// </summary>
		private Control m_ctrlView;

		/// <summary>
		/// 編集する列
		/// </summary>
		private int m_column;

		/// <summary>
		/// 対象エントリの取得
		/// </summary>
		public int SelectedIndex
		{
			// This writes the same field that the base Index reads, so the two properties always
			// agree.
			set { index = value; }
			get { return index;  }
		}

		/// <summary>
		/// 編集する列の取得
		/// </summary>
		public int Column
		{
			set { m_column = value; }
			get { return m_column;  }
		}

		/// <summary>
		/// 画面コントロールの取得
		/// </summary>
		public Control TargetControl
		{
			// This stays null until a caller sets it; the constructor does not set it.
			set { m_ctrlView = value; }
			get { return m_ctrlView;  }
		}

		/// <summary>
		/// イベント引数を生成
		/// </summary>
		public StartedArgs(ListItem source, int nsIndex, string szMessage)
			: base(source, nsIndex, szMessage)
		{
		}
	}
}
