/*
 * Edits one connection account in a settings dialog built on the base settings form. When the base
 * form validates closing, ValidateInput checks the required text fields and cancels the close if
 * any is blank; when it saves, ApplyControls runs before the base saving step. The binder links
 * the two trash checkboxes to string keys of the settings type, and IsLocked enables or disables
 * every registered control at once. Other handlers browse for the local folder, check the local
 * path format, copy text to the clipboard, keep one checkbox dependent on another, and open an FTP
 * sub-dialog whose OK result closes this form with OK.
 */
namespace App.Dialogs2
{
	internal partial class AccountSettingsForm : Copying.SettingsFormBase
	{
		private Copying.GroupPanel groupBox1;
		private Copying.GroupPanel groupBox2;
		private Copying.GroupPanel groupBox3;
		private Copying.GroupPanel groupBox4;

		private Copying.CaptionLabel label1;
		private Copying.CaptionLabel label2;
		private Copying.CaptionLabel label3;
		private Copying.CaptionLabel label4;
		private Copying.CaptionLabel label5;
		private Copying.CaptionLabel label6;
		private Copying.CaptionLabel label7;

		private System.Windows.Forms.RadioButton radioButton1;

		private System.Windows.Forms.RadioButton radioButton2;

		private System.Windows.Forms.CheckBox checkBox1;

		private System.Windows.Forms.CheckBox checkBox2;

		private System.Windows.Forms.CheckBox checkBox3;

		private System.Windows.Forms.NumericUpDown numericUpDown1;

		private System.Windows.Forms.CheckBox checkBox4;

		private System.Windows.Forms.NumericUpDown numericUpDown2;

		private System.Windows.Forms.NumericUpDown numericUpDown3;

		private System.Windows.Forms.NumericUpDown numericUpDown4;

		private System.Windows.Forms.Button button1;

		/// <summary>
		/// サーバーフォルダ
		/// </summary>
		private System.Windows.Forms.TextBox serverFolderTextBox;

		/// <summary>
		/// ローカルフォルダ
		/// </summary>
		private System.Windows.Forms.TextBox localFolderTextBox;

		/// <summary>
		/// アカウントの名称
		/// </summary>
		private System.Windows.Forms.TextBox accountNameTextBox;

		/// <summary>
		/// パスワード
		/// </summary>
		private System.Windows.Forms.TextBox passwordTextBox;

		/// <summary>
		/// ユーザーＩＤ
		/// </summary>
		private System.Windows.Forms.TextBox userIdTextBox;

		private System.Windows.Forms.NumericUpDown numericUpDown5;

		/// <summary>
		/// サーバーアドレス
		/// </summary>
		private System.Windows.Forms.TextBox serverAddressTextBox;

		private Copying.GroupPanel groupBox5;

		private Copying.GroupPanel groupBox6;

		private System.Windows.Forms.RadioButton radioButton3;

		private System.Windows.Forms.RadioButton radioButton4;

		private System.Windows.Forms.RadioButton radioButton5;

		private Copying.CaptionLabel label8;

		private System.Windows.Forms.TextBox textBox1;

		private Copying.GroupPanel groupBox7;

		private System.Windows.Forms.RadioButton radioButton6;

		private System.Windows.Forms.RadioButton radioButton7;

		private System.Windows.Forms.RadioButton radioButton8;

		private System.Windows.Forms.RadioButton radioButton9;

		private System.Windows.Forms.NumericUpDown numericUpDown6;

		private System.Windows.Forms.NumericUpDown numericUpDown7;

		private System.Windows.Forms.NumericUpDown numericUpDown8;

		private System.Windows.Forms.CheckBox checkBox5;

		private System.Windows.Forms.CheckBox checkBox6;

		private Copying.CaptionLabel label9;

		private Copying.CaptionLabel label10;

		private Copying.CaptionLabel label11;

		private Copying.GroupPanel groupBox8;

		private Copying.GroupPanel groupBox9;

		/// <summary>
		/// enablingCheckBox がチェックされている時だけ有効になるチェックボックス
		/// </summary>
		private System.Windows.Forms.CheckBox dependentCheckBox;

		private System.Windows.Forms.CheckBox enablingCheckBox;

		private Copying.CaptionLabel label12;

		private Copying.GroupPanel groupBox10;

		private System.Windows.Forms.CheckBox checkBox7;

		private System.Windows.Forms.CheckBox checkBox8;

		private System.Windows.Forms.CheckBox checkBox9;

		private System.Windows.Forms.CheckBox checkBox10;

		private Copying.CaptionLabel label13;

		private Copying.CaptionLabel label14;

		private Copying.GroupPanel groupBox11;

		private System.Windows.Forms.RadioButton radioButton10;

		private System.Windows.Forms.RadioButton radioButton11;

		private System.Windows.Forms.CheckBox checkBox11;

		/// <summary>
		/// クリップボードにコピーする文字列のテキストボックス
		/// </summary>
		private System.Windows.Forms.TextBox copyTextBox;

		private Copying.CaptionLabel label15;

		private Copying.CaptionLabel label16;

