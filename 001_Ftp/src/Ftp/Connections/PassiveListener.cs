/*
 * Listens on a local endpoint for one incoming data connection. OpenConnection starts a
 * TcpListener, AcceptConnection waits for the first client and takes its stream, and
 * GetPortArgument formats the endpoint for an FTP PORT command.
 */
using System.Net;
using System.Net.Sockets;
using MELVALOR.Net.DataConnection;

namespace Ftp.Connections
{
	internal partial class PassiveListener : DataChannel
	{
		/// <summary>
		/// Nothing is bound until OpenConnection.
		/// </summary>
		public PassiveListener(IPEndPoint endPoint) : base()
		{
			this.endPoint = endPoint;
			connected = false;
		}

		public override bool OpenConnection()
		{
			listener = new TcpListener(endPoint);
			try
			{
				// A socket error while binding makes OpenConnection return false rather than throw.
				listener.Start();
			}
			catch(SocketException)
			{
				return false;
			}
			// The constructor does not set ready, so it becomes true only once the listener has
			// started.
			ready = true;
			return true;
		}

		protected override bool AcceptConnection()
		{
			// AcceptTcpClient blocks until a client connects; the listener is then stopped, so
			// only this one connection is taken.
			client = listener.AcceptTcpClient();
			listener.Stop();
			stream = client.GetStream();
			connected = true;
			return true;
		}

		public string GetPortArgument()
		{
			byte[] address = endPoint.Address.GetAddressBytes();
			// The port is split into high and low bytes, so port 50000 gives 195 and 80, since
			// 195*256+80 = 50000.
			int portHigh = endPoint.Port / 256;
			int portLow = endPoint.Port % 256;
			return string.Format("{0},{1},{2},{3},{4},{5}",
				address[0], address[1], address[2], address[3], portHigh, portLow);
		}
	}
}
