using System.Net;
using System.Net.Sockets;

namespace Ftp.Connections
{
	internal partial class PassiveListener : ConnectionBase
	{
		/// <summary>
		/// Nothing is bound until TryOpen.
		/// </summary>
		public PassiveListener(IPEndPoint endPoint) : base()
		{
			ht = endPoint;
			hg = false;
		}

		public override bool TryOpen()
		{
			hu = new TcpListener(ht);
			try
			{
				// A socket error while binding makes TryOpen return false rather than throw.
				hu.Start();
			}
			catch(SocketException)
			{
				return false;
			}
			hh = true;
			return true;
		}

		protected override bool TryAccept()
		{
			hl = hu.AcceptTcpClient();
			// The listener stops after the first client, so each listener accepts only one data
			// connection.
			hu.Stop();
			hm = hl.GetStream();
			hg = true;
			return true;
		}

		public string GetPortArgument()
		{
			// Reads only the first four address bytes, so the endpoint is expected to hold an IPv4
			// address.
			byte[] address = ht.Address.GetAddressBytes();
			// The port is split into two bytes for the PORT argument, so 5001 becomes 19,137.
			int portHigh = ht.Port / 256;
			int portLow = ht.Port % 256;
			return string.Format("{0},{1},{2},{3},{4},{5}",
				address[0], address[1], address[2], address[3], portHigh, portLow);
		}
	}
}
