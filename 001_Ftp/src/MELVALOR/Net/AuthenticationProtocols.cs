namespace MELVALOR.Net
{
	/// <summary>
	/// 暗号化通信の方式
	/// </summary>
	public enum AuthenticationProtocols
	{
		/// <summary>AUTH TLS、AUTH SSLの順に試し、どちらも拒否されれば暗号化しない</summary>
		Automatic,
		/// <summary>AUTH TLS</summary>
		ExplicitTLS,
		/// <summary>AUTH SSL</summary>
		ExplicitSSL,
		/// <summary>接続直後からTLS</summary>
		Implicit,
		/// <summary>暗号化しない</summary>
		NoAuthentication
	}
}
