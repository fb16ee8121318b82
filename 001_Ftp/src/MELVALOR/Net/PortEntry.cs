/*
 * Hands out local ports from an inclusive range in turn: with 5000 to 5002, Next gives 5000, 5001,
 * 5002, then 5000 again.
 */
namespace MELVALOR.Net
{
	/// <summary>
	/// PORTモードで待ち受けるローカルポートの範囲
	/// </summary>
	public class PortEntry
	{
		private int start;
		private int end;
		private int next;

		public PortEntry(int start,int end)
		{
			this.start=start;
			this.end=end;
			next=start;
		}

		/// <summary>範囲内のポートを順に返す</summary>
		internal int Next()
		{
			lock(this)
			{
				int port=next;

				next=(next>=end)?start:next+1;

				return port;
			}
		}
	}
}
