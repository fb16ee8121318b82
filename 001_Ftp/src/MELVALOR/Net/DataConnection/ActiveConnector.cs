/*
 * Data channel in which the client connects out to the server's endpoint. It counts as ready from
 * construction, and OpenConnection makes the TCP connection and takes its stream. AcceptConnection
 * only marks the channel connected, because no incoming socket has to be awaited.
 */
using System.Net;
using System.Net.Sockets;

namespace MELVALOR.Net.DataConnection
{
	/// <summary>PASVモードにあたるコネクション</summary>
	/// <remarks>クライアントからサーバにデータ接続を行う。</remarks>
	internal partial class ActiveConnector : DataChannel
	{
        /// <param name="serverEndPoint">サーバ側のIPアドレスとポート</param>
		public ActiveConnector(IPEndPoint serverEndPoint)
		{
			endPoint=serverEndPoint;
            connected = false;
            ready = true;
		}

		public override bool OpenConnection()
		{
			client=new TcpClient();
			
			try
			{
				client.Connect(endPoint);
			}
			catch
			{
				return false;
			}

			stream=client.GetStream();
			
			return true;
		}

		protected override bool AcceptConnection()
		{
		    connected=true;
		    return true;
		}
	}
}
