/*
 * Base for one data connection, either an outgoing connect or a listener waiting for the server.
 * GetStream finishes the connection through the subclass's AcceptConnection when needed, sets the
 * read and write timeouts and returns the stream. It returns null if accepting fails. Close stops
 * any listener and closes the socket.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace MELVALOR.Net.DataConnection
{
	/// <summary>データコネクションの基本クラス</summary>
	internal abstract class DataChannel
	{
		/// <summary>相手とつながったか</summary>
		protected bool connected;
		/// <summary>接続を受け入れる用意ができたか</summary>
		protected bool ready;
		protected TcpClient client;
		protected NetworkStream stream;
		protected IPEndPoint endPoint;
		protected TcpListener listener;

		/// <summary>接続する、または待ち受けを始める</summary>
		public abstract bool OpenConnection();

		/// <summary>相手との接続を確立する</summary>
		protected abstract bool AcceptConnection();

		/// <summary>接続を確立し、そのストリームを返す</summary>
		/// <param name="timeout">読み書きを待つミリ秒</param>
		public Stream GetStream(int timeout)
		{
			if(!connected&&!AcceptConnection())return null;

			client.ReceiveTimeout=timeout;
			client.SendTimeout=timeout;

			return stream;
		}

		public void Close()
		{
			if(listener!=null)listener.Stop();
			if(client!=null)client.Close();
		}
	}
}
