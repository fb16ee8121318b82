/*
 * Shows a server certificate's subject, issuer, serial number, validity dates and thumbprint in a
 * form, and the user's choice comes back as OK together with a CertificateDecision. The
 * X509Certificate constructor wraps its argument in X509Certificate2 and defers to the other
 * constructor, which builds the controls and fills them through Reset.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;

namespace Security.Dialogs
{
	/// <summary>
	/// FTPサーバーの証明書を管理する際使います
	/// </summary>
	public partial class CertificateDialog : System.Windows.Forms.Form
	{
		private X509Certificate2 cert;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.TextBox textBox4;
		private System.Windows.Forms.TextBox textBox5;
		private System.Windows.Forms.TextBox textBox6;
		private System.Windows.Forms.TextBox textBox7;
		private System.Windows.Forms.TextBox textBox8;
		private System.Windows.Forms.TextBox textBox9;
		private System.Windows.Forms.TextBox textBox10;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.RadioButton rbtnOk;
		private System.Windows.Forms.RadioButton radioButton6;
		private System.Windows.Forms.RadioButton rbtnNotJudge;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;

		/// <summary>
		/// CertificateDialogクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="certificate">対象となる証明書</param>
		public CertificateDialog(X509Certificate certificate)
			: this(new X509Certificate2(certificate))
		{
		}

		/// <summary>
		/// CertificateDialogクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="certificate">対象となる証明書</param>
		public CertificateDialog(X509Certificate2 certificate)
		{

			this.InitializeComponent();
			this.cert = certificate;
			// Reset needs both the controls and cert, so it has to run after InitializeComponent
			// and after the assignment.
			this.Reset();
		}
		private void Reset()
		{
			// Each match is one key=value pair whose value runs up to the next comma: "CN=host,
			// O=Org, OU=Unit" fills the boxes with host, Org and Unit, a value that holds a comma
			// is cut there, and a repeated key keeps its last value.
			Regex regex = new Regex("(?<key>[\\w]+)=(?<data>[^,]+)");
			Match m = regex.Match(this.cert.Subject);
			while (m.Success)
			{
				// Only CN, O and OU are shown; other keys such as C or L are skipped, for the
				// issuer below as well.
				switch (m.Groups["key"].Value)
				{
					case "CN":
						this.textBox2.Text = m.Groups["data"].Value;
						break;
					case "O":
						this.textBox3.Text = m.Groups["data"].Value;
						break;
					case "OU":
						this.textBox4.Text = m.Groups["data"].Value;
						break;

				}
				m = m.NextMatch();
			}
			this.textBox5.Text = this.cert.SerialNumber;
			m = regex.Match(this.cert.Issuer);
			while (m.Success)
			{
				switch (m.Groups["key"].Value)
				{
					case "CN":
						this.textBox6.Text = m.Groups["data"].Value;
						break;
					case "O":
						this.textBox7.Text = m.Groups["data"].Value;
						break;
					case "OU":
						this.textBox8.Text = m.Groups["data"].Value;
						break;

				}
				m = m.NextMatch();

			}
			this.textBox9.Text = this.cert.GetEffectiveDateString();
			this.textBox10.Text = this.cert.GetExpirationDateString();
			string thumbprint = string.Empty;
			// Splits the hex thumbprint into byte pairs joined by colons, so A1B2C3 becomes
			// A1:B2:C3.
			for (int i = 0; i < this.cert.Thumbprint.Length; i += 2)
			{
				if (thumbprint.Length != 0)
					thumbprint += ":";
				thumbprint += this.cert.Thumbprint.Substring(i, 2);
			}
			this.textBox1.Text = thumbprint;
		}
		/// <summary>
		/// CertificateValidator reads the decision only when the result is OK and treats every
		/// other dialog result as a rejection.
		/// </summary>
		private void OnBtnOk(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>使用されているすべてのリソースをクリーンアップします。</summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container when one exists, then lets the form release its own
			// controls.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 証明書ダイアログを表示する際のアクションを表します
		/// </summary>
		public enum CertificateDecision
		{
			/// <summary>
			/// この証明書を受け入れます
			/// </summary>
			Accept = 0,
			/// <summary>
			/// この証明書を拒否します
			/// </summary>
			Reject = 1,
			/// <summary>
			/// この証明書を受け入れ、記憶します
			/// </summary>
			AcceptAndRemember = 2
		}
	}
}
