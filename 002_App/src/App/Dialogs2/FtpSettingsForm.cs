/*
 * Runs a step-by-step wizard that collects an FTP account's name, server and port, logon, local
 * and remote folders, listing command, connection mode, encryption and parallel connection count,
 * then copies them into the FtpSiteSettings held in settings. Text and radio handlers keep each
 * page's IsReady flag in step with its inputs. The check buttons build a throwaway FtpSiteSettings
 * from the current inputs and probe the server through TestConnection or TestEncryption, then
 * write the outcome to a result label and may select radio buttons on the user's behalf.
 * SaveInputValues does the final copy unless showOptionsCheckBox is ticked; ticking that box also
 * marks every page. All probes run synchronously on the UI thread, so each handler disables its
 * button and forces a repaint first; MultiLineLabel exposes a label's text as an array of lines.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using MELVALOR;
using MELVALOR.Net;
using MELVALOR.IO;

using Wizard;
using App.Dialogs2;
using App.Resources;
using App.Config;
using App.Encoding;


namespace App.Dialogs2
{
	/// <summary>
	///ｵﾌﾟｼｮﾝｺﾝﾄﾛｰﾙ
	/// </summary>
	public partial class FtpSettingsForm : Wizard.SettingsWizard
	{
		#region 列挙型

		/// <summary>
		///接続確認時の結果を表します
		/// </summary>
		private enum ConnectionResult
		{
			/// <summary>
			///サーバーアドレスの解決に失敗した場合
			/// </summary>
			HostResolveFailed,

			/// <summary>
			///サーバーへの接続に失敗した場合
			/// </summary>
			ConnectFailed,

			/// <summary>
			///サーバーへのログオンに失敗した場合
			/// </summary>
			LogonFailed,

			/// <summary>
			///サーバー内のフォルダパスが不正である場合
			/// </summary>
			FolderNotFound,

			/// <summary>
			///成功した場合
			/// </summary>
			Succeeded
		}

		#endregion


		#region ﾌｨｰﾙﾄﾞ

		/// <summary>
		/// Designer-created wizard pages and controls follow; the handlers below read their values
		/// and set each page's IsReady and IsMarked flags.
		/// </summary>
		private Wizard.WizardPage introPage;

		private Wizard.WizardPage accountPage;

		private Wizard.WizardPage serverPage;

		private Wizard.WizardPage logonPage;

		private Wizard.WizardPage folderPage;

		private Wizard.WizardPage listTypePage;

		private Wizard.WizardPage connectionCountPage;

		private Wizard.WizardPage finishPage;

		private System.Windows.Forms.TextBox accountNameTextBox;

		private MultiLineLabel multiLineLabel1;

		private MultiLineLabel multiLineLabel2;

		private MultiLineLabel multiLineLabel3;

		private System.Windows.Forms.TextBox serverAddressTextBox;

		private MultiLineLabel multiLineLabel4;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.NumericUpDown portNumericUpDown;

		private System.Windows.Forms.Button connectionTestButton;

		private MultiLineLabel multiLineLabel5;

		private System.Windows.Forms.Label connectionTestResultLabel;

		private MultiLineLabel multiLineLabel6;

		private System.Windows.Forms.Label label3;

		private MultiLineLabel multiLineLabel7;

		private System.Windows.Forms.TextBox userIdTextBox;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.TextBox passwordTextBox;

		private System.Windows.Forms.Label logonTestResultLabel;

		private System.Windows.Forms.Button logonTestButton;

		private System.Windows.Forms.Label folderCheckResultLabel;

		private System.Windows.Forms.Button folderCheckButton;

		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.TextBox remoteFolderTextBox;

		private System.Windows.Forms.Label label6;

		private MultiLineLabel multiLineLabel8;

		private System.Windows.Forms.TextBox localFolderTextBox;

		private MultiLineLabel multiLineLabel9;

		private MultiLineLabel multiLineLabel10;

		private System.Windows.Forms.Button browseButton;

		private MultiLineLabel multiLineLabel11;

		private System.Windows.Forms.RadioButton nlistWithRRadioButton;

		private System.Windows.Forms.RadioButton listRadioButton;

		private System.Windows.Forms.RadioButton nlistRadioButton;

		private System.Windows.Forms.Button commandCheckButton;

		private System.Windows.Forms.Label commandCheckResultLabel;

		private System.Windows.Forms.RadioButton activeModeRadioButton;

		private System.Windows.Forms.RadioButton passiveModeRadioButton;

		private System.Windows.Forms.GroupBox listTypeGroupBox;

		private System.Windows.Forms.GroupBox connectionModeGroupBox;

		private MultiLineLabel multiLineLabel12;

		private System.Windows.Forms.NumericUpDown connectionCountNumericUpDown;

		private System.Windows.Forms.Label label7;

		private System.Windows.Forms.Label label8;

		private System.Windows.Forms.Label connectionCountResultLabel;

		private System.Windows.Forms.Button connectionCountCheckButton;

		private MultiLineLabel multiLineLabel13;

		/// <summary>
		/// Holds designer components so that Dispose can release them together.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// When checked, SaveInputValues copies nothing and IsValidationDisabled reports true;
		/// ShowOptionsCheckBox_CheckedChanged mirrors its state into every page's IsMarked.
		/// </summary>
		private System.Windows.Forms.CheckBox showOptionsCheckBox;

		private Wizard.WizardPage encryptionPage;

		private System.Windows.Forms.Label encryptionCheckResultLabel;

		private System.Windows.Forms.Button encryptionCheckButton;

		private MultiLineLabel multiLineLabel14;

		private System.Windows.Forms.RadioButton explicitTlsRadioButton;

		private System.Windows.Forms.RadioButton explicitSslRadioButton;

		private System.Windows.Forms.RadioButton implicitRadioButton;

		private System.Windows.Forms.RadioButton noEncryptionRadioButton;

		/// <summary>
		/// Target of SaveInputValues and source of certificate decisions in ValidateCertificate;
		/// the probes never write to it, because they build their own FtpSiteSettings.
		/// </summary>
		private FtpSiteSettings settings;

		/// <summary>
		/// Attached to every client that TestEncryption creates, so certificate checks during the
		/// encryption probe go through it.
		/// </summary>
		private CertificateValidationHandler certificateValidationHandler;

		#endregion


		#region ﾌﾟﾛﾊﾟﾃｨ

		/// <summary>
		/// Exposes the settings object that SaveInputValues fills, so a caller can read the result
		/// after the wizard closes.
		/// </summary>
		internal FtpSiteSettings Settings
		{
			get
			{
				return this.settings;
			}
		}

		#endregion


		#region 呼び出し管理

		/// <summary>
		///このｵﾌﾞｼﾞｪｸﾄに割り当てられてるﾘｿｰｽなどを破棄し終了
		/// </summary>
		/// <param name="disposing">ﾏﾈｰｼﾞﾘｿｰｽとｱﾝﾏﾈｰｼﾞﾘｿｰｽの両方を破棄する場合はtrue、
		///ｱﾝﾏﾈｰｼﾞﾘｿｰｽのみを破棄する場合はfalse</param>
		protected override void Dispose(bool disposing)
		{
			// components is null when the designer added no components, so the null check avoids a
			// NullReferenceException during disposal.
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			// 基本ｸﾗｽに呼ばせる
			base.Dispose( disposing );
		}

		#endregion


		#region ｺｰﾄﾞｲﾍﾞﾝﾄ

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ1のバックアップフォルダ場所が入力されてたかを調べる
		/// </summary>
		private void AccountNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// The account page can advance only when a name is present; an empty box blocks it
			// again at once.
			if(this.accountNameTextBox.Text.Length == 0)
			{
				this.accountPage.IsReady = false;
				return;
			}
			else
			{
				this.accountPage.IsReady = true;
			}
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ2のサーバー名が入力されてたかを調べる
		/// </summary>
		private void ServerAddressTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Only emptiness is checked here; whether the name resolves is left to
			// TestConnection's HostResolveFailed result.
			if(this.serverAddressTextBox.Text.Length == 0)
			{
				this.serverPage.IsReady = false;
				return;
			}
			else
			{
				this.serverPage.IsReady = true;
			}
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ2の接続確認
		/// </summary>
		private void ConnectionTestButton_Click(object sender, System.EventArgs e)
		{
			// Shows a neutral "testing" message in the normal text colour and disables the button
			// so it cannot be clicked again while the blocking probe runs.
			this.connectionTestResultLabel.Text = "接続テストをしています";
			this.connectionTestResultLabel.ForeColor = SystemColors.WindowText;
			this.connectionTestButton.Enabled = false;

			this.Refresh();			// ラベルのテキスト更新が遅いので

			// A null path makes TestConnection skip the remote folder check. Every result other
			// than a resolve or connect failure falls to the default branch, so a refused logon
			// still counts as a successful connection here, because this step only tests
			// reachability.
			switch(this.TestConnection(null) )
			{
				// サーバーアドレスの解決に失敗した場合
				case ConnectionResult.HostResolveFailed:
					this.connectionTestResultLabel.Text = "サーバーアドレスの取得に失敗しました\r\nサーバー名を確認してください";
					this.connectionTestResultLabel.ForeColor = Color.Red;
					this.connectionTestButton.Enabled = true;
					return;

				// サーバーへの接続に失敗した場合
				case ConnectionResult.ConnectFailed:
					this.connectionTestResultLabel.Text = "サーバーへの接続に失敗しました\r\nサーバー名、ポート番号を確認してください";
					this.connectionTestResultLabel.ForeColor = Color.Red;
					this.connectionTestButton.Enabled = true;
					return;

				// 成功した場合
				default:
					this.connectionTestResultLabel.Text = "サーバーへの接続が成功しました";
					this.connectionTestResultLabel.ForeColor = Color.Blue;
					this.connectionTestButton.Enabled = true;
					return;
			}
		}

		/// <summary>
		///サーバーへの接続確認
		/// </summary>
		/// <param name="remotePath">サーバー内ファイル・フォルダのパス名</param>
		/// <returns>接続結果を示す値</returns>
		private FtpSettingsForm.ConnectionResult TestConnection(string remotePath)
		{
			// The probe uses a fresh FtpSiteSettings built from the current text boxes, so testing
			// never changes the settings field that SaveInputValues fills.
			FtpSiteSettings site = new FtpSiteSettings();

			site.ServerAddress = this.serverAddressTextBox.Text;
			site.ServerPort = (int)this.portNumericUpDown.Value;
			site.UserId = this.userIdTextBox.Text;
			site.Password = this.passwordTextBox.Text;

			// A null client is reported as a resolve failure; this is the only path that yields
			// HostResolveFailed.
			FtpClient client = site.CreateClient();

			if(client == null)
			{
				return ConnectionResult.HostResolveFailed;
			}

			try
			{
				// Connect returning false means the server was reached but refused the logon,
				// while a ServerConnectException means the server could not be reached at all.
				if((!client.Connect()))
				{
					return ConnectionResult.LogonFailed;
				}
			}
			catch(ServerConnectException)
			{
				return ConnectionResult.ConnectFailed;
			}
			catch(System.NullReferenceException)
			{
				return ConnectionResult.FolderNotFound;
			}

			// The remote folder is checked only when a path was given. Its existence is tested
			// through a DirectoryInfo bound to the connected client, and the client is closed on
			// both the failure and the success path.
			if(remotePath != null)
			{
				DirectoryInfo directory = new DirectoryInfo(client, remotePath);
				if(directory.Exists == false)
				{
					client.Close();
					return ConnectionResult.FolderNotFound;
				}
			}

			client.Close();
			return ConnectionResult.Succeeded;
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ3のユーザー名が入力されてたかを調べる
		/// </summary>
		private void UserIdTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// UserIdTextBox_TextChanged and PasswordTextBox_TextChanged share one rule, so the
			// logon page becomes ready only when both boxes hold text, in whichever order they are
			// filled.
			if((this.userIdTextBox.Text.Length == 0) || (this.passwordTextBox.Text.Length == 0))
			{
				this.logonPage.IsReady = false;
				return;
			}
			else
			{
				this.logonPage.IsReady = true;
			}
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ3のﾊﾟｽﾜｰﾄﾞが入力されてたかを調べる
		/// </summary>
		private void PasswordTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if((this.userIdTextBox.Text.Length == 0) || (this.passwordTextBox.Text.Length == 0))
			{
				this.logonPage.IsReady = false;
				return;
			}
			else
			{
				this.logonPage.IsReady = true;
			}
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ3の接続確認
		/// </summary>
		private void LogonTestButton_Click(object sender, System.EventArgs e)
		{
			this.logonTestResultLabel.Text = "ログオンテストをしています";
			this.logonTestResultLabel.ForeColor = SystemColors.WindowText;
			this.logonTestButton.Enabled = false;

			this.Refresh();			// ラベルのテキスト更新が遅いので

			// Unlike the connection test, LogonFailed gets its own red message here, because a
			// wrong user name or password is exactly what this step verifies.
			switch(this.TestConnection(null) )
			{
				// サーバーアドレスの解決に失敗した場合
				case ConnectionResult.HostResolveFailed:
					this.logonTestResultLabel.Text = "サーバーアドレスの取得に失敗しました\r\nサーバー名を確認してください";
					this.logonTestResultLabel.ForeColor = Color.Red;
					this.logonTestButton.Enabled = true;
                    return;

				// サーバーへの接続に失敗した場合
				case ConnectionResult.ConnectFailed:
					this.logonTestResultLabel.Text = "サーバーへの接続に失敗しました\r\nサーバー名、ポート番号を確認してください";
					this.logonTestResultLabel.ForeColor = Color.Red;
					this.logonTestButton.Enabled = true;
					return;

				// サーバーへのログオンに失敗した場合
				case ConnectionResult.LogonFailed:
					this.logonTestResultLabel.Text = "サーバーへのログオンに失敗しました\r\nユーザー名、パスワードを確認してください";
					this.logonTestResultLabel.ForeColor = Color.Red;
					this.logonTestButton.Enabled = true;
					return;

				// 成功した場合
				default:
					this.logonTestResultLabel.Text = "サーバーへのログオンが成功しました";
					this.logonTestResultLabel.ForeColor = Color.Blue;
                    this.logonTestButton.Enabled = true;
                    return;
			}
		}

		/// <summary>
		///ﾘｽﾄｱｯﾌﾟｽﾃｯﾌﾟ1のリストア先が入力されてたかを調べる
		/// </summary>
		private void LocalFolderTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// The folder page needs both a local and a remote path. Both handlers test both boxes,
			// so clearing either one makes the page not ready again.
			if((this.localFolderTextBox.Text.Length == 0) || (this.remoteFolderTextBox.Text.Length == 0))
			{
				this.folderPage.IsReady = false;
				return;
			}
			else
			{
				this.folderPage.IsReady = true;
			}
		}

		/// <summary>
		///ﾘｽﾄｱｯﾌﾟｽﾃｯﾌﾟ1のリストア元が入力されてたかを調べる
		/// </summary>
		private void RemoteFolderTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if((this.localFolderTextBox.Text.Length == 0) || (this.remoteFolderTextBox.Text.Length == 0))
			{
				this.folderPage.IsReady = false;
				return;
			}
			else
			{
				this.folderPage.IsReady = true;
			}
		}

		/// <summary>
		///ﾌｫﾙﾀﾞ選択ﾀﾞｲｱﾛｸﾞを表示
		/// </summary>
		private void BrowseButton_Click(object sender, System.EventArgs e)
		{
			// The using block disposes the dialog whether the user picks a folder or cancels;
			// cancelling leaves the text box unchanged.
			using(FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = "ローカルフォルダの場所を選択してください";

				if(dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				// Setting Text raises LocalFolderTextBox_TextChanged, which updates the folder
				// page's readiness.
				this.localFolderTextBox.Text = dialog.SelectedPath;
			}
		}

		/// <summary>
		///リストアステップ3でサーバーが存在するか確認
		/// </summary>
		private void FolderCheckButton_Click(object sender, System.EventArgs e)
		{
			this.folderCheckResultLabel.Text = "フォルダの確認をしています";
			this.folderCheckResultLabel.ForeColor = SystemColors.WindowText;
			this.folderCheckButton.Enabled = false;

			this.Refresh();			// ラベルのテキスト更新が遅いので


			// The local folder is checked before any network work. If it is missing, the user may
			// create it; a creation error or a refusal stops the check with a red message and
			// never contacts the server.
			if(System.IO.Directory.Exists(this.localFolderTextBox.Text) == false)
			{
				if(MessageDialogs.ConfirmCreateLocalFolder(this) == DialogResult.Yes)
				{
					try
					{
						System.IO.Directory.CreateDirectory(this.localFolderTextBox.Text);
					}
					catch
					{
						this.folderCheckResultLabel.Text = "フォルダの作成に失敗しました";
						this.folderCheckResultLabel.ForeColor = Color.Red;
						this.folderCheckButton.Enabled = true;
						return;
					}
				}
				else
				{
					this.folderCheckResultLabel.Text = "ローカルフォルダのパスが間違っています";
					this.folderCheckResultLabel.ForeColor = Color.Red;
					this.folderCheckButton.Enabled = true;
					return;
				}
			}


			// Passing the remote folder text makes TestConnection also confirm that folder on the
			// server, so FolderNotFound can occur here.
			switch(this.TestConnection(this.remoteFolderTextBox.Text) )
			{
				// サーバーアドレスの解決に失敗した場合
				case ConnectionResult.HostResolveFailed:
					this.folderCheckResultLabel.Text = "サーバーアドレスの取得に失敗しました\r\nサーバー名を確認してください";
					this.folderCheckResultLabel.ForeColor = Color.Red;
					this.folderCheckButton.Enabled = true;
					return;

				// サーバーへの接続に失敗した場合
				case ConnectionResult.ConnectFailed:
					this.folderCheckResultLabel.Text = "サーバーへの接続に失敗しました\r\nサーバー名、ポート番号を確認してください";
					this.folderCheckResultLabel.ForeColor = Color.Red;
					this.folderCheckButton.Enabled = true;
					return;

				// サーバーへのログオンに失敗した場合
				case ConnectionResult.LogonFailed:
					this.folderCheckResultLabel.Text = "サーバーへのログオンに失敗しました\r\nユーザー名、パスワードを確認してください";
					this.folderCheckResultLabel.ForeColor = Color.Red;
					this.folderCheckButton.Enabled = true;
					return;

				// サーバー内のフォルダパスが存在しない場合
				case ConnectionResult.FolderNotFound:
					this.folderCheckResultLabel.Text = "ＦＴＰ内のフォルダが見つかりません\r\nリモートフォルダの設定を確認してください";
					this.folderCheckResultLabel.ForeColor = Color.Red;
					this.folderCheckButton.Enabled = true;
					return;

				// 成功した場合
				default:
					this.folderCheckResultLabel.Text = "フォルダの確認に成功しました";
					this.folderCheckResultLabel.ForeColor = Color.Blue;
					this.folderCheckButton.Enabled = true;
					return;
			}
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟ・リストアｽﾃｯﾌﾟ1のﾘﾝｸが確立されてるか確認
		/// </summary>
		private void ListTypeRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// ListTypeRadioButton_CheckedChanged and ConnectionModeRadioButton_CheckedChanged
			// apply the same rule: the page is ready only when one listing command and one
			// connection mode are both chosen, so a lone list-type choice leaves it not ready.
			if((this.listRadioButton.Checked == true) || (this.nlistWithRRadioButton.Checked == true) || (this.nlistRadioButton.Checked == true))
			{
				if((this.activeModeRadioButton.Checked == true) ||(this.passiveModeRadioButton.Checked == true))
				{
					this.listTypePage.IsReady = true;
					return;
				}
			}
			this.listTypePage.IsReady = false;
			return;
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟ・リストアｽﾃｯﾌﾟ1のﾘﾝｸが確立されてるか確認
		/// </summary>
		private void ConnectionModeRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if((this.listRadioButton.Checked == true) || (this.nlistWithRRadioButton.Checked == true) || (this.nlistRadioButton.Checked == true))
			{
				if((this.activeModeRadioButton.Checked == true) ||(this.passiveModeRadioButton.Checked == true))
				{
					this.listTypePage.IsReady = true;
					return;
				}
			}
			this.listTypePage.IsReady = false;
			return;
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟ・リストアｽﾃｯﾌﾟ1の接続確認
		/// </summary>
		private void CommandCheckButton_Click(object sender, System.EventArgs e)
		{
			this.commandCheckResultLabel.Text = "利用可能なコマンドを確認しています";
			this.commandCheckResultLabel.ForeColor = SystemColors.WindowText;
			this.commandCheckButton.Enabled = false;

			this.Refresh();			// ラベルのテキスト更新が遅いので

			// This first confirms the server, logon and remote folder. Only the default branch
			// goes on to probe connection modes and listing commands over a second connection.
			switch(this.TestConnection(this.remoteFolderTextBox.Text) )
			{
				// サーバーアドレスの解決に失敗した場合
				case ConnectionResult.HostResolveFailed:
					this.commandCheckResultLabel.Text = "サーバーアドレスの取得に失敗しました\r\nサーバー名を確認してください";
					this.commandCheckResultLabel.ForeColor = Color.Red;
					this.commandCheckButton.Enabled = true;
					return;

				// サーバーへの接続に失敗した場合
				case ConnectionResult.ConnectFailed:
					this.commandCheckResultLabel.Text = "サーバーへの接続に失敗しました\r\nサーバー名、ポート番号を確認してください";
					this.commandCheckResultLabel.ForeColor = Color.Red;
					this.commandCheckButton.Enabled = true;
					return;

				// サーバーへのログオンに失敗した場合
				case ConnectionResult.LogonFailed:
					this.commandCheckResultLabel.Text = "サーバーへのログオンに失敗しました\r\nユーザー名、パスワードを確認してください";
					this.commandCheckResultLabel.ForeColor = Color.Red;
					this.commandCheckButton.Enabled = true;
					return;

				// サーバー内のフォルダパスが存在しない場合
				case ConnectionResult.FolderNotFound:
					this.commandCheckResultLabel.Text = "ＦＴＰ内のフォルダが見つかりません\r\nリモートフォルダの設定を確認してください";
					this.commandCheckResultLabel.ForeColor = Color.Red;
					this.commandCheckButton.Enabled = true;
					return;

				// 成功した場合
				default:
					// 接続
					FtpSiteSettings site = new FtpSiteSettings();

					site.ServerAddress = this.serverAddressTextBox.Text;
					site.ServerPort = (int)this.portNumericUpDown.Value;
					site.UserId = this.userIdTextBox.Text;
					site.Password = this.passwordTextBox.Text;

					// This second client is used for the mode and command probes; the earlier
					// TestConnection call already closed its own client.
					FtpClient client = site.CreateClient();
					client.Connect();

                    // 接続モードの確認
                    DirectoryInfo directory = new DirectoryInfo(client, this.remoteFolderTextBox.Text);
                    DirectoryInfo[] directories;

                    // Listing starts with LIST in passive mode. If the listing throws, the same
                    // directory is refreshed and retried in active mode, and only a second failure
                    // ends the check with a data connection error.
                    client.ListType = ListType.List;
                    client.ConnectionMode = ConnectionModes.Passive;
                    try
                    {
                        directories = directory.GetDirectories();
                    }
                    catch
                    {
                        client.ConnectionMode = ConnectionModes.Active;
                        // Refresh is called before the retry so that the listing is fetched again
                        // under the new mode.
                        directory.Refresh();
                        try
                        {
                            directories = directory.GetDirectories();
                        }
                        catch
                        {
                            this.commandCheckResultLabel.Text = "データコネクションが確立できません\r\nネットワークの設定を確認してください";
                            this.commandCheckResultLabel.ForeColor = Color.Red;
                            this.commandCheckButton.Enabled = true;
                            client.Close();
                            return;
                        }
                    }

                    // The mode left on the client after the probe is the one that worked, so it
                    // picks both the message and the radio button. For example, a passive failure
                    // followed by an active success selects activeModeRadioButton.
                    switch(client.ConnectionMode)
                    {
                        case ConnectionModes.Passive:
                            this.commandCheckResultLabel.Text = "Passiveモードでの接続に成功しました";
                            this.passiveModeRadioButton.Checked = true;
                            break;
                        case ConnectionModes.Active:
                            this.commandCheckResultLabel.Text = "Activeモードでの接続に成功しました";
                            this.activeModeRadioButton.Checked = true;
                            break;
                    }

                    this.commandCheckResultLabel.ForeColor = Color.Blue;
                    // Paints the mode result before the slower folder walk and command probe that
                    // follow on the UI thread.
                    this.Refresh();

                    // サーバー内にファイルを発見するまでフォルダ移動
                    while(true)
                    {
                        // Each pass lists the current folder and steps into its first subfolder,
                        // stopping at the first folder that has none. For example, remote/a/b with
                        // b empty ends on b; the command probe then lists that folder.
                        directory.Refresh();
                        directories = directory.GetDirectories();
                        if(directories.Length == 0)
                        {
                            break;
                        }
                        directory = directories[0];
                    }


                    // NLST -R is probed on the folder reached above. The list cache is cleared
                    // first so that the listing is fetched again with the new command. Success
                    // selects the NLST -R option; an exception falls back to selecting LIST.
                    client.ListType = ListType.NListWithR;
                    client.ListCacheRefresh();
                    try
                    {
                        directories = directory.GetDirectories();
                        this.commandCheckResultLabel.Text += "\r\n「NLST -R付」コマンドが利用可能です";
                        this.nlistWithRRadioButton.Checked = true;
					}
					catch
					{
						this.commandCheckResultLabel.Text += "\r\n「LIST」コマンドが利用可能です";
						this.listRadioButton.Checked = true;
                    }

                    this.commandCheckButton.Enabled = true;
                    // A finished probe always leaves one list type and one mode checked, so the
                    // page is marked ready directly.
                    this.listTypePage.IsReady = true;
                    client.Close();
                    return;
            }
        }

		/// <summary>
		///ｵﾌﾟｼｮﾝｽﾃｯﾌﾟ1の暗号化通信自動確認
		/// </summary>
		private void EncryptionCheckButton_Click(object sender, System.EventArgs e)
		{
			this.encryptionCheckResultLabel.Text = "暗号化通信の確認をしています";
			this.encryptionCheckResultLabel.ForeColor = SystemColors.WindowText;
			this.encryptionCheckButton.Enabled = false;

			this.Refresh();			// ラベルのテキスト更新が遅いので

			// 暗号化通信の確認
			AuthenticationProtocols[] protocols = new AuthenticationProtocols[4]
			{
				AuthenticationProtocols.ExplicitTLS,
				AuthenticationProtocols.ExplicitSSL,
				AuthenticationProtocols.Implicit,
				AuthenticationProtocols.NoAuthentication
			};

			// All four radios are cleared first so that the check after the loop can tell whether
			// any protocol succeeded.
			this.implicitRadioButton.Checked = false;
			this.explicitSslRadioButton.Checked = false;
			this.explicitTlsRadioButton.Checked = false;
			this.noEncryptionRadioButton.Checked = false;

			foreach(AuthenticationProtocols protocol in protocols)
			{
				bool isFinished = false;

				// Resolve, connect and logon failures each leave isFinished false, so the loop
				// moves on to the next protocol. For example, if explicit TLS and SSL throw but
				// implicit connects, Implicit is selected and the loop stops.
				switch(this.TestEncryption(protocol))
				{
					// サーバーアドレスの解決に失敗した場合
					case ConnectionResult.HostResolveFailed:
						break;

					// サーバーへの接続に失敗した場合
					case ConnectionResult.ConnectFailed:
						break;

					// サーバーへのログオンに失敗した場合
					case ConnectionResult.LogonFailed:
						break;

					// 成功した場合
					case ConnectionResult.Succeeded:
						switch(protocol)
						{
							case AuthenticationProtocols.Implicit:
								this.encryptionCheckResultLabel.Text = "Implicitモードが利用可能です。";
								this.implicitRadioButton.Checked = true;
								this.encryptionCheckResultLabel.ForeColor = Color.Blue;
								break;

							case AuthenticationProtocols.ExplicitSSL:
								this.encryptionCheckResultLabel.Text = "Explicit(SSL)モードが利用可能です。";
								this.explicitSslRadioButton.Checked = true;
								this.encryptionCheckResultLabel.ForeColor = Color.Blue;
								break;

							case AuthenticationProtocols.ExplicitTLS:
								this.encryptionCheckResultLabel.Text = "Explicit(TLS)モードが利用可能です。";
								this.explicitTlsRadioButton.Checked = true;
								this.encryptionCheckResultLabel.ForeColor = Color.Blue;
								break;

							case AuthenticationProtocols.NoAuthentication:
								this.encryptionCheckResultLabel.Text = "利用可能な暗号化通信はありませんでした。";
								this.noEncryptionRadioButton.Checked = true;
								this.encryptionCheckResultLabel.ForeColor = Color.Blue;
								break;

						}
						isFinished = true;
						break;

					// Any other result ends the loop without selecting a radio button, and the
					// failure branch below then handles it.
					default:
						isFinished = true;
						break;

				}

				if(isFinished)
				{
					break;
				}
			}


			// 失敗した？
			if(((((this.implicitRadioButton.Checked == false) && (this.explicitSslRadioButton.Checked == false)) && (this.explicitTlsRadioButton.Checked == false)) && (this.noEncryptionRadioButton.Checked == false)))
			{
				// Reached when no protocol succeeded, including when the unencrypted attempt also
				// failed. The label turns red, and no encryption is still selected so that one
				// encryption option stays checked.
				this.encryptionCheckResultLabel.Text = "自動確認に失敗しました。";
				this.encryptionCheckResultLabel.ForeColor = Color.Red;
				this.noEncryptionRadioButton.Checked = true;
			}


			this.encryptionCheckButton.Enabled = true;
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟ・リストアｽﾃｯﾌﾟ1の暗号化通信ﾃｽﾄ接続
		/// </summary>
		/// <param name="protocol">確認対象の暗号化プロトコル</param>
		/// <returns>接続結果を示す値</returns>
		private FtpSettingsForm.ConnectionResult TestEncryption(AuthenticationProtocols protocol)
		{
			FtpSiteSettings site = new FtpSiteSettings();

			site.ServerAddress = this.serverAddressTextBox.Text;
			site.ServerPort = (int)this.portNumericUpDown.Value;
			site.UserId = this.userIdTextBox.Text;
			site.Password = this.passwordTextBox.Text;
			// Each attempt builds its own settings with the protocol under test, leaving the
			// form's settings field untouched.
			site.AuthenticationProtocol = protocol;

			// Implicitな場合はﾎﾟｰﾄ番号が違うことがある
			if(site.AuthenticationProtocol == AuthenticationProtocols.Implicit)
			{
				// Implicit mode overrides the entered port with 990, the port commonly used for
				// implicit FTPS. SaveInputValues applies the same override.
				site.ServerPort = 990;
			}

			// 暗号化通信ｵﾌﾟｼｮﾝ
			if(site.AuthenticationProtocol != AuthenticationProtocols.NoAuthentication)
			{
				// Every protocol except NoAuthentication turns on encryption for the probe client.
				site.IsEncrypted = true;
			}


			FtpClient client = site.CreateClient();

			if(client == null)
			{
				return ConnectionResult.HostResolveFailed;
			}
			// Attaching the handler means certificate checks on this test connection follow the
			// same rules as the account being built.
			client.CertificateValidation += certificateValidationHandler;


			try
			{
				// Here any exception during Connect counts as a connect failure, which is broader
				// than TestConnection's catch of ServerConnectException alone.
				if((!client.Connect()))
				{
					return ConnectionResult.LogonFailed;
				}
			}
			catch
			{
				return ConnectionResult.ConnectFailed;
			}

			client.Close();
			return ConnectionResult.Succeeded;
		}

		/// <summary>
		///ｵﾌﾟｼｮﾝｽﾃｯﾌﾟ1の確認
		/// </summary>
		private void ConnectionCountCheckButton_Click(object sender, System.EventArgs e)
		{
			this.connectionCountResultLabel.Text = "同時接続数を確認しています";
			this.connectionCountResultLabel.ForeColor = SystemColors.WindowText;
			this.connectionCountCheckButton.Enabled = false;

			this.Refresh();			// ラベルのテキスト更新が遅いので

			// The single-connection check runs first, so the counting below starts only once one
			// connection and logon are known to work.
			switch(this.TestConnection(null) )
			{
				// サーバーアドレスの解決に失敗した場合
				case ConnectionResult.HostResolveFailed:
					this.connectionCountResultLabel.Text = "サーバーアドレスの取得に失敗しました\r\nサーバー名を確認してください";
					this.connectionCountResultLabel.ForeColor = Color.Red;
					this.connectionCountCheckButton.Enabled = true;
					return;

				// サーバーへの接続に失敗した場合
				case ConnectionResult.ConnectFailed:
					this.connectionCountResultLabel.Text = "サーバーへの接続に失敗しました\r\nサーバー名、ポート番号を確認してください";
					this.connectionCountResultLabel.ForeColor = Color.Red;
					this.connectionCountCheckButton.Enabled = true;
					return;

				// サーバーへのログオンに失敗した場合
				case ConnectionResult.LogonFailed:
					this.connectionCountResultLabel.Text = "サーバーへのログオンに失敗しました\r\nユーザー名、パスワードを確認してください";
					this.connectionCountResultLabel.ForeColor = Color.Red;
					this.connectionCountCheckButton.Enabled = true;
					return;

                // 成功した場合
				default:
					// 接続
					FtpSiteSettings site = new FtpSiteSettings();

					site.ServerAddress = this.serverAddressTextBox.Text;
					site.ServerPort = (int)this.portNumericUpDown.Value;
					site.UserId = this.userIdTextBox.Text;
					site.Password = this.passwordTextBox.Text;

					int connectionCount = 0;

					// At most 10 simultaneous connections are opened, one after another, each held
					// open while the next is tried. The count stops at the first connection whose
					// logon is refused or that throws.
					FtpClient[] clients = new FtpClient[10];
					for(int i = 0;i < clients.Length;i++)
					{
						clients[i] = site.CreateClient();
						// A server that refuses one more connection by throwing ends the count, as a
						// refused logon does.
						try
						{
							if(clients[i].Connect() == false)
							{
								break;
							}
						}
						catch(ServerConnectException)
						{
							break;
						}

						connectionCount++;

						this.connectionCountResultLabel.Text = "接続試行数  ( " + connectionCount.ToString() + " )";
						this.Refresh();			// 表示が遅いので

						// Pauses half a second between attempts, so checking all 10 connections
						// takes about five seconds on the UI thread.
						Thread.Sleep(500);
					}

					// Only the clients counted as connected are closed. For example, if the server
					// accepts 3, clients 0 to 2 are closed and the count is 3.
					for(int j = 0;j < connectionCount;j++)
					{
						clients[j].Close();
					}

					// The measured count is written straight into the connection count box, which
					// SaveInputValues later reads.
					this.connectionCountNumericUpDown.Value = connectionCount;
					this.connectionCountResultLabel.Text = "同時に接続可能なコネクションは " + connectionCount.ToString() + " でした";
					this.connectionCountResultLabel.ForeColor = Color.Blue;
                    this.connectionCountCheckButton.Enabled = true;
					return;
            }
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟｽﾃｯﾌﾟ3から動作が移る際に全ステップに入力値をﾌﾟﾛｼﾞｪｸﾄｲﾝｽﾀﾝｽﾌｨｰﾙﾄﾞに保存する
		/// </summary>
		private void SaveInputValues(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// オプション設定が選択されている場合は何もせず終了
			if(this.showOptionsCheckBox.Checked == true)
			{
				// With options shown, nothing is copied and the settings object keeps whatever
				// values it already held.
				return;
			}


			this.settings.AccountName = this.accountNameTextBox.Text;
			this.settings.LocalFolder = this.localFolderTextBox.Text;
			this.settings.RemoteFolder = this.remoteFolderTextBox.Text;
			this.settings.ServerAddress = this.serverAddressTextBox.Text;
			this.settings.ServerPort = (int)this.portNumericUpDown.Value;

			// Radio groups are read with separate ifs, so a value is written only when one of its
			// buttons is checked; otherwise the previous value stays.
			if(this.activeModeRadioButton.Checked == true)
			{
				this.settings.ConnectionMode = ConnectionModes.Active;
			}

			if(this.passiveModeRadioButton.Checked == true)
			{
				this.settings.ConnectionMode = ConnectionModes.Passive;
			}

			this.settings.UserId = this.userIdTextBox.Text;
			this.settings.Password = this.passwordTextBox.Text;

			if(this.listRadioButton.Checked == true)
			{
				this.settings.ListType = ListType.List;
			}

			if(this.nlistWithRRadioButton.Checked == true)
			{
				this.settings.ListType = ListType.NListWithR;
			}

			if(this.nlistRadioButton.Checked == true)
			{
				this.settings.ListType = ListType.NList;
			}


			// 同時接続数が2以上ならばサブコネクションを使う
			if((2 <= this.connectionCountNumericUpDown.Value) && (false == this.nlistRadioButton.Checked))
			{
				this.settings.StatusSubConnection = true;

				// Nlst -Rはﾊﾞｯｸｱｯﾌﾟで使えない為
				if(this.settings.ListType == ListType.NList)
				{
					this.settings.ListType = ListType.NListWithR;
				}
			}
			else
			{
				this.settings.StatusSubConnection = false;
			}

			// Download and upload both use the same count from the connection count box.
			this.settings.DownForwardConnectionCount = (int)this.connectionCountNumericUpDown.Value;
			this.settings.UpForwardConnectionCount = (int)this.connectionCountNumericUpDown.Value;


			// ﾌﾟﾛﾄｺﾙと暗号化通信
			if(this.noEncryptionRadioButton.Checked == true)
			{
				// The encryption blocks run in order, and each sets the protocol only when its
				// radio is checked. IsEncrypted and IsDataTransferEncrypted are set to true only,
				// never reset here, so a value already true stays true when no encryption is
				// chosen.
				this.settings.AuthenticationProtocol = AuthenticationProtocols.NoAuthentication;
			}

			if(this.implicitRadioButton.Checked == true)
			{
				this.settings.AuthenticationProtocol = AuthenticationProtocols.Implicit;
				
				// Implicitの場合はﾎﾟｰﾄ番号が違う
				this.settings.ServerPort = 990;
				this.settings.IsEncrypted = true;
				this.settings.IsDataTransferEncrypted = true;
			}

			if(this.explicitSslRadioButton.Checked == true)
			{
				this.settings.AuthenticationProtocol = AuthenticationProtocols.ExplicitSSL;
				
				// ExplicitSSLの場合はﾃﾞｰﾀｺﾈｸｼｮﾝも暗号化する
				this.settings.IsEncrypted = true;
				this.settings.IsDataTransferEncrypted = true;
			}

			if(this.explicitTlsRadioButton.Checked == true)
			{
				this.settings.AuthenticationProtocol = AuthenticationProtocols.ExplicitTLS;

				// ExplicitTLSの場合はﾃﾞｰﾀｺﾈｸｼｮﾝも暗号化する
				this.settings.IsEncrypted = true;
				this.settings.IsDataTransferEncrypted = true;
			}

			// PassiveModeIpHold is set only when encryption and passive mode are combined; it is
			// never cleared here.
			if((this.settings.IsEncrypted == true) && ((this.settings.ConnectionMode == ConnectionModes.Passive)))
			{
				this.settings.PassiveModeIpHold = true;
			}


			// ﾌｩｨｰﾙﾄﾞに保存済みとﾏｰｸする
			this.settings.MarkDirty();
		}

		/// <summary>
		///ﾊﾞｯｸｱｯﾌﾟ・ﾘｽﾄｱｯﾌﾟｽﾃｯﾌﾟ1の入力可能かどうかのﾁｪｯｸが動作しないように調整
		/// </summary>
		private void ShowOptionsCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// The intro page is made not ready while the marks change and ready again afterwards,
			// so it always ends ready. Every page's IsMarked then follows the checkbox.
			this.introPage.IsReady = false;
			this.accountPage.IsMarked = this.showOptionsCheckBox.Checked;
			this.serverPage.IsMarked = this.showOptionsCheckBox.Checked;
			this.logonPage.IsMarked = this.showOptionsCheckBox.Checked;			
			this.folderPage.IsMarked = this.showOptionsCheckBox.Checked;
			this.listTypePage.IsMarked = this.showOptionsCheckBox.Checked;
			this.encryptionPage.IsMarked = this.showOptionsCheckBox.Checked;
			this.connectionCountPage.IsMarked = this.showOptionsCheckBox.Checked;
			this.finishPage.IsMarked = this.showOptionsCheckBox.Checked;
			this.introPage.IsReady = true;
		}

		/// <summary>
		///オプションの設定画面が表示されているかどうか
		/// </summary>
		public bool IsValidationDisabled
		{
			get
			{
				// Reads the same checkbox that makes SaveInputValues skip copying.
				return this.showOptionsCheckBox.Checked;
			}
		}

		/// <summary>
		///ｵﾌﾟｼｮﾝ値が保存設定ﾌｧｲﾙに保存できるかどうかを調べる
		/// </summary>
		private void ValidateLocalFolder(object sender, CancelEventArgs e)
		{
			try
			{
				// The entered path is combined with the application's working directory, so
				// relative paths resolve against it. Path.Combine returns the second argument
				// unchanged when it is absolute.
				string path = System.IO.Path.Combine(App.Config.AppContext.WorkingDirectory, this.localFolderTextBox.Text);
				// The DirectoryInfo is built only to make the framework reject a malformed path.
				// Nothing is created on disk, and a folder that does not exist passes this check.
				new System.IO.DirectoryInfo(path);
			}
			catch(System.Exception ex) when (ex is System.NotSupportedException || ex is System.ArgumentException)
			{
				// Setting Cancel to true keeps focus on the field until the path is corrected.
				MessageBox.Show("ローカルフォルダの入力形式が不正です。", "入力確認", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		/// <summary>
		///TLS証明書の検証処理（作成中のアカウントの設定に任せる）
		/// </summary>
		/// <param name="sender">イベントの送信元</param>
		/// <param name="e">サーバーから送られてきた証明書</param>
		private void ValidateCertificate(object sender, CertificateValidationArgs e)
		{
			// Certificate decisions are passed to the settings object being built, so the probes
			// and the saved account share one rule.
			this.settings.ValidateCertificate(sender, e);
		}

		#endregion

	}
}

namespace App.Resources
{
	/// <summary>
	///表示をﾕｰｻﾞｰ制御できるﾗﾍﾞﾙｺﾝﾄﾛｰﾙを提供する
	/// </summary>
	public class MultiLineLabel : System.Windows.Forms.Label
	{
		#region ﾌﾟﾛﾊﾟﾃｨ

		/// <summary>
		///Textﾌﾟﾛﾊﾟﾃｨを改行文字で分割した文字列配列を保持
		/// </summary>
		[System.ComponentModel.Category("表示")]
		[System.ComponentModel.DefaultValue(typeof(string[]), "new string[0]")]
		public string[] Lines
		{
			get
			{
                // Normalises CRLF to LF before splitting, so mixed line endings give the same
                // result. For example, "a\r\nb\nc" gives three lines, and empty text gives one
                // empty line.
                string text = base.Text.Replace("\r\n", "\n");
				char[] separators = new char[1];
				separators[0] = '\n';
				return text.Split(separators);
			}
			set
			{
				// Lines are rejoined with CRLF, so text set through Lines always uses Windows line
				// endings. A null array throws from string.Join.
				base.Text = string.Join("\r\n", value);
			}
		}

		#endregion

	}
}
