/*
 * Raised when the server connection fails, keeping the underlying exception as InnerException.
 */
using System;

namespace MELVALOR.Net
{
	/// <summary>
	/// サーバーに接続できなかったときの例外
	/// </summary>
	public class ServerConnectException : Exception
	{
		public ServerConnectException(string message,Exception innerException):base(message,innerException)
		{
		}
	}
}
