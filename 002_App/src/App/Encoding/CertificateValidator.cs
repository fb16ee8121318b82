/*
 * Decides whether a server certificate is accepted, asking the user through CertificateDialog
 * unless an equal certificate was accepted earlier, and keeps the last accepted one along with a
 * flag saying whether it should persist. SaveToIni and LoadFromIni move a remembered certificate
 * to and from the settings as Base64 of its raw data. Validate, SaveToIni and LoadFromIni take the
 * same lock.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

using System.Security.Cryptography.X509Certificates;
using MELVALOR.Net;

using App.Resources;
using Security.Dialogs;

namespace App.Encoding
{
  internal class CertificateValidator
  {
	  private X509Certificate ServerCertificate;
	  private bool Remembered;
	  private object locker;

	  public bool HasCertificate{
		  get{ return (this.ServerCertificate != null); }

	  }

      /// <summary>
      /// 初期化を行います
      /// </summary>
      public CertificateValidator()
      {
		  this.Remembered = false;
		  this.locker = new object();
      }

      /// <summary>   
	  /// サーバーの証明書を検証します。
      /// </summary>
      /// <param name="certificate">サーバーの証明書</param>
      /// <returns>証明書を受け入れた場合True</returns>
	  public bool Validate(X509Certificate certificate)
	  {
		  lock (this.locker)
		  {
			  // A certificate equal to the stored one is accepted without a dialog, and this
			  // includes one restored by LoadFromIni.
			  if (this.ServerCertificate != null
				  && this.ServerCertificate.Equals(certificate))
				  return true;
			  CertificateDialog cf = new CertificateDialog(certificate);
			  cf.Message = "サーバーの証明書に信頼されない情報がありました。";
			  cf.Picture = ImageLists.Instance.ExecutionIcons.Images[9];
			  
			  switch (cf.ShowDialog())
			  {
			  	case DialogResult.OK:
					switch (cf.Answer)
					{
						case CertificateDialog.CertificateDecision.Accept:
							// A copy of the certificate is kept, and Remembered records whether the
							// user asked to remember it.
							this.ServerCertificate = new System.Security.Cryptography.X509Certificates.X509Certificate(certificate);							
							this.Remembered = false;
							return true;
						case CertificateDialog.CertificateDecision.AcceptAndRemember:
							this.ServerCertificate = new System.Security.Cryptography.X509Certificates.X509Certificate(certificate);							
							this.Remembered = true;
							return true;
						// Any other answer rejects the certificate and leaves the stored one
						// unchanged, as Cancel or any other dialog result does.
						default:
							return false;
					}
				  case DialogResult.Cancel:
				  default:
		  			return false;
			  }
		  }
	  }

	  /// <summary>
	  /// Needs a stored certificate (see HasCertificate), which is wrapped in X509Certificate2 for
	  /// the system viewer owned by the given window handle.
	  /// </summary>
	  public void ShowCertificate(IntPtr handle)
	  {
			 System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(new System.Security.Cryptography.X509Certificates.X509Certificate2(this.ServerCertificate), handle);
	  }
	  public void ForgetCertificate()
	  {
		  // Remembered is left as it is, but SaveToIni checks the certificate first, so the
		  // settings key is cleared on the next save.
		  this.ServerCertificate = null;
	  }

	  /// <summary>
	  /// 記憶するように受け入れた証明書を設定ファイルに書き込みます。それ以外はキーを消します。
	  /// </summary>
	  public void SaveToIni(App.Binding.SettingsBinder settings, int version)
	  {
		  lock (this.locker)
		  {
			  if (this.ServerCertificate != null && this.Remembered)
				  settings.WriteValueS<string>(CertificateKey, Convert.ToBase64String(this.ServerCertificate.GetRawCertData()), null);
			  else
				  settings.ClearValue(CertificateKey);
		  }
	  }

	  /// <summary>
	  /// 記憶した証明書を設定ファイルから読み込みます。
	  /// </summary>
	  public void LoadFromIni(App.Binding.SettingsBinder settings, int version)
	  {
		  string data = settings.ReadValueS<string>(CertificateKey, string.Empty);
		  lock (this.locker)
		  {
			  // A missing key reads as the empty default, which leaves any current certificate in
			  // place.
			  if (data.Length == 0)
				  return;
			  this.ServerCertificate = new X509Certificate(Convert.FromBase64String(data));
			  this.Remembered = true;
		  }
	  }

	  private const string CertificateKey = "ServerCertificate";
	  
  }
}
