using System;
using System.ComponentModel;
using System.Windows.Forms;

using App.Encoding;
using App.Resources;
using MELVALOR.Net;

namespace App.Dialogs2
{
	public partial class FtpSettingsForm
	{
		/// <summary>
		///ウィザードを初期化し、設定の値を入力欄に表示する
		/// </summary>
		/// <param name="settings">完了したときに入力値を書き込む設定</param>
		internal FtpSettingsForm(FtpSiteSettings settings)
		{
			this.settings = settings;
			this.certificateValidationHandler = new CertificateValidationHandler(this.ValidateCertificate);
			this.InitializeComponent();

			this.accountNameTextBox.Text = settings.AccountName;
			this.serverAddressTextBox.Text = settings.ServerAddress;
			this.portNumericUpDown.Value = settings.ServerPort;
			this.userIdTextBox.Text = settings.UserId;
			this.passwordTextBox.Text = settings.Password;
			this.remoteFolderTextBox.Text = settings.RemoteFolder;
			this.localFolderTextBox.Text = settings.LocalFolder;
			this.listRadioButton.Checked = (settings.ListType == ListType.List || settings.ListType == ListType.Default);
			this.nlistRadioButton.Checked = (settings.ListType == ListType.NList);
			this.nlistWithRRadioButton.Checked = (settings.ListType == ListType.NListWithR);
			this.activeModeRadioButton.Checked = (settings.ConnectionMode == ConnectionModes.Active);
			this.passiveModeRadioButton.Checked = (settings.ConnectionMode != ConnectionModes.Active);
			this.connectionCountNumericUpDown.Value = Math.Min(settings.ForwardConnectionCount, 10);
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.introPage = new Wizard.WizardPage();
			this.accountPage = new Wizard.WizardPage();
			this.serverPage = new Wizard.WizardPage();
			this.logonPage = new Wizard.WizardPage();
			this.folderPage = new Wizard.WizardPage();
			this.listTypePage = new Wizard.WizardPage();
			this.encryptionPage = new Wizard.WizardPage();
			this.connectionCountPage = new Wizard.WizardPage();
			this.finishPage = new Wizard.WizardPage();
			this.multiLineLabel1 = new MultiLineLabel();
			this.showOptionsCheckBox = new System.Windows.Forms.CheckBox();
			this.multiLineLabel2 = new MultiLineLabel();
			this.accountNameTextBox = new System.Windows.Forms.TextBox();
			this.multiLineLabel3 = new MultiLineLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.serverAddressTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.portNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.connectionTestButton = new System.Windows.Forms.Button();
			this.connectionTestResultLabel = new System.Windows.Forms.Label();
			this.multiLineLabel5 = new MultiLineLabel();
			this.label3 = new System.Windows.Forms.Label();
			this.userIdTextBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.logonTestButton = new System.Windows.Forms.Button();
			this.logonTestResultLabel = new System.Windows.Forms.Label();
			this.multiLineLabel7 = new MultiLineLabel();
			this.label5 = new System.Windows.Forms.Label();
			this.remoteFolderTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.localFolderTextBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.folderCheckButton = new System.Windows.Forms.Button();
			this.folderCheckResultLabel = new System.Windows.Forms.Label();
			this.multiLineLabel9 = new MultiLineLabel();
			this.listTypeGroupBox = new System.Windows.Forms.GroupBox();
			this.listRadioButton = new System.Windows.Forms.RadioButton();
			this.nlistRadioButton = new System.Windows.Forms.RadioButton();
			this.nlistWithRRadioButton = new System.Windows.Forms.RadioButton();
			this.connectionModeGroupBox = new System.Windows.Forms.GroupBox();
			this.passiveModeRadioButton = new System.Windows.Forms.RadioButton();
			this.activeModeRadioButton = new System.Windows.Forms.RadioButton();
			this.commandCheckButton = new System.Windows.Forms.Button();
			this.commandCheckResultLabel = new System.Windows.Forms.Label();
			this.multiLineLabel14 = new MultiLineLabel();
			this.explicitTlsRadioButton = new System.Windows.Forms.RadioButton();
			this.explicitSslRadioButton = new System.Windows.Forms.RadioButton();
			this.implicitRadioButton = new System.Windows.Forms.RadioButton();
			this.noEncryptionRadioButton = new System.Windows.Forms.RadioButton();
			this.encryptionCheckButton = new System.Windows.Forms.Button();
			this.encryptionCheckResultLabel = new System.Windows.Forms.Label();
			this.multiLineLabel12 = new MultiLineLabel();
			this.label7 = new System.Windows.Forms.Label();
			this.connectionCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.connectionCountCheckButton = new System.Windows.Forms.Button();
			this.connectionCountResultLabel = new System.Windows.Forms.Label();
			this.multiLineLabel13 = new MultiLineLabel();
			((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.connectionCountNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// multiLineLabel1
			// 
			this.multiLineLabel1.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel1.Name = "multiLineLabel1";
			this.multiLineLabel1.Size = new System.Drawing.Size(420, 96);
			this.multiLineLabel1.TabIndex = 0;
			this.multiLineLabel1.Text = "新しいアカウントを作成します。\r\nサーバーの名前、ユーザー名とパスワード、同期するフォルダを順に入力し、\r\n入力した内容で接続できるかどうかを確かめます。";
			// 
			// showOptionsCheckBox
			// 
			this.showOptionsCheckBox.Location = new System.Drawing.Point(0, 110);
			this.showOptionsCheckBox.Name = "showOptionsCheckBox";
			this.showOptionsCheckBox.Size = new System.Drawing.Size(420, 24);
			this.showOptionsCheckBox.TabIndex = 1;
			this.showOptionsCheckBox.Text = "ウィザードを使わずに詳細設定の画面で入力する";
			this.showOptionsCheckBox.CheckedChanged += new System.EventHandler(this.ShowOptionsCheckBox_CheckedChanged);
			// 
			// multiLineLabel2
			// 
			this.multiLineLabel2.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel2.Name = "multiLineLabel2";
			this.multiLineLabel2.Size = new System.Drawing.Size(420, 48);
			this.multiLineLabel2.TabIndex = 2;
			this.multiLineLabel2.Text = "このアカウントの名称を入力してください。";
			// 
			// accountNameTextBox
			// 
			this.accountNameTextBox.Location = new System.Drawing.Point(0, 52);
			this.accountNameTextBox.Name = "accountNameTextBox";
			this.accountNameTextBox.Size = new System.Drawing.Size(420, 23);
			this.accountNameTextBox.TabIndex = 3;
			this.accountNameTextBox.TextChanged += new System.EventHandler(this.AccountNameTextBox_TextChanged);
			// 
			// multiLineLabel3
			// 
			this.multiLineLabel3.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel3.Name = "multiLineLabel3";
			this.multiLineLabel3.Size = new System.Drawing.Size(420, 40);
			this.multiLineLabel3.TabIndex = 4;
			this.multiLineLabel3.Text = "接続するＦＴＰサーバーの名前とポート番号を入力してください。";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 23);
			this.label1.TabIndex = 5;
			this.label1.Text = "サーバー名";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// serverAddressTextBox
			// 
			this.serverAddressTextBox.Location = new System.Drawing.Point(120, 48);
			this.serverAddressTextBox.Name = "serverAddressTextBox";
			this.serverAddressTextBox.Size = new System.Drawing.Size(300, 23);
			this.serverAddressTextBox.TabIndex = 6;
			this.serverAddressTextBox.TextChanged += new System.EventHandler(this.ServerAddressTextBox_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 23);
			this.label2.TabIndex = 7;
			this.label2.Text = "ポート番号";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// portNumericUpDown
			// 
			this.portNumericUpDown.Location = new System.Drawing.Point(120, 80);
			this.portNumericUpDown.Name = "portNumericUpDown";
			this.portNumericUpDown.Size = new System.Drawing.Size(80, 23);
			this.portNumericUpDown.TabIndex = 8;
			this.portNumericUpDown.Maximum = new decimal(new int[] {
						65535,
						0,
						0,
						0});
			this.portNumericUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			// 
			// connectionTestButton
			// 
			this.connectionTestButton.Location = new System.Drawing.Point(0, 120);
			this.connectionTestButton.Name = "connectionTestButton";
			this.connectionTestButton.Size = new System.Drawing.Size(120, 26);
			this.connectionTestButton.TabIndex = 9;
			this.connectionTestButton.Text = "接続テスト";
			this.connectionTestButton.Click += new System.EventHandler(this.ConnectionTestButton_Click);
			// 
			// connectionTestResultLabel
			// 
			this.connectionTestResultLabel.Location = new System.Drawing.Point(0, 152);
			this.connectionTestResultLabel.Name = "connectionTestResultLabel";
			this.connectionTestResultLabel.Size = new System.Drawing.Size(420, 36);
			this.connectionTestResultLabel.TabIndex = 10;
			this.connectionTestResultLabel.Text = "";
			this.connectionTestResultLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// multiLineLabel5
			// 
			this.multiLineLabel5.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel5.Name = "multiLineLabel5";
			this.multiLineLabel5.Size = new System.Drawing.Size(420, 40);
			this.multiLineLabel5.TabIndex = 11;
			this.multiLineLabel5.Text = "サーバーにログオンするユーザー名とパスワードを入力してください。";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "ユーザー名";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// userIdTextBox
			// 
			this.userIdTextBox.Location = new System.Drawing.Point(120, 48);
			this.userIdTextBox.Name = "userIdTextBox";
			this.userIdTextBox.Size = new System.Drawing.Size(300, 23);
			this.userIdTextBox.TabIndex = 13;
			this.userIdTextBox.TextChanged += new System.EventHandler(this.UserIdTextBox_TextChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 80);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "パスワード";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point(120, 80);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.Size = new System.Drawing.Size(300, 23);
			this.passwordTextBox.TabIndex = 15;
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.TextChanged += new System.EventHandler(this.PasswordTextBox_TextChanged);
			// 
			// logonTestButton
			// 
			this.logonTestButton.Location = new System.Drawing.Point(0, 120);
			this.logonTestButton.Name = "logonTestButton";
			this.logonTestButton.Size = new System.Drawing.Size(120, 26);
			this.logonTestButton.TabIndex = 16;
			this.logonTestButton.Text = "ログオンテスト";
			this.logonTestButton.Click += new System.EventHandler(this.LogonTestButton_Click);
			// 
			// logonTestResultLabel
			// 
			this.logonTestResultLabel.Location = new System.Drawing.Point(0, 152);
			this.logonTestResultLabel.Name = "logonTestResultLabel";
			this.logonTestResultLabel.Size = new System.Drawing.Size(420, 36);
			this.logonTestResultLabel.TabIndex = 17;
			this.logonTestResultLabel.Text = "";
			this.logonTestResultLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// multiLineLabel7
			// 
			this.multiLineLabel7.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel7.Name = "multiLineLabel7";
			this.multiLineLabel7.Size = new System.Drawing.Size(420, 40);
			this.multiLineLabel7.TabIndex = 18;
			this.multiLineLabel7.Text = "同期するサーバーのフォルダとＰＣのフォルダを入力してください。";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(120, 23);
			this.label5.TabIndex = 19;
			this.label5.Text = "サーバー";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// remoteFolderTextBox
			// 
			this.remoteFolderTextBox.Location = new System.Drawing.Point(120, 48);
			this.remoteFolderTextBox.Name = "remoteFolderTextBox";
			this.remoteFolderTextBox.Size = new System.Drawing.Size(300, 23);
			this.remoteFolderTextBox.TabIndex = 20;
			this.remoteFolderTextBox.TextChanged += new System.EventHandler(this.RemoteFolderTextBox_TextChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 80);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 23);
			this.label6.TabIndex = 21;
			this.label6.Text = "ＰＣ";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// localFolderTextBox
			// 
			this.localFolderTextBox.Location = new System.Drawing.Point(120, 80);
			this.localFolderTextBox.Name = "localFolderTextBox";
			this.localFolderTextBox.Size = new System.Drawing.Size(230, 23);
			this.localFolderTextBox.TabIndex = 22;
			this.localFolderTextBox.TextChanged += new System.EventHandler(this.LocalFolderTextBox_TextChanged);
			this.localFolderTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateLocalFolder);
			// 
			// browseButton
			// 
			this.browseButton.Location = new System.Drawing.Point(356, 80);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(64, 24);
			this.browseButton.TabIndex = 23;
			this.browseButton.Text = "参照";
			this.browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// folderCheckButton
			// 
			this.folderCheckButton.Location = new System.Drawing.Point(0, 120);
			this.folderCheckButton.Name = "folderCheckButton";
			this.folderCheckButton.Size = new System.Drawing.Size(120, 26);
			this.folderCheckButton.TabIndex = 24;
			this.folderCheckButton.Text = "フォルダの確認";
			this.folderCheckButton.Click += new System.EventHandler(this.FolderCheckButton_Click);
			// 
			// folderCheckResultLabel
			// 
			this.folderCheckResultLabel.Location = new System.Drawing.Point(0, 152);
			this.folderCheckResultLabel.Name = "folderCheckResultLabel";
			this.folderCheckResultLabel.Size = new System.Drawing.Size(420, 36);
			this.folderCheckResultLabel.TabIndex = 25;
			this.folderCheckResultLabel.Text = "";
			this.folderCheckResultLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// multiLineLabel9
			// 
			this.multiLineLabel9.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel9.Name = "multiLineLabel9";
			this.multiLineLabel9.Size = new System.Drawing.Size(420, 36);
			this.multiLineLabel9.TabIndex = 26;
			this.multiLineLabel9.Text = "ファイル一覧の取得に使うコマンドと接続モードを選んでください。";
			// 
			// listTypeGroupBox
			// 
			this.listTypeGroupBox.Location = new System.Drawing.Point(0, 36);
			this.listTypeGroupBox.Name = "listTypeGroupBox";
			this.listTypeGroupBox.Size = new System.Drawing.Size(200, 104);
			this.listTypeGroupBox.TabIndex = 27;
			this.listTypeGroupBox.Text = "コマンド";
			this.listTypeGroupBox.Controls.Add(this.listRadioButton);
			this.listTypeGroupBox.Controls.Add(this.nlistRadioButton);
			this.listTypeGroupBox.Controls.Add(this.nlistWithRRadioButton);
			// 
			// listRadioButton
			// 
			this.listRadioButton.Location = new System.Drawing.Point(12, 20);
			this.listRadioButton.Name = "listRadioButton";
			this.listRadioButton.Size = new System.Drawing.Size(180, 24);
			this.listRadioButton.TabIndex = 28;
			this.listRadioButton.Text = "LIST";
			this.listRadioButton.CheckedChanged += new System.EventHandler(this.ListTypeRadioButton_CheckedChanged);
			// 
			// nlistRadioButton
			// 
			this.nlistRadioButton.Location = new System.Drawing.Point(12, 46);
			this.nlistRadioButton.Name = "nlistRadioButton";
			this.nlistRadioButton.Size = new System.Drawing.Size(180, 24);
			this.nlistRadioButton.TabIndex = 29;
			this.nlistRadioButton.Text = "NLST";
			this.nlistRadioButton.CheckedChanged += new System.EventHandler(this.ListTypeRadioButton_CheckedChanged);
			// 
			// nlistWithRRadioButton
			// 
			this.nlistWithRRadioButton.Location = new System.Drawing.Point(12, 72);
			this.nlistWithRRadioButton.Name = "nlistWithRRadioButton";
			this.nlistWithRRadioButton.Size = new System.Drawing.Size(180, 24);
			this.nlistWithRRadioButton.TabIndex = 30;
			this.nlistWithRRadioButton.Text = "NLST -R付";
			this.nlistWithRRadioButton.CheckedChanged += new System.EventHandler(this.ListTypeRadioButton_CheckedChanged);
			// 
			// connectionModeGroupBox
			// 
			this.connectionModeGroupBox.Location = new System.Drawing.Point(216, 36);
			this.connectionModeGroupBox.Name = "connectionModeGroupBox";
			this.connectionModeGroupBox.Size = new System.Drawing.Size(204, 104);
			this.connectionModeGroupBox.TabIndex = 31;
			this.connectionModeGroupBox.Text = "接続モード";
			this.connectionModeGroupBox.Controls.Add(this.passiveModeRadioButton);
			this.connectionModeGroupBox.Controls.Add(this.activeModeRadioButton);
			// 
			// passiveModeRadioButton
			// 
			this.passiveModeRadioButton.Location = new System.Drawing.Point(12, 20);
			this.passiveModeRadioButton.Name = "passiveModeRadioButton";
			this.passiveModeRadioButton.Size = new System.Drawing.Size(180, 24);
			this.passiveModeRadioButton.TabIndex = 32;
			this.passiveModeRadioButton.Text = "Passive";
			this.passiveModeRadioButton.CheckedChanged += new System.EventHandler(this.ConnectionModeRadioButton_CheckedChanged);
			// 
			// activeModeRadioButton
			// 
			this.activeModeRadioButton.Location = new System.Drawing.Point(12, 46);
			this.activeModeRadioButton.Name = "activeModeRadioButton";
			this.activeModeRadioButton.Size = new System.Drawing.Size(180, 24);
			this.activeModeRadioButton.TabIndex = 33;
			this.activeModeRadioButton.Text = "Active";
			this.activeModeRadioButton.CheckedChanged += new System.EventHandler(this.ConnectionModeRadioButton_CheckedChanged);
			// 
			// commandCheckButton
			// 
			this.commandCheckButton.Location = new System.Drawing.Point(0, 148);
			this.commandCheckButton.Name = "commandCheckButton";
			this.commandCheckButton.Size = new System.Drawing.Size(120, 26);
			this.commandCheckButton.TabIndex = 34;
			this.commandCheckButton.Text = "自動確認";
			this.commandCheckButton.Click += new System.EventHandler(this.CommandCheckButton_Click);
			// 
			// commandCheckResultLabel
			// 
			this.commandCheckResultLabel.Location = new System.Drawing.Point(0, 180);
			this.commandCheckResultLabel.Name = "commandCheckResultLabel";
			this.commandCheckResultLabel.Size = new System.Drawing.Size(420, 52);
			this.commandCheckResultLabel.TabIndex = 35;
			this.commandCheckResultLabel.Text = "";
			this.commandCheckResultLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// multiLineLabel14
			// 
			this.multiLineLabel14.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel14.Name = "multiLineLabel14";
			this.multiLineLabel14.Size = new System.Drawing.Size(420, 36);
			this.multiLineLabel14.TabIndex = 36;
			this.multiLineLabel14.Text = "暗号化通信の方式を選んでください。";
			// 
			// explicitTlsRadioButton
			// 
			this.explicitTlsRadioButton.Location = new System.Drawing.Point(0, 36);
			this.explicitTlsRadioButton.Name = "explicitTlsRadioButton";
			this.explicitTlsRadioButton.Size = new System.Drawing.Size(420, 24);
			this.explicitTlsRadioButton.TabIndex = 37;
			this.explicitTlsRadioButton.Text = "Explicit(TLS)";
			// 
			// explicitSslRadioButton
			// 
			this.explicitSslRadioButton.Location = new System.Drawing.Point(0, 62);
			this.explicitSslRadioButton.Name = "explicitSslRadioButton";
			this.explicitSslRadioButton.Size = new System.Drawing.Size(420, 24);
			this.explicitSslRadioButton.TabIndex = 38;
			this.explicitSslRadioButton.Text = "Explicit(SSL)";
			// 
			// implicitRadioButton
			// 
			this.implicitRadioButton.Location = new System.Drawing.Point(0, 88);
			this.implicitRadioButton.Name = "implicitRadioButton";
			this.implicitRadioButton.Size = new System.Drawing.Size(420, 24);
			this.implicitRadioButton.TabIndex = 39;
			this.implicitRadioButton.Text = "Implicit";
			// 
			// noEncryptionRadioButton
			// 
			this.noEncryptionRadioButton.Location = new System.Drawing.Point(0, 114);
			this.noEncryptionRadioButton.Name = "noEncryptionRadioButton";
			this.noEncryptionRadioButton.Size = new System.Drawing.Size(420, 24);
			this.noEncryptionRadioButton.TabIndex = 40;
			this.noEncryptionRadioButton.Text = "暗号化しない";
			// 
			// encryptionCheckButton
			// 
			this.encryptionCheckButton.Location = new System.Drawing.Point(0, 148);
			this.encryptionCheckButton.Name = "encryptionCheckButton";
			this.encryptionCheckButton.Size = new System.Drawing.Size(120, 26);
			this.encryptionCheckButton.TabIndex = 41;
			this.encryptionCheckButton.Text = "自動確認";
			this.encryptionCheckButton.Click += new System.EventHandler(this.EncryptionCheckButton_Click);
			// 
			// encryptionCheckResultLabel
			// 
			this.encryptionCheckResultLabel.Location = new System.Drawing.Point(0, 180);
			this.encryptionCheckResultLabel.Name = "encryptionCheckResultLabel";
			this.encryptionCheckResultLabel.Size = new System.Drawing.Size(420, 36);
			this.encryptionCheckResultLabel.TabIndex = 42;
			this.encryptionCheckResultLabel.Text = "";
			this.encryptionCheckResultLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// multiLineLabel12
			// 
			this.multiLineLabel12.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel12.Name = "multiLineLabel12";
			this.multiLineLabel12.Size = new System.Drawing.Size(420, 40);
			this.multiLineLabel12.TabIndex = 43;
			this.multiLineLabel12.Text = "サーバーへ同時に接続するコネクションの数を入力してください。";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(0, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(120, 23);
			this.label7.TabIndex = 44;
			this.label7.Text = "同時接続数";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// connectionCountNumericUpDown
			// 
			this.connectionCountNumericUpDown.Location = new System.Drawing.Point(120, 48);
			this.connectionCountNumericUpDown.Name = "connectionCountNumericUpDown";
			this.connectionCountNumericUpDown.Size = new System.Drawing.Size(80, 23);
			this.connectionCountNumericUpDown.TabIndex = 45;
			this.connectionCountNumericUpDown.Maximum = new decimal(new int[] {
						10,
						0,
						0,
						0});
			this.connectionCountNumericUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.connectionCountNumericUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});
			// 
			// connectionCountCheckButton
			// 
			this.connectionCountCheckButton.Location = new System.Drawing.Point(0, 88);
			this.connectionCountCheckButton.Name = "connectionCountCheckButton";
			this.connectionCountCheckButton.Size = new System.Drawing.Size(120, 26);
			this.connectionCountCheckButton.TabIndex = 46;
			this.connectionCountCheckButton.Text = "自動確認";
			this.connectionCountCheckButton.Click += new System.EventHandler(this.ConnectionCountCheckButton_Click);
			// 
			// connectionCountResultLabel
			// 
			this.connectionCountResultLabel.Location = new System.Drawing.Point(0, 120);
			this.connectionCountResultLabel.Name = "connectionCountResultLabel";
			this.connectionCountResultLabel.Size = new System.Drawing.Size(420, 36);
			this.connectionCountResultLabel.TabIndex = 47;
			this.connectionCountResultLabel.Text = "";
			this.connectionCountResultLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// multiLineLabel13
			// 
			this.multiLineLabel13.Location = new System.Drawing.Point(0, 0);
			this.multiLineLabel13.Name = "multiLineLabel13";
			this.multiLineLabel13.Size = new System.Drawing.Size(420, 64);
			this.multiLineLabel13.TabIndex = 48;
			this.multiLineLabel13.Text = "アカウントの作成に必要な入力は以上です。\r\n「完了」を押すと、入力した内容でアカウントを作成します。";
			// 
			// introPage
			// 
			this.introPage.Controls.Add(this.multiLineLabel1);
			this.introPage.Controls.Add(this.showOptionsCheckBox);
			this.introPage.Name = "introPage";
			this.introPage.PageTitle = "はじめに";
			this.introPage.IsReady = true;
			// 
			// accountPage
			// 
			this.accountPage.Controls.Add(this.multiLineLabel2);
			this.accountPage.Controls.Add(this.accountNameTextBox);
			this.accountPage.Name = "accountPage";
			this.accountPage.PageTitle = "アカウント名";
			// 
			// serverPage
			// 
			this.serverPage.Controls.Add(this.multiLineLabel3);
			this.serverPage.Controls.Add(this.label1);
			this.serverPage.Controls.Add(this.serverAddressTextBox);
			this.serverPage.Controls.Add(this.label2);
			this.serverPage.Controls.Add(this.portNumericUpDown);
			this.serverPage.Controls.Add(this.connectionTestButton);
			this.serverPage.Controls.Add(this.connectionTestResultLabel);
			this.serverPage.Name = "serverPage";
			this.serverPage.PageTitle = "サーバー";
			// 
			// logonPage
			// 
			this.logonPage.Controls.Add(this.multiLineLabel5);
			this.logonPage.Controls.Add(this.label3);
			this.logonPage.Controls.Add(this.userIdTextBox);
			this.logonPage.Controls.Add(this.label4);
			this.logonPage.Controls.Add(this.passwordTextBox);
			this.logonPage.Controls.Add(this.logonTestButton);
			this.logonPage.Controls.Add(this.logonTestResultLabel);
			this.logonPage.Name = "logonPage";
			this.logonPage.PageTitle = "ログオン";
			// 
			// folderPage
			// 
			this.folderPage.Controls.Add(this.multiLineLabel7);
			this.folderPage.Controls.Add(this.label5);
			this.folderPage.Controls.Add(this.remoteFolderTextBox);
			this.folderPage.Controls.Add(this.label6);
			this.folderPage.Controls.Add(this.localFolderTextBox);
			this.folderPage.Controls.Add(this.browseButton);
			this.folderPage.Controls.Add(this.folderCheckButton);
			this.folderPage.Controls.Add(this.folderCheckResultLabel);
			this.folderPage.Name = "folderPage";
			this.folderPage.PageTitle = "フォルダ";
			// 
			// listTypePage
			// 
			this.listTypePage.Controls.Add(this.multiLineLabel9);
			this.listTypePage.Controls.Add(this.listTypeGroupBox);
			this.listTypePage.Controls.Add(this.connectionModeGroupBox);
			this.listTypePage.Controls.Add(this.commandCheckButton);
			this.listTypePage.Controls.Add(this.commandCheckResultLabel);
			this.listTypePage.Name = "listTypePage";
			this.listTypePage.PageTitle = "コマンド";
			// 
			// encryptionPage
			// 
			this.encryptionPage.Controls.Add(this.multiLineLabel14);
			this.encryptionPage.Controls.Add(this.explicitTlsRadioButton);
			this.encryptionPage.Controls.Add(this.explicitSslRadioButton);
			this.encryptionPage.Controls.Add(this.implicitRadioButton);
			this.encryptionPage.Controls.Add(this.noEncryptionRadioButton);
			this.encryptionPage.Controls.Add(this.encryptionCheckButton);
			this.encryptionPage.Controls.Add(this.encryptionCheckResultLabel);
			this.encryptionPage.Name = "encryptionPage";
			this.encryptionPage.PageTitle = "暗号化通信";
			this.encryptionPage.IsReady = true;
			// 
			// connectionCountPage
			// 
			this.connectionCountPage.Controls.Add(this.multiLineLabel12);
			this.connectionCountPage.Controls.Add(this.label7);
			this.connectionCountPage.Controls.Add(this.connectionCountNumericUpDown);
			this.connectionCountPage.Controls.Add(this.connectionCountCheckButton);
			this.connectionCountPage.Controls.Add(this.connectionCountResultLabel);
			this.connectionCountPage.Name = "connectionCountPage";
			this.connectionCountPage.PageTitle = "同時接続数";
			this.connectionCountPage.IsReady = true;
			// 
			// finishPage
			// 
			this.finishPage.Controls.Add(this.multiLineLabel13);
			this.finishPage.Name = "finishPage";
			this.finishPage.PageTitle = "完了";
			this.finishPage.IsReady = true;
			// 
			// FtpSettingsForm
			// 
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SaveInputValues);
			this.Name = "FtpSettingsForm";
			this.Pages = new Wizard.WizardPage[] {
						this.introPage,
						this.accountPage,
						this.serverPage,
						this.logonPage,
						this.folderPage,
						this.listTypePage,
						this.encryptionPage,
						this.connectionCountPage,
						this.finishPage};
			this.Text = "新しいアカウントの作成";
			((System.ComponentModel.ISupportInitialize)(this.portNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.connectionCountNumericUpDown)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
