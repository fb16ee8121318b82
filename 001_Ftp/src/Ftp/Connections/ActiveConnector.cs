using System.Net;
using System.Net.Sockets;
using MELVALOR.Net.DataConnection;

namespace Ftp.Connections
{
	internal partial class ActiveConnector : DataChannel
	{
		public ActiveConnector(IPEndPoint endPoint) : base()
		{
			this.endPoint = endPoint;
			connected = false;
			ready = true;
		}

		/// <summary>
		/// Any exception while connecting makes OpenConnection return false.
		/// </summary>
		public override bool OpenConnection()
		{
			client = new TcpClient();
			try
			{
				client.Connect(endPoint);
			}
			catch
			{
				return false;
			}
			stream = client.GetStream();
			return true;
		}

		/// <summary>
		/// The connection already exists after OpenConnection, so accepting only marks it.
		/// </summary>
		protected override bool AcceptConnection()
		{
			connected = true;
			return true;
		}
	}
}