		private Copying.GroupPanel groupBox12;

		private CommentBox commentBox;

		private System.Windows.Forms.CheckBox checkBox12;

		private Copying.CaptionLabel label17;

		private Copying.CaptionLabel label18;

		private Copying.CaptionLabel label19;

		private Copying.GroupPanel groupBox13;

		private Copying.GroupPanel groupBox14;

		private ChangeCharsetList charsetList1;

		private System.Windows.Forms.CheckBox checkBox13;

		private System.Windows.Forms.CheckBox checkBox14;

		private ChangeCharsetList charsetList2;

		private System.Windows.Forms.CheckBox checkBox15;

		private ActionSelector actionSelector;

		private Copying.CaptionLabel label20;

		private Copying.GroupPanel groupBox15;

		private TransferModeList transferModeList;

		private System.Windows.Forms.CheckBox checkBox16;

		private Copying.CaptionLabel label21;

		private Copying.CaptionLabel label22;

		private Copying.GroupPanel groupBox16;

		private System.Windows.Forms.NumericUpDown numericUpDown9;

		private System.Windows.Forms.CheckBox checkBox17;

		private System.Windows.Forms.CheckBox checkBox18;

		private System.Windows.Forms.CheckBox checkBox19;

		private System.Windows.Forms.CheckBox checkBox20;

		private Copying.CaptionLabel label23;

		private Copying.GroupPanel groupBox17;

		private System.Windows.Forms.NumericUpDown numericUpDown10;

		private System.Windows.Forms.CheckBox checkBox21;

		private FixedComboBox comboBox1;

		private FixedComboBox comboBox2;

		private System.Windows.Forms.CheckBox checkBox22;

		private System.Windows.Forms.NumericUpDown numericUpDown11;

		private System.Windows.Forms.NumericUpDown numericUpDown12;

		private System.Windows.Forms.Button button2;

		private System.Windows.Forms.CheckBox checkBox23;

		private System.Windows.Forms.TextBox textBox2;

		private System.Windows.Forms.CheckBox checkBox24;

		private Copying.CaptionLabel label24;

		private Copying.GroupPanel groupBox18;

		private System.Windows.Forms.CheckBox checkBox25;

		private Copying.CaptionLabel label25;


		private Copying.GroupPanel groupBox19;

		private System.Windows.Forms.CheckBox checkBox26;

		private System.Windows.Forms.CheckBox checkBox27;

		private System.Windows.Forms.TextBox textBox3;

		private System.Windows.Forms.CheckBox checkBox28;

		private System.Windows.Forms.RadioButton radioButton12;

		private System.Windows.Forms.RadioButton radioButton13;

		private System.Windows.Forms.RadioButton radioButton14;

		private System.Windows.Forms.CheckBox checkBox29;

		private System.Windows.Forms.Button button3;

		private System.Windows.Forms.Button button4;

		/// <summary>
		/// コピー時にごみ箱を使う
		/// </summary>
		private System.Windows.Forms.CheckBox copyToTrashCheckBox;

		/// <summary>
		/// 削除時にごみ箱を使う
		/// </summary>
		private System.Windows.Forms.CheckBox deleteToTrashCheckBox;

		private System.Windows.Forms.CheckBox checkBox30;

		/// <summary>
		/// ロック時に無効にするコントロール
		/// </summary>
		private System.Collections.Generic.List<System.Windows.Forms.Control> lockableControls;

		/// <summary>
		/// 編集がロックされているかどうか
		/// </summary>
		private bool isLocked;

		/// <summary>
		/// 接続先の設定
		/// </summary>
		private App.Encoding.FtpSiteSettings settings;

		/// <summary>
		/// 設定とコントロールを結び付けるバインダー
		/// </summary>
		private App.Binding.Binder binder;

		public bool IsLocked
		{
			get
			{
				return isLocked;
			}
			set
			{
				// Assigning the current value returns early, so the controls are touched only on a
				// real change.
				if ( isLocked == value )
				{
					return;
				}
				isLocked = value;
				// Each control in lockableControls gets the opposite of the lock flag; controls
				// that were never added to that list keep their own state.
				foreach ( System.Windows.Forms.Control control in lockableControls )
				{
					control.Enabled = !isLocked;
				}
			}
		}

		/// <summary>
		/// 設定項目とチェックボックスを結び付ける。
		/// </summary>
		private void InitializeBinder()
		{
			// The binder is built for the FtpSiteSettings type, and each binding pairs a string
			// key with a checkbox; the keys are plain strings and do not follow a rename of
			// anything they refer to.
			binder = new App.Binding.Binder( typeof( App.Encoding.FtpSiteSettings ) );
			binder.AddTarget(new App.Binding.Binder.CheckBoxBinding("DeleteToGarbagebox", deleteToTrashCheckBox));
			binder.AddTarget(new App.Binding.Binder.CheckBoxBinding("CopyToGarbagebox", copyToTrashCheckBox));
		}

		protected override void ValidateClosing( System.ComponentModel.CancelEventArgs e )
		{
			// Cancel comes from validation before the base runs, so the base sees a cancelled
			// close whenever a required field is blank.
			e.Cancel = ! ValidateInput();
			base.ValidateClosing( e );
		}

