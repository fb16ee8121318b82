using System.Net;
using System.Net.Sockets;

namespace Ftp.Connections
{
	internal partial class ActiveConnector : ConnectionBase
	{
		public ActiveConnector(IPEndPoint endPoint) : base()
		{
			hw = endPoint;
			hg = false;
			hh = true;
		}

		/// <summary>
		/// Any exception while connecting makes TryOpen return false.
		/// </summary>
		public override bool TryOpen()
		{
			hl = new TcpClient();
			try
			{
				hl.Connect(hw);
			}
			catch
			{
				return false;
			}
			hm = hl.GetStream();
			return true;
		}

		/// <summary>
		/// The connection already exists after TryOpen, so accepting only marks it.
		/// </summary>
		protected override bool TryAccept()
		{
			hg = true;
			return true;
		}
	}
}
