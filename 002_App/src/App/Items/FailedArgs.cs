using System;

namespace App.Items
{
	/// <summary>
	/// 項目の処理に関するイベント
	/// </summary>
	[Serializable]
	public class FailedArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// 割り込み文字列
		/// </summary>
		private string   m_szMessage;
		/// <summary>
		/// 対象項目
		/// </summary>
		private ListItem m_source;
		/// <summary>
		/// 対象インデックス
		/// </summary>
		internal int     index;

		/// <summary>
		/// 割り込み文字列の取得
		/// </summary>
		public string Message
		{
			get { return m_szMessage; }
		}

		/// <summary>
		/// 対象項目の取得
		/// </summary>
		public ListItem Source
		{
			get { return m_source; }
		}

		/// <summary>
		/// 対象項目の取得（Source と同じ）
		/// </summary>
		public ListItem Item
		{
			get { return m_source; }
		}

		/// <summary>
		/// 編集後の文字列の取得（Message と同じ）
		/// </summary>
		public string Label
		{
			get { return m_szMessage; }
		}

		/// <summary>
		/// 対象インデックスの取得
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// イベント引数の生成
		/// </summary>
		public FailedArgs(ListItem source, int nsIndex, string szMessage)
		{
			// This class derives from CancelEventArgs, so handlers can set Cancel.
			m_source    = source;
			// index is internal so that StartedArgs.SelectedIndex can rewrite it, and Index then
			// returns the new value.
			index       = nsIndex;
			m_szMessage = szMessage;
		}
	}
}
