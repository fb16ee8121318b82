namespace App.Dialogs2
{
	internal partial class AccountSettingsForm
	{
		/// <summary>
		/// 新しく作る接続先かどうか
		/// </summary>
		private bool isNew;

		public AccountSettingsForm( App.Encoding.FtpSiteSettings settings )
		{
			this.settings = settings;
			InitializeComponent();
			InitializeBinder();
			BindControls();
			LoadControls();
		}

		public bool IsNew
		{
			get
			{
				return isNew;
			}
			set
			{
				isNew = value;
				Text = isNew ? "アカウントの新規作成" : "アカウントの設定";
			}
		}

		/// <summary>
		/// 残りの設定項目をコントロールに結び付ける。
		/// </summary>
		private void BindControls()
		{
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "AccountName", accountNameTextBox ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "ServerAddress", serverAddressTextBox ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "ServerPort", numericUpDown5 ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "UserID", userIdTextBox ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "Password", passwordTextBox ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "RemoteFolder", serverFolderTextBox ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "LocalFolder", localFolderTextBox ) );
			binder.AddTarget( new App.Binding.Binder.RadioGroupBinding<MELVALOR.Net.ConnectionModes>( "ConnectionMode", new System.Windows.Forms.RadioButton[] { radioButton3, radioButton1, radioButton2 }, new MELVALOR.Net.ConnectionModes[] { MELVALOR.Net.ConnectionModes.Default, MELVALOR.Net.ConnectionModes.Passive, MELVALOR.Net.ConnectionModes.Active } ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "ConnectionModeAutoChange", checkBox1 ) );
			binder.AddTarget( new App.Binding.Binder.RadioGroupBinding<MELVALOR.Net.ListType>( "ListType", new System.Windows.Forms.RadioButton[] { radioButton4, radioButton5, radioButton12, radioButton13 }, new MELVALOR.Net.ListType[] { MELVALOR.Net.ListType.Default, MELVALOR.Net.ListType.List, MELVALOR.Net.ListType.NList, MELVALOR.Net.ListType.NListWithR } ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "NLSTCommandOption", textBox1 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "StatusSubConnection", checkBox2 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "DownForwardConnectionCount", numericUpDown3 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "UpForwardConnectionCount", numericUpDown4 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "TimeOutInterval", numericUpDown2 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "AutoCloseInterval", numericUpDown10 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "ConnectionKeepAlive", checkBox3 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "ConnectionKeepAliveInterval", numericUpDown1 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "TransferRetryMax", numericUpDown8 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "LocalPortStart", numericUpDown6 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "LocalPortEnd", numericUpDown7 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "IsEncrypted", checkBox5 ) );
			binder.AddTarget( new App.Binding.Binder.ComboBoxBinding<MELVALOR.Net.AuthenticationProtocols>( "AuthenticationProtocol", comboBox2, new MELVALOR.Net.AuthenticationProtocols[] { MELVALOR.Net.AuthenticationProtocols.Automatic, MELVALOR.Net.AuthenticationProtocols.ExplicitTLS, MELVALOR.Net.AuthenticationProtocols.ExplicitSSL, MELVALOR.Net.AuthenticationProtocols.Implicit, MELVALOR.Net.AuthenticationProtocols.NoAuthentication }, new string[] { "自動", "Explicit(TLS)", "Explicit(SSL)", "Implicit", "暗号化しない" } ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "IsDataTransferEncrypted", checkBox6 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "NoCertificateValidation", checkBox25 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "PassiveModeIPHold", checkBox24 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "ActiveModeLocalAddress", checkBox23 ) );
			binder.AddTarget( new App.Binding.Binder.TextBoxBinding( "ActiveModeLocalAddressText", textBox2 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "FileUpDownTimeStampCheck", enablingCheckBox ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "TimeStampCheckSecondCancel", dependentCheckBox ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "FileUpDownSizeCheck", checkBox7 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "SyncFileTimeStamp_Up", checkBox8 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "SyncFileTimeStamp_Down", checkBox9 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "UserOverwriteCheck", checkBox10 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "ServerTimeLag", numericUpDown9 ) );
			binder.AddTarget( new App.Binding.Binder.RadioButtonBinding( "MsDosListStyle", radioButton11, radioButton10 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "DateTimeDetails", checkBox11 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "ListTimeDifference", numericUpDown11 ) );
			binder.AddTarget( new App.Binding.Binder.NumericBinding<int>( "CommandTimeDifference", numericUpDown12 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "UploadProtected", checkBox26 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "DownloadProtected", checkBox27 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "MirrorDeleteProtected", checkBox28 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "MultibyteFileProtected", checkBox19 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "InvalidFileNameProtected", checkBox20 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "NoFullPathAccess", checkBox12 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "FirstDotFileCancel", checkBox17 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "FirstDotFileHide", checkBox18 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "ChangePermissionDisable", checkBox29 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "AnsyncPathDisable", checkBox30 ) );
			binder.AddTarget( new App.Binding.Binder.ComboBoxBinding<string>( "FileNameCharset", comboBox1, new string[] { "sjis", "euc-jp", "utf-8", "iso-2022-jp" }, new string[] { "Shift-JIS", "EUC", "UTF-8", "JIS" } ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "ChangeUpCharsetDisable", checkBox13 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "ChangeDownCharsetDisable", checkBox14 ) );
			binder.AddTarget( new App.Binding.Binder.CheckBoxBinding( "AutoTransferTypeDisable", checkBox16 ) );
		}

		/// <summary>
		/// 設定の値をコントロールに表示する。
		/// </summary>
		private void LoadControls()
		{
			binder.LoadValues( settings );
			OnEnablingCheckedChanged( enablingCheckBox, System.EventArgs.Empty );
			charsetList1.Items = settings.FileRules.UploadCharsets.Rules;
			charsetList2.Items = settings.FileRules.DownloadCharsets.Rules;
			transferModeList.Items = settings.FileRules.TransferTypes.Rules;
			copyTextBox.Text = "ftp://" + settings.ServerAddress + ":" + settings.ServerPort + settings.RemoteFolder;
		}

		/// <summary>
		/// コントロールの値を設定に書き込む。
		/// </summary>
		private void ApplyControls()
		{
			binder.SaveValues( settings );
			settings.FileRules.UploadCharsets.Rules = charsetList1.Items;
			settings.FileRules.DownloadCharsets.Rules = charsetList2.Items;
			settings.FileRules.TransferTypes.Rules = transferModeList.Items;
			settings.MarkDirty();
		}

		/// <summary>
		/// ウィザードで入力し直す。
		/// </summary>
		private void ShowOptions()
		{
			ShowFtpSettings();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.label1 = new Copying.CaptionLabel();
			this.accountNameTextBox = new System.Windows.Forms.TextBox();
			this.groupBox1 = new Copying.GroupPanel();
			this.label2 = new Copying.CaptionLabel();
			this.serverAddressTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new Copying.CaptionLabel();
			this.numericUpDown5 = new System.Windows.Forms.NumericUpDown();
			this.label4 = new Copying.CaptionLabel();
			this.userIdTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new Copying.CaptionLabel();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox2 = new Copying.GroupPanel();
			this.label6 = new Copying.CaptionLabel();
			this.serverFolderTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new Copying.CaptionLabel();
			this.localFolderTextBox = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.label15 = new Copying.CaptionLabel();
			this.copyTextBox = new System.Windows.Forms.TextBox();
			this.button3 = new System.Windows.Forms.Button();
			this.groupBox3 = new Copying.GroupPanel();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new Copying.GroupPanel();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.radioButton5 = new System.Windows.Forms.RadioButton();
			this.radioButton12 = new System.Windows.Forms.RadioButton();
			this.radioButton13 = new System.Windows.Forms.RadioButton();
			this.label8 = new Copying.CaptionLabel();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.groupBox5 = new Copying.GroupPanel();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.label9 = new Copying.CaptionLabel();
			this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.label10 = new Copying.CaptionLabel();
			this.numericUpDown4 = new System.Windows.Forms.NumericUpDown();
			this.label11 = new Copying.CaptionLabel();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label16 = new Copying.CaptionLabel();
			this.numericUpDown10 = new System.Windows.Forms.NumericUpDown();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label17 = new Copying.CaptionLabel();
			this.numericUpDown8 = new System.Windows.Forms.NumericUpDown();
			this.label18 = new Copying.CaptionLabel();
			this.numericUpDown6 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown7 = new System.Windows.Forms.NumericUpDown();
			this.groupBox6 = new Copying.GroupPanel();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.label19 = new Copying.CaptionLabel();
			this.comboBox2 = new FixedComboBox();
			this.checkBox6 = new System.Windows.Forms.CheckBox();
			this.checkBox25 = new System.Windows.Forms.CheckBox();
			this.checkBox24 = new System.Windows.Forms.CheckBox();
			this.checkBox23 = new System.Windows.Forms.CheckBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.groupBox7 = new Copying.GroupPanel();
			this.enablingCheckBox = new System.Windows.Forms.CheckBox();
			this.dependentCheckBox = new System.Windows.Forms.CheckBox();
			this.checkBox7 = new System.Windows.Forms.CheckBox();
			this.checkBox8 = new System.Windows.Forms.CheckBox();
			this.checkBox9 = new System.Windows.Forms.CheckBox();
			this.checkBox10 = new System.Windows.Forms.CheckBox();
			this.label12 = new Copying.CaptionLabel();
			this.numericUpDown9 = new System.Windows.Forms.NumericUpDown();
			this.groupBox8 = new Copying.GroupPanel();
			this.radioButton10 = new System.Windows.Forms.RadioButton();
			this.radioButton11 = new System.Windows.Forms.RadioButton();
			this.checkBox11 = new System.Windows.Forms.CheckBox();
			this.label13 = new Copying.CaptionLabel();
			this.numericUpDown11 = new System.Windows.Forms.NumericUpDown();
			this.label14 = new Copying.CaptionLabel();
			this.numericUpDown12 = new System.Windows.Forms.NumericUpDown();
			this.groupBox11 = new Copying.GroupPanel();
			this.checkBox26 = new System.Windows.Forms.CheckBox();
			this.checkBox27 = new System.Windows.Forms.CheckBox();
			this.checkBox28 = new System.Windows.Forms.CheckBox();
			this.checkBox19 = new System.Windows.Forms.CheckBox();
			this.checkBox20 = new System.Windows.Forms.CheckBox();
			this.checkBox12 = new System.Windows.Forms.CheckBox();
			this.checkBox17 = new System.Windows.Forms.CheckBox();
			this.checkBox18 = new System.Windows.Forms.CheckBox();
			this.checkBox29 = new System.Windows.Forms.CheckBox();
			this.checkBox30 = new System.Windows.Forms.CheckBox();
			this.deleteToTrashCheckBox = new System.Windows.Forms.CheckBox();
			this.copyToTrashCheckBox = new System.Windows.Forms.CheckBox();
			this.label20 = new Copying.CaptionLabel();
			this.comboBox1 = new FixedComboBox();
			this.groupBox19 = new Copying.GroupPanel();
			this.checkBox13 = new System.Windows.Forms.CheckBox();
			this.charsetList1 = new ChangeCharsetList();
			this.groupBox13 = new Copying.GroupPanel();
			this.checkBox14 = new System.Windows.Forms.CheckBox();
			this.charsetList2 = new ChangeCharsetList();
			this.groupBox14 = new Copying.GroupPanel();
			this.checkBox16 = new System.Windows.Forms.CheckBox();
			this.transferModeList = new TransferModeList();
			this.groupBox15 = new Copying.GroupPanel();
			System.Windows.Forms.Panel page1 = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel page2 = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel page3 = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel page4 = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel page5 = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel page6 = new System.Windows.Forms.Panel();
			System.Windows.Forms.Panel page7 = new System.Windows.Forms.Panel();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown5 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown3 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown4 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown2 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown10 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown1 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown8 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown6 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown7 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown9 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown11 ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown12 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 12, 20 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 120, 23 );
			this.label1.TabIndex = 0;
			this.label1.Text = "名称";
			// 
			// accountNameTextBox
			// 
			this.accountNameTextBox.Location = new System.Drawing.Point( 140, 20 );
			this.accountNameTextBox.Name = "accountNameTextBox";
			this.accountNameTextBox.Size = new System.Drawing.Size( 420, 23 );
			this.accountNameTextBox.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 592, 52 );
			this.groupBox1.TabIndex = 2;
			this.groupBox1.Text = "アカウント";
			this.groupBox1.Controls.Add( this.label1 );
			this.groupBox1.Controls.Add( this.accountNameTextBox );
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point( 12, 20 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 120, 23 );
			this.label2.TabIndex = 3;
			this.label2.Text = "サーバー";
			// 
			// serverAddressTextBox
			// 
			this.serverAddressTextBox.Location = new System.Drawing.Point( 140, 20 );
			this.serverAddressTextBox.Name = "serverAddressTextBox";
			this.serverAddressTextBox.Size = new System.Drawing.Size( 300, 23 );
			this.serverAddressTextBox.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point( 448, 20 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 48, 23 );
			this.label3.TabIndex = 5;
			this.label3.Text = "ポート";
			// 
			// numericUpDown5
			// 
			this.numericUpDown5.Location = new System.Drawing.Point( 500, 20 );
			this.numericUpDown5.Name = "numericUpDown5";
			this.numericUpDown5.Size = new System.Drawing.Size( 72, 23 );
			this.numericUpDown5.TabIndex = 6;
			this.numericUpDown5.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown5.Maximum = new decimal(new int[] {
						65535,
						0,
						0,
						0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point( 12, 48 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 120, 23 );
			this.label4.TabIndex = 7;
			this.label4.Text = "ユーザーＩＤ";
			// 
			// userIdTextBox
			// 
			this.userIdTextBox.Location = new System.Drawing.Point( 140, 48 );
			this.userIdTextBox.Name = "userIdTextBox";
			this.userIdTextBox.Size = new System.Drawing.Size( 200, 23 );
			this.userIdTextBox.TabIndex = 8;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point( 12, 76 );
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size( 120, 23 );
			this.label5.TabIndex = 9;
			this.label5.Text = "パスワード";
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point( 140, 76 );
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.Size = new System.Drawing.Size( 200, 23 );
			this.passwordTextBox.TabIndex = 10;
			this.passwordTextBox.PasswordChar = '*';
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point( 448, 74 );
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size( 124, 26 );
			this.button2.TabIndex = 11;
			this.button2.Text = "ウィザード";
			this.button2.Click += new System.EventHandler( this.OnOptionsButtonClick );
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point( 8, 60 );
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size( 592, 108 );
			this.groupBox2.TabIndex = 12;
			this.groupBox2.Text = "サーバー";
			this.groupBox2.Controls.Add( this.label2 );
			this.groupBox2.Controls.Add( this.serverAddressTextBox );
			this.groupBox2.Controls.Add( this.label3 );
			this.groupBox2.Controls.Add( this.numericUpDown5 );
			this.groupBox2.Controls.Add( this.label4 );
			this.groupBox2.Controls.Add( this.userIdTextBox );
			this.groupBox2.Controls.Add( this.label5 );
			this.groupBox2.Controls.Add( this.passwordTextBox );
			this.groupBox2.Controls.Add( this.button2 );
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point( 12, 20 );
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size( 120, 23 );
			this.label6.TabIndex = 13;
			this.label6.Text = "サーバー";
			// 
			// serverFolderTextBox
			// 
			this.serverFolderTextBox.Location = new System.Drawing.Point( 140, 20 );
			this.serverFolderTextBox.Name = "serverFolderTextBox";
			this.serverFolderTextBox.Size = new System.Drawing.Size( 432, 23 );
			this.serverFolderTextBox.TabIndex = 14;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point( 12, 48 );
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size( 120, 23 );
			this.label7.TabIndex = 15;
			this.label7.Text = "ＰＣ";
			// 
			// localFolderTextBox
			// 
			this.localFolderTextBox.Location = new System.Drawing.Point( 140, 48 );
			this.localFolderTextBox.Name = "localFolderTextBox";
			this.localFolderTextBox.Size = new System.Drawing.Size( 364, 23 );
			this.localFolderTextBox.TabIndex = 16;
			this.localFolderTextBox.Validating += new System.ComponentModel.CancelEventHandler( this.OnLocalFolderValidating );
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point( 508, 46 );
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size( 64, 26 );
			this.button1.TabIndex = 17;
			this.button1.Text = "参照";
			this.button1.Click += new System.EventHandler( this.OnBrowseLocalFolderClick );
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point( 12, 76 );
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size( 120, 23 );
			this.label15.TabIndex = 18;
			this.label15.Text = "アドレス";
			// 
			// copyTextBox
			// 
			this.copyTextBox.Location = new System.Drawing.Point( 140, 76 );
			this.copyTextBox.Name = "copyTextBox";
			this.copyTextBox.Size = new System.Drawing.Size( 364, 23 );
			this.copyTextBox.TabIndex = 19;
			this.copyTextBox.ReadOnly = true;
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point( 508, 74 );
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size( 64, 26 );
			this.button3.TabIndex = 20;
			this.button3.Text = "コピー";
			this.button3.Click += new System.EventHandler( this.OnCopyClick );
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point( 8, 172 );
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size( 592, 108 );
			this.groupBox3.TabIndex = 21;
			this.groupBox3.Text = "フォルダ";
			this.groupBox3.Controls.Add( this.label6 );
			this.groupBox3.Controls.Add( this.serverFolderTextBox );
			this.groupBox3.Controls.Add( this.label7 );
			this.groupBox3.Controls.Add( this.localFolderTextBox );
			this.groupBox3.Controls.Add( this.button1 );
			this.groupBox3.Controls.Add( this.label15 );
			this.groupBox3.Controls.Add( this.copyTextBox );
			this.groupBox3.Controls.Add( this.button3 );
			// 
			// radioButton3
			// 
			this.radioButton3.Location = new System.Drawing.Point( 12, 20 );
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.Size = new System.Drawing.Size( 150, 22 );
			this.radioButton3.TabIndex = 22;
			this.radioButton3.Text = "自動";
			// 
			// radioButton1
			// 
			this.radioButton1.Location = new System.Drawing.Point( 170, 20 );
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size( 150, 22 );
			this.radioButton1.TabIndex = 23;
			this.radioButton1.Text = "Passive";
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point( 328, 20 );
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size( 150, 22 );
			this.radioButton2.TabIndex = 24;
			this.radioButton2.Text = "Active";
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point( 12, 46 );
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox1.TabIndex = 25;
			this.checkBox1.Text = "接続できないときは接続モードを切り替える";
			// 
			// groupBox4
			// 
			this.groupBox4.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size( 592, 76 );
			this.groupBox4.TabIndex = 26;
			this.groupBox4.Text = "接続モード";
			this.groupBox4.Controls.Add( this.radioButton3 );
			this.groupBox4.Controls.Add( this.radioButton1 );
			this.groupBox4.Controls.Add( this.radioButton2 );
			this.groupBox4.Controls.Add( this.checkBox1 );
			// 
			// radioButton4
			// 
			this.radioButton4.Location = new System.Drawing.Point( 12, 20 );
			this.radioButton4.Name = "radioButton4";
			this.radioButton4.Size = new System.Drawing.Size( 130, 22 );
			this.radioButton4.TabIndex = 27;
			this.radioButton4.Text = "自動";
			// 
			// radioButton5
			// 
			this.radioButton5.Location = new System.Drawing.Point( 146, 20 );
			this.radioButton5.Name = "radioButton5";
			this.radioButton5.Size = new System.Drawing.Size( 130, 22 );
			this.radioButton5.TabIndex = 28;
			this.radioButton5.Text = "LIST";
			// 
			// radioButton12
			// 
			this.radioButton12.Location = new System.Drawing.Point( 280, 20 );
			this.radioButton12.Name = "radioButton12";
			this.radioButton12.Size = new System.Drawing.Size( 130, 22 );
			this.radioButton12.TabIndex = 29;
			this.radioButton12.Text = "NLST";
			// 
			// radioButton13
			// 
			this.radioButton13.Location = new System.Drawing.Point( 414, 20 );
			this.radioButton13.Name = "radioButton13";
			this.radioButton13.Size = new System.Drawing.Size( 150, 22 );
			this.radioButton13.TabIndex = 30;
			this.radioButton13.Text = "NLST -R付";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point( 12, 48 );
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size( 160, 23 );
			this.label8.TabIndex = 31;
			this.label8.Text = "NLSTのオプション";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point( 180, 48 );
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size( 120, 23 );
			this.textBox1.TabIndex = 32;
			// 
			// groupBox5
			// 
			this.groupBox5.Location = new System.Drawing.Point( 8, 84 );
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size( 592, 80 );
			this.groupBox5.TabIndex = 33;
			this.groupBox5.Text = "ファイル一覧のコマンド";
			this.groupBox5.Controls.Add( this.radioButton4 );
			this.groupBox5.Controls.Add( this.radioButton5 );
			this.groupBox5.Controls.Add( this.radioButton12 );
			this.groupBox5.Controls.Add( this.radioButton13 );
			this.groupBox5.Controls.Add( this.label8 );
			this.groupBox5.Controls.Add( this.textBox1 );
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point( 12, 20 );
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size( 300, 22 );
			this.checkBox2.TabIndex = 34;
			this.checkBox2.Text = "サブコネクションを使う";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point( 12, 46 );
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size( 160, 23 );
			this.label9.TabIndex = 35;
			this.label9.Text = "ダウンロードの接続数";
			// 
			// numericUpDown3
			// 
			this.numericUpDown3.Location = new System.Drawing.Point( 180, 46 );
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown3.TabIndex = 36;
			this.numericUpDown3.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown3.Maximum = new decimal(new int[] {
						10,
						0,
						0,
						0});
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point( 300, 46 );
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size( 160, 23 );
			this.label10.TabIndex = 37;
			this.label10.Text = "アップロードの接続数";
			// 
			// numericUpDown4
			// 
			this.numericUpDown4.Location = new System.Drawing.Point( 468, 46 );
			this.numericUpDown4.Name = "numericUpDown4";
			this.numericUpDown4.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown4.TabIndex = 38;
			this.numericUpDown4.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown4.Maximum = new decimal(new int[] {
						10,
						0,
						0,
						0});
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point( 12, 74 );
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size( 160, 23 );
			this.label11.TabIndex = 39;
			this.label11.Text = "タイムアウト（秒）";
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Location = new System.Drawing.Point( 180, 74 );
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown2.TabIndex = 40;
			this.numericUpDown2.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown2.Maximum = new decimal(new int[] {
						3600,
						0,
						0,
						0});
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point( 300, 74 );
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size( 160, 23 );
			this.label16.TabIndex = 41;
			this.label16.Text = "切断までの時間（秒）";
			// 
			// numericUpDown10
			// 
			this.numericUpDown10.Location = new System.Drawing.Point( 468, 74 );
			this.numericUpDown10.Name = "numericUpDown10";
			this.numericUpDown10.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown10.TabIndex = 42;
			this.numericUpDown10.Minimum = new decimal(new int[] {
						0,
						0,
						0,
						0});
			this.numericUpDown10.Maximum = new decimal(new int[] {
						3600,
						0,
						0,
						0});
			// 
			// checkBox3
			// 
			this.checkBox3.Location = new System.Drawing.Point( 12, 102 );
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size( 160, 22 );
			this.checkBox3.TabIndex = 43;
			this.checkBox3.Text = "接続を保つ（秒）";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point( 180, 102 );
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown1.TabIndex = 44;
			this.numericUpDown1.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown1.Maximum = new decimal(new int[] {
						3600,
						0,
						0,
						0});
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point( 300, 102 );
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size( 160, 23 );
			this.label17.TabIndex = 45;
			this.label17.Text = "再試行の回数";
			// 
			// numericUpDown8
			// 
			this.numericUpDown8.Location = new System.Drawing.Point( 468, 102 );
			this.numericUpDown8.Name = "numericUpDown8";
			this.numericUpDown8.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown8.TabIndex = 46;
			this.numericUpDown8.Minimum = new decimal(new int[] {
						0,
						0,
						0,
						0});
			this.numericUpDown8.Maximum = new decimal(new int[] {
						100,
						0,
						0,
						0});
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point( 12, 130 );
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size( 160, 23 );
			this.label18.TabIndex = 47;
			this.label18.Text = "Activeのポート範囲";
			// 
			// numericUpDown6
			// 
			this.numericUpDown6.Location = new System.Drawing.Point( 180, 130 );
			this.numericUpDown6.Name = "numericUpDown6";
			this.numericUpDown6.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown6.TabIndex = 48;
			this.numericUpDown6.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown6.Maximum = new decimal(new int[] {
						65535,
						0,
						0,
						0});
			// 
			// numericUpDown7
			// 
			this.numericUpDown7.Location = new System.Drawing.Point( 300, 130 );
			this.numericUpDown7.Name = "numericUpDown7";
			this.numericUpDown7.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown7.TabIndex = 49;
			this.numericUpDown7.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDown7.Maximum = new decimal(new int[] {
						65535,
						0,
						0,
						0});
			// 
			// groupBox6
			// 
			this.groupBox6.Location = new System.Drawing.Point( 8, 168 );
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size( 592, 160 );
			this.groupBox6.TabIndex = 50;
			this.groupBox6.Text = "コネクション";
			this.groupBox6.Controls.Add( this.checkBox2 );
			this.groupBox6.Controls.Add( this.label9 );
			this.groupBox6.Controls.Add( this.numericUpDown3 );
			this.groupBox6.Controls.Add( this.label10 );
			this.groupBox6.Controls.Add( this.numericUpDown4 );
			this.groupBox6.Controls.Add( this.label11 );
			this.groupBox6.Controls.Add( this.numericUpDown2 );
			this.groupBox6.Controls.Add( this.label16 );
			this.groupBox6.Controls.Add( this.numericUpDown10 );
			this.groupBox6.Controls.Add( this.checkBox3 );
			this.groupBox6.Controls.Add( this.numericUpDown1 );
			this.groupBox6.Controls.Add( this.label17 );
			this.groupBox6.Controls.Add( this.numericUpDown8 );
			this.groupBox6.Controls.Add( this.label18 );
			this.groupBox6.Controls.Add( this.numericUpDown6 );
			this.groupBox6.Controls.Add( this.numericUpDown7 );
			// 
			// checkBox5
			// 
			this.checkBox5.Location = new System.Drawing.Point( 12, 20 );
			this.checkBox5.Name = "checkBox5";
			this.checkBox5.Size = new System.Drawing.Size( 200, 22 );
			this.checkBox5.TabIndex = 51;
			this.checkBox5.Text = "暗号化通信を使う";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point( 220, 20 );
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size( 80, 23 );
			this.label19.TabIndex = 52;
			this.label19.Text = "方式";
			// 
			// comboBox2
			// 
			this.comboBox2.Location = new System.Drawing.Point( 300, 20 );
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size( 200, 23 );
			this.comboBox2.TabIndex = 53;
			// 
			// checkBox6
			// 
			this.checkBox6.Location = new System.Drawing.Point( 12, 48 );
			this.checkBox6.Name = "checkBox6";
			this.checkBox6.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox6.TabIndex = 54;
			this.checkBox6.Text = "データコネクションも暗号化する";
			// 
			// checkBox25
			// 
			this.checkBox25.Location = new System.Drawing.Point( 12, 74 );
			this.checkBox25.Name = "checkBox25";
			this.checkBox25.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox25.TabIndex = 55;
			this.checkBox25.Text = "証明書を検証しない";
			// 
			// checkBox24
			// 
			this.checkBox24.Location = new System.Drawing.Point( 12, 100 );
			this.checkBox24.Name = "checkBox24";
			this.checkBox24.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox24.TabIndex = 56;
			this.checkBox24.Text = "Passiveモードでサーバーのアドレスを使う";
			// 
			// checkBox23
			// 
			this.checkBox23.Location = new System.Drawing.Point( 12, 126 );
			this.checkBox23.Name = "checkBox23";
			this.checkBox23.Size = new System.Drawing.Size( 300, 22 );
			this.checkBox23.TabIndex = 57;
			this.checkBox23.Text = "Activeモードで次のアドレスを使う";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point( 320, 126 );
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size( 200, 23 );
			this.textBox2.TabIndex = 58;
			// 
			// groupBox7
			// 
			this.groupBox7.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size( 592, 160 );
			this.groupBox7.TabIndex = 59;
			this.groupBox7.Text = "暗号化通信";
			this.groupBox7.Controls.Add( this.checkBox5 );
			this.groupBox7.Controls.Add( this.label19 );
			this.groupBox7.Controls.Add( this.comboBox2 );
			this.groupBox7.Controls.Add( this.checkBox6 );
			this.groupBox7.Controls.Add( this.checkBox25 );
			this.groupBox7.Controls.Add( this.checkBox24 );
			this.groupBox7.Controls.Add( this.checkBox23 );
			this.groupBox7.Controls.Add( this.textBox2 );
			// 
			// enablingCheckBox
			// 
			this.enablingCheckBox.Location = new System.Drawing.Point( 12, 20 );
			this.enablingCheckBox.Name = "enablingCheckBox";
			this.enablingCheckBox.Size = new System.Drawing.Size( 560, 22 );
			this.enablingCheckBox.TabIndex = 60;
			this.enablingCheckBox.Text = "更新日時を比べる";
			this.enablingCheckBox.CheckedChanged += new System.EventHandler( this.OnEnablingCheckedChanged );
			// 
			// dependentCheckBox
			// 
			this.dependentCheckBox.Location = new System.Drawing.Point( 32, 46 );
			this.dependentCheckBox.Name = "dependentCheckBox";
			this.dependentCheckBox.Size = new System.Drawing.Size( 540, 22 );
			this.dependentCheckBox.TabIndex = 61;
			this.dependentCheckBox.Text = "秒を無視する";
			// 
			// checkBox7
			// 
			this.checkBox7.Location = new System.Drawing.Point( 12, 72 );
			this.checkBox7.Name = "checkBox7";
			this.checkBox7.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox7.TabIndex = 62;
			this.checkBox7.Text = "サイズを比べる";
			// 
			// checkBox8
			// 
			this.checkBox8.Location = new System.Drawing.Point( 12, 98 );
			this.checkBox8.Name = "checkBox8";
			this.checkBox8.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox8.TabIndex = 63;
			this.checkBox8.Text = "アップロードしたファイルの更新日時を合わせる";
			// 
			// checkBox9
			// 
			this.checkBox9.Location = new System.Drawing.Point( 12, 124 );
			this.checkBox9.Name = "checkBox9";
			this.checkBox9.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox9.TabIndex = 64;
			this.checkBox9.Text = "ダウンロードしたファイルの更新日時を合わせる";
			// 
			// checkBox10
			// 
			this.checkBox10.Location = new System.Drawing.Point( 12, 150 );
			this.checkBox10.Name = "checkBox10";
			this.checkBox10.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox10.TabIndex = 65;
			this.checkBox10.Text = "上書きの前に確認する";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point( 12, 176 );
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size( 240, 23 );
			this.label12.TabIndex = 66;
			this.label12.Text = "サーバーとの時間のずれ（分）";
			// 
			// numericUpDown9
			// 
			this.numericUpDown9.Location = new System.Drawing.Point( 260, 176 );
			this.numericUpDown9.Name = "numericUpDown9";
			this.numericUpDown9.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown9.TabIndex = 67;
			this.numericUpDown9.Minimum = new decimal(new int[] {
						0,
						0,
						0,
						0});
			this.numericUpDown9.Maximum = new decimal(new int[] {
						1440,
						0,
						0,
						0});
			// 
			// groupBox8
			// 
			this.groupBox8.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size( 592, 208 );
			this.groupBox8.TabIndex = 68;
			this.groupBox8.Text = "ファイルの比較";
			this.groupBox8.Controls.Add( this.enablingCheckBox );
			this.groupBox8.Controls.Add( this.dependentCheckBox );
			this.groupBox8.Controls.Add( this.checkBox7 );
			this.groupBox8.Controls.Add( this.checkBox8 );
			this.groupBox8.Controls.Add( this.checkBox9 );
			this.groupBox8.Controls.Add( this.checkBox10 );
			this.groupBox8.Controls.Add( this.label12 );
			this.groupBox8.Controls.Add( this.numericUpDown9 );
			// 
			// radioButton10
			// 
			this.radioButton10.Location = new System.Drawing.Point( 12, 20 );
			this.radioButton10.Name = "radioButton10";
			this.radioButton10.Size = new System.Drawing.Size( 150, 22 );
			this.radioButton10.TabIndex = 69;
			this.radioButton10.Text = "UNIX形式";
			// 
			// radioButton11
			// 
			this.radioButton11.Location = new System.Drawing.Point( 170, 20 );
			this.radioButton11.Name = "radioButton11";
			this.radioButton11.Size = new System.Drawing.Size( 150, 22 );
			this.radioButton11.TabIndex = 70;
			this.radioButton11.Text = "MS-DOS形式";
			// 
			// checkBox11
			// 
			this.checkBox11.Location = new System.Drawing.Point( 12, 46 );
			this.checkBox11.Name = "checkBox11";
			this.checkBox11.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox11.TabIndex = 71;
			this.checkBox11.Text = "詳しい日時を取得する";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point( 12, 72 );
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size( 240, 23 );
			this.label13.TabIndex = 72;
			this.label13.Text = "一覧の時差（時間）";
			// 
			// numericUpDown11
			// 
			this.numericUpDown11.Location = new System.Drawing.Point( 260, 72 );
			this.numericUpDown11.Name = "numericUpDown11";
			this.numericUpDown11.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown11.TabIndex = 73;
			this.numericUpDown11.Minimum = new decimal(new int[] {
						24,
						0,
						0,
						-2147483648});
			this.numericUpDown11.Maximum = new decimal(new int[] {
						24,
						0,
						0,
						0});
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point( 12, 100 );
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size( 240, 23 );
			this.label14.TabIndex = 74;
			this.label14.Text = "コマンドの時差（時間）";
			// 
			// numericUpDown12
			// 
			this.numericUpDown12.Location = new System.Drawing.Point( 260, 100 );
			this.numericUpDown12.Name = "numericUpDown12";
			this.numericUpDown12.Size = new System.Drawing.Size( 80, 23 );
			this.numericUpDown12.TabIndex = 75;
			this.numericUpDown12.Minimum = new decimal(new int[] {
						24,
						0,
						0,
						-2147483648});
			this.numericUpDown12.Maximum = new decimal(new int[] {
						24,
						0,
						0,
						0});
			// 
			// groupBox11
			// 
			this.groupBox11.Location = new System.Drawing.Point( 8, 216 );
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size( 592, 132 );
			this.groupBox11.TabIndex = 76;
			this.groupBox11.Text = "ファイル一覧の形式";
			this.groupBox11.Controls.Add( this.radioButton10 );
			this.groupBox11.Controls.Add( this.radioButton11 );
			this.groupBox11.Controls.Add( this.checkBox11 );
			this.groupBox11.Controls.Add( this.label13 );
			this.groupBox11.Controls.Add( this.numericUpDown11 );
			this.groupBox11.Controls.Add( this.label14 );
			this.groupBox11.Controls.Add( this.numericUpDown12 );
			// 
			// checkBox26
			// 
			this.checkBox26.Location = new System.Drawing.Point( 12, 20 );
			this.checkBox26.Name = "checkBox26";
			this.checkBox26.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox26.TabIndex = 77;
			this.checkBox26.Text = "アップロードしない";
			// 
			// checkBox27
			// 
			this.checkBox27.Location = new System.Drawing.Point( 300, 20 );
			this.checkBox27.Name = "checkBox27";
			this.checkBox27.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox27.TabIndex = 78;
			this.checkBox27.Text = "ダウンロードしない";
			// 
			// checkBox28
			// 
			this.checkBox28.Location = new System.Drawing.Point( 12, 46 );
			this.checkBox28.Name = "checkBox28";
			this.checkBox28.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox28.TabIndex = 79;
			this.checkBox28.Text = "ミラーリングで削除しない";
			// 
			// checkBox19
			// 
			this.checkBox19.Location = new System.Drawing.Point( 300, 46 );
			this.checkBox19.Name = "checkBox19";
			this.checkBox19.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox19.TabIndex = 80;
			this.checkBox19.Text = "マルチバイトの名前を転送しない";
			// 
			// checkBox20
			// 
			this.checkBox20.Location = new System.Drawing.Point( 12, 72 );
			this.checkBox20.Name = "checkBox20";
			this.checkBox20.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox20.TabIndex = 81;
			this.checkBox20.Text = "使えない名前を転送しない";
			// 
			// checkBox12
			// 
			this.checkBox12.Location = new System.Drawing.Point( 300, 72 );
			this.checkBox12.Name = "checkBox12";
			this.checkBox12.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox12.TabIndex = 82;
			this.checkBox12.Text = "フルパスでアクセスしない";
			// 
			// checkBox17
			// 
			this.checkBox17.Location = new System.Drawing.Point( 12, 98 );
			this.checkBox17.Name = "checkBox17";
			this.checkBox17.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox17.TabIndex = 83;
			this.checkBox17.Text = "ドットで始まるファイルを転送しない";
			// 
			// checkBox18
			// 
			this.checkBox18.Location = new System.Drawing.Point( 300, 98 );
			this.checkBox18.Name = "checkBox18";
			this.checkBox18.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox18.TabIndex = 84;
			this.checkBox18.Text = "ドットで始まるファイルを隠す";
			// 
			// checkBox29
			// 
			this.checkBox29.Location = new System.Drawing.Point( 12, 124 );
			this.checkBox29.Name = "checkBox29";
			this.checkBox29.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox29.TabIndex = 85;
			this.checkBox29.Text = "属性を変更しない";
			// 
			// checkBox30
			// 
			this.checkBox30.Location = new System.Drawing.Point( 300, 124 );
			this.checkBox30.Name = "checkBox30";
			this.checkBox30.Size = new System.Drawing.Size( 280, 22 );
			this.checkBox30.TabIndex = 86;
			this.checkBox30.Text = "同期しないパスを使わない";
			// 
			// deleteToTrashCheckBox
			// 
			this.deleteToTrashCheckBox.Location = new System.Drawing.Point( 12, 150 );
			this.deleteToTrashCheckBox.Name = "deleteToTrashCheckBox";
			this.deleteToTrashCheckBox.Size = new System.Drawing.Size( 280, 22 );
			this.deleteToTrashCheckBox.TabIndex = 87;
			this.deleteToTrashCheckBox.Text = "削除時にごみ箱を使う";
			// 
			// copyToTrashCheckBox
			// 
			this.copyToTrashCheckBox.Location = new System.Drawing.Point( 300, 150 );
			this.copyToTrashCheckBox.Name = "copyToTrashCheckBox";
			this.copyToTrashCheckBox.Size = new System.Drawing.Size( 280, 22 );
			this.copyToTrashCheckBox.TabIndex = 88;
			this.copyToTrashCheckBox.Text = "コピー時にごみ箱を使う";
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point( 12, 178 );
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size( 160, 23 );
			this.label20.TabIndex = 89;
			this.label20.Text = "ファイル名の文字コード";
			// 
			// comboBox1
			// 
			this.comboBox1.Location = new System.Drawing.Point( 180, 178 );
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size( 160, 23 );
			this.comboBox1.TabIndex = 90;
			// 
			// groupBox19
			// 
			this.groupBox19.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox19.Name = "groupBox19";
			this.groupBox19.Size = new System.Drawing.Size( 592, 212 );
			this.groupBox19.TabIndex = 91;
			this.groupBox19.Text = "転送と保護";
			this.groupBox19.Controls.Add( this.checkBox26 );
			this.groupBox19.Controls.Add( this.checkBox27 );
			this.groupBox19.Controls.Add( this.checkBox28 );
			this.groupBox19.Controls.Add( this.checkBox19 );
			this.groupBox19.Controls.Add( this.checkBox20 );
			this.groupBox19.Controls.Add( this.checkBox12 );
			this.groupBox19.Controls.Add( this.checkBox17 );
			this.groupBox19.Controls.Add( this.checkBox18 );
			this.groupBox19.Controls.Add( this.checkBox29 );
			this.groupBox19.Controls.Add( this.checkBox30 );
			this.groupBox19.Controls.Add( this.deleteToTrashCheckBox );
			this.groupBox19.Controls.Add( this.copyToTrashCheckBox );
			this.groupBox19.Controls.Add( this.label20 );
			this.groupBox19.Controls.Add( this.comboBox1 );
			// 
			// checkBox13
			// 
			this.checkBox13.Location = new System.Drawing.Point( 12, 20 );
			this.checkBox13.Name = "checkBox13";
			this.checkBox13.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox13.TabIndex = 92;
			this.checkBox13.Text = "アップロード時に変換しない";
			// 
			// charsetList1
			// 
			this.charsetList1.Location = new System.Drawing.Point( 12, 44 );
			this.charsetList1.Name = "charsetList1";
			this.charsetList1.Size = new System.Drawing.Size( 568, 150 );
			this.charsetList1.TabIndex = 93;
			this.charsetList1.Caption = "アップロード時の文字コード";
			// 
			// groupBox13
			// 
			this.groupBox13.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.Size = new System.Drawing.Size( 592, 204 );
			this.groupBox13.TabIndex = 94;
			this.groupBox13.Text = "アップロード";
			this.groupBox13.Controls.Add( this.checkBox13 );
			this.groupBox13.Controls.Add( this.charsetList1 );
			// 
			// checkBox14
			// 
			this.checkBox14.Location = new System.Drawing.Point( 12, 20 );
			this.checkBox14.Name = "checkBox14";
			this.checkBox14.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox14.TabIndex = 95;
			this.checkBox14.Text = "ダウンロード時に変換しない";
			// 
			// charsetList2
			// 
			this.charsetList2.Location = new System.Drawing.Point( 12, 44 );
			this.charsetList2.Name = "charsetList2";
			this.charsetList2.Size = new System.Drawing.Size( 568, 150 );
			this.charsetList2.TabIndex = 96;
			this.charsetList2.Caption = "ダウンロード時の文字コード";
			// 
			// groupBox14
			// 
			this.groupBox14.Location = new System.Drawing.Point( 8, 212 );
			this.groupBox14.Name = "groupBox14";
			this.groupBox14.Size = new System.Drawing.Size( 592, 204 );
			this.groupBox14.TabIndex = 97;
			this.groupBox14.Text = "ダウンロード";
			this.groupBox14.Controls.Add( this.checkBox14 );
			this.groupBox14.Controls.Add( this.charsetList2 );
			// 
			// checkBox16
			// 
			this.checkBox16.Location = new System.Drawing.Point( 12, 20 );
			this.checkBox16.Name = "checkBox16";
			this.checkBox16.Size = new System.Drawing.Size( 560, 22 );
			this.checkBox16.TabIndex = 98;
			this.checkBox16.Text = "転送モードを自動で決めない";
			// 
			// transferModeList
			// 
			this.transferModeList.Location = new System.Drawing.Point( 12, 44 );
			this.transferModeList.Name = "transferModeList";
			this.transferModeList.Size = new System.Drawing.Size( 568, 300 );
			this.transferModeList.TabIndex = 99;
			this.transferModeList.Caption = "ファイルごとの転送モード";
			// 
			// groupBox15
			// 
			this.groupBox15.Location = new System.Drawing.Point( 8, 4 );
			this.groupBox15.Name = "groupBox15";
			this.groupBox15.Size = new System.Drawing.Size( 592, 356 );
			this.groupBox15.TabIndex = 100;
			this.groupBox15.Text = "転送モード";
			this.groupBox15.Controls.Add( this.checkBox16 );
			this.groupBox15.Controls.Add( this.transferModeList );
			// 
			// AccountSettingsForm
			// 
			page1.Controls.Add( this.groupBox1 );
			page1.Controls.Add( this.groupBox2 );
			page1.Controls.Add( this.groupBox3 );
			page1.AutoScroll = true;
			this.AddPage( "接続", page1 );
			page2.Controls.Add( this.groupBox4 );
			page2.Controls.Add( this.groupBox5 );
			page2.Controls.Add( this.groupBox6 );
			page2.AutoScroll = true;
			this.AddPage( "通信", page2 );
			page3.Controls.Add( this.groupBox7 );
			page3.AutoScroll = true;
			this.AddPage( "暗号化", page3 );
			page4.Controls.Add( this.groupBox8 );
			page4.Controls.Add( this.groupBox11 );
			page4.AutoScroll = true;
			this.AddPage( "比較", page4 );
			page5.Controls.Add( this.groupBox19 );
			page5.AutoScroll = true;
			this.AddPage( "転送", page5 );
			page6.Controls.Add( this.groupBox13 );
			page6.Controls.Add( this.groupBox14 );
			page6.AutoScroll = true;
			this.AddPage( "文字コード", page6 );
			page7.Controls.Add( this.groupBox15 );
			page7.AutoScroll = true;
			this.AddPage( "転送モード", page7 );
			this.lockableControls = new System.Collections.Generic.List<System.Windows.Forms.Control>( new System.Windows.Forms.Control[] {
						this.groupBox1,
						this.groupBox2,
						this.groupBox3,
						this.groupBox4,
						this.groupBox5,
						this.groupBox6,
						this.groupBox7,
						this.groupBox8,
						this.groupBox11,
						this.groupBox19,
						this.groupBox13,
						this.groupBox14,
						this.groupBox15} );
			this.Name = "AccountSettingsForm";
			this.Text = "アカウントの設定";
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown5 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown3 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown4 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown2 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown10 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown1 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown8 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown6 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown7 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown9 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown11 ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize) ( this.numericUpDown12 ) ).EndInit();
			this.ResumeLayout( false );
		}
		#endregion
	}
}