		protected override void SaveSettings( System.EventArgs e )
		{
			// Control values are written back first, so the base saving step works on the edited
			// values.
			ApplyControls();
			base.SaveSettings( e );
		}

		protected override void OnFormShown( System.EventArgs e )
		{
			base.OnFormShown( e );
		}

		/// <summary>
		/// FTP の設定画面を表示する。
		/// </summary>
		private void ShowFtpSettings()
		{
			// The sub-dialog receives this form's settings object, and the using block disposes it
			// after it is shown.
			using ( FtpSettingsForm subPage = new FtpSettingsForm( settings ) )
			{
				// Cancel, or any other result besides OK, leaves this form open.
				if ( subPage.ShowDialog( this ) != System.Windows.Forms.DialogResult.OK )
				{
					return;
				}
				// When the sub-dialog reports that validation is disabled, this form also stays
				// open.
				if ( subPage.IsValidationDisabled )
				{
					return;
				}
				// Otherwise the OK from the sub-dialog also closes this form with OK.
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}

		private void OnBrowseLocalFolderClick( object sender, System.EventArgs e )
		{
			using ( System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog() )
			{
				// The browser starts at the current text, so an existing folder is preselected.
				fbd.SelectedPath = localFolderTextBox.Text;

				// Cancelling the browser leaves the text unchanged.
				if ( fbd.ShowDialog( this ) != System.Windows.Forms.DialogResult.OK )
				{
					return;
				}

				localFolderTextBox.Text = fbd.SelectedPath;
			}
		}

		/// <summary>
		/// 入力内容を確認する。
		/// </summary>
		/// <returns>必須項目がすべて入力されていれば true</returns>
		private bool ValidateInput()
		{
			// One line per blank field is collected, each ending in CRLF, so every problem is
			// shown in a single dialog; for example, a blank account name and a blank password
			// give two lines.
			string message;
			message = string.Empty;

			// Only empty text counts here, so a value made only of spaces passes.
			if ( accountNameTextBox.Text.Length == 0 )
			{
				message += "アカウントの名称が空欄です" + "\r\n";
			}

			if ( localFolderTextBox.Text.Length == 0 )
			{
				message += "ＰＣフォルダが空欄です" + "\r\n";
			}

			if ( serverFolderTextBox.Text.Length == 0 )
			{
				message += "サーバーフォルダが空欄です" + "\r\n";
			}

			if ( serverAddressTextBox.Text.Length == 0 )
			{
				message += "サーバーアドレスが空欄です" + "\r\n";
			}

			if ( userIdTextBox.Text.Length == 0 )
			{
				message += "ユーザーＩＤが空欄です" + "\r\n";
			}

			if ( passwordTextBox.Text.Length == 0 )
			{
				message += "パスワードが空欄です" + "\r\n";
			}

			// Any collected message fails validation, and the error dialog shows all the joined
			// lines.
			if ( message.Length != 0 )
			{
				App.Config.MessageDialogs.ShowSettingsError( this, message );
				return false;
			}
			return true;
		}

		private void OnEnablingCheckedChanged( object sender, System.EventArgs e )
		{
			// The dependent box follows the enabling box's checked state, and unchecking the
			// enabling box also clears it, so it is never left checked while disabled.
			dependentCheckBox.Enabled = enablingCheckBox.Checked;
			if ( !enablingCheckBox.Checked )
			{
				dependentCheckBox.Checked = false;
			}
		}

		private void OnOptionsButtonClick( object sender, System.EventArgs e )
		{
			ShowOptions();
		}

		private void OnCopyClick( object sender, System.EventArgs e )
		{
			System.Windows.Forms.DataObject dao = new System.Windows.Forms.DataObject( System.Windows.Forms.DataFormats.Text, copyTextBox.Text );
			// Passing true keeps the text on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject( dao, true );
		}

		private void OnLocalFolderValidating( object sender, System.ComponentModel.CancelEventArgs e )
		{
			try
			{
				// Path.Combine takes a relative entry as relative to the working directory, while
				// a rooted entry replaces that base entirely.
				string path = System.IO.Path.Combine( App.Config.AppContext.WorkingDirectory, localFolderTextBox.Text );
				// The DirectoryInfo is created only so the path is parsed, and is then discarded;
				// the folder does not have to exist.
				new System.IO.DirectoryInfo( path );
			}
			catch ( System.NotSupportedException )
			{
				// Handles path formats that DirectoryInfo does not support.
				System.Windows.Forms.MessageBox.Show( "ローカルフォルダの入力形式が不正です。", "入力確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
				// Cancelling the Validating event keeps focus in the text box until the entry
				// parses.
				e.Cancel = true;
			}
			catch ( System.ArgumentException )
			{
				// ArgumentException covers characters that are not allowed in a path; the message
				// and the cancel are the same as above.
				System.Windows.Forms.MessageBox.Show( "ローカルフォルダの入力形式が不正です。", "入力確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand );
				e.Cancel = true;
			}
		}
	}
}
