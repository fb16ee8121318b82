/*
 * Carries a server certificate to CertificateValidation handlers.
 * FtpClient.OnCertificateValidation accepts the certificate unless a handler sets Cancel, and a
 * refusal makes the TLS handshake fail.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace MELVALOR.Net
{
	/// <summary>
	/// サーバー証明書の検証を求めるイベントのハンドラ
	/// </summary>
	public delegate void CertificateValidationHandler(object sender,CertificateValidationArgs e);

	/// <summary>
	/// 検証するサーバー証明書。Cancelを立てると接続を拒否する。
	/// </summary>
	public class CertificateValidationArgs : EventArgs
	{
		private X509Certificate certificate;
		private bool cancel;

		public X509Certificate Certificate
		{
			get{return	certificate;}
		}

		public bool Cancel
		{
			get{return	cancel;}
			set{cancel=value;}
		}

		public CertificateValidationArgs(X509Certificate certificate)
		{
			this.certificate=certificate;
		}
	}
}
