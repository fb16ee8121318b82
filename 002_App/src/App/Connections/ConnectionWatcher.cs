namespace App.Connections
{
	/// <summary>
	/// 接続が処理するキューを見張るクラスです
	/// </summary>
	public class ConnectionWatcher
	{
		/// <summary>見張るキュー</summary>
		private WorkQueue queue;

		/// <summary>
		/// 指定したキューで、初期化を行います
		/// </summary>
		/// <param name="queue">見張るキュー</param>
		public ConnectionWatcher(WorkQueue queue)
		{
			this.queue = queue;
		}
	}
}
