/*
 * Data channel in which the client listens on a local endpoint and the server connects in.
 * OpenConnection starts the listener and marks the channel ready. AcceptConnection then blocks for
 * one incoming client, stops listening and takes that client's stream. GetPortArgument renders the
 * endpoint in the comma-separated form used as a PORT argument.
 */
using System.Net;
using System.Net.Sockets;

namespace MELVALOR.Net.DataConnection
{
	/// <summary>PORTモードにあたるコネクション</summary>
	/// <remarks>サーバからクライアントにデータ接続を行う。</remarks>
	internal partial class PassiveListener : DataChannel
    {
        /// <param name="localEndPoint">クライアント側のIPアドレスとポート</param>
		public PassiveListener(IPEndPoint localEndPoint)
		{
			endPoint=localEndPoint;
            connected = false;
		}

		public override bool OpenConnection()
		{
            listener = new TcpListener(endPoint);

			#region try文
			try
			{
				listener.Start();
			}
			catch(SocketException)
			{
				// If the listener fails to start, ready stays unset and false is returned.
				return false;
			}
			#endregion

            ready = true;
            
            return true;
		}

		protected override bool AcceptConnection()
		{
			// AcceptTcpClient blocks until the server connects. Only this one connection is taken,
			// so the listener is stopped straight afterwards.
			client=listener.AcceptTcpClient();
			listener.Stop();
			
			stream=client.GetStream();
			
			connected=true;

			return true;
		}

        public string GetPortArgument()
        {
            // The first four address bytes are written out one by one, in dotted-quad order.
            byte[] bytes=endPoint.Address.GetAddressBytes();
			
			string argument=bytes[0].ToString()+",";
			
			argument+=bytes[1].ToString()+",";
			argument+=bytes[2].ToString()+",";
			argument+=bytes[3].ToString()+",";
			argument+=(endPoint.Port/256).ToString()+",";
            argument+=(endPoint.Port-endPoint.Port/256*256).ToString();

            return argument;
        }
	}
}
