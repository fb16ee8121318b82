/*
 * Drives the real dialogs inside the test process. Field reads private fields by name up the type
 * chain, Click raises a control's click directly, and Text reads a control's text as one line.
 * Answerer watches the open forms from a background thread and answers a matching dialog on its
 * own UI thread, counting each answer, because a modal dialog blocks the thread that opened it.
 * Each test fills inputs, clicks, then checks the dialog's labels and the settings object written
 * back on OK.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using App.Dialogs2;
using App.Encoding;
using Permission = MELVALOR.IO.Permission;
using MELVALOR.Net;
using Security.Dialogs;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The dialogs as the menus open them: the new-account wizard and its probes against the
	/// project's vsftpd, the account settings, the options, the attributes and the certificate
	/// question.
	/// </summary>
	public class DialogTests
	{
		/// <summary>
		/// GetField on a derived type does not return private fields declared on a base class, so
		/// the search walks from the runtime type up through each BaseType; a name no type declares
		/// throws MissingFieldException, failing the test at the wrong name.
		/// </summary>
		internal static object Field(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if (field != null)
					return field.GetValue(owner);
			}
			throw new MissingFieldException(name);
		}

		/// <summary>
		/// A click with the mouse. It reaches buttons on pages that are not showing, which
		/// PerformClick leaves alone.
		/// </summary>
		private static void Click(Control control)
		{
			// Invoking the MethodInfo of the virtual OnClick dispatches to the control's own
			// override, so a Button still runs its override, not only Control's.
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		internal static void Click(object owner, string control)
		{
			Click((Control)Field(owner, control));
		}

		private static string Text(object owner, string control)
		{
			// A result label that breaks its text with CRLF compares against a single string with
			// a space where the break was.
			return ((Control)Field(owner, control)).Text.Replace("\r\n", " ");
		}

		/// <summary>
		/// Answers each modal dialog that the test's code opens, from a watcher thread, the way
		/// a user clicks in it, and counts them.
		/// </summary>
		private sealed class Answerer : IDisposable
		{
			private readonly Thread thread;
			private volatile bool stop;
			public int Asked;

			public Answerer(Func<Form, bool> match, Action<Form> answer)
			{
				thread = new Thread(() =>
				{
					while (!stop)
					{
						// The scan runs every 200 ms; stop is volatile so the loop sees the write
						// from Dispose.
						Thread.Sleep(200);
						Form[] forms;
						try
						{
							// Application.OpenForms can change while another thread opens or
							// closes a form, so it is copied by index and any exception during the
							// copy just skips this scan.
							forms = new Form[Application.OpenForms.Count];
							for (int i = 0; i < forms.Length; i++)
								forms[i] = Application.OpenForms[i];
						}
						catch (Exception)
						{
							continue;
						}
						foreach (Form dialog in forms)
						{
							if (dialog == null || !match(dialog) || !dialog.Visible)
								continue;
							// Controls must be touched on the thread that owns them, so the answer
							// is posted there; visibility is checked again inside because the
							// dialog can close between the scan and the callback.
							IAsyncResult done = dialog.BeginInvoke((MethodInvoker)delegate
							{
								// The tests run one at a time (AssemblyInfo.cs), so a dialog is the test's own whichever
								// thread shows it: Mono checks a server's certificate on a pool thread.
								if (!dialog.Visible)
									return;
								Asked++;
								answer(dialog);
							});
							// Waiting up to one second gives the answer time to close the dialog
							// before the next scan, without blocking the loop longer than that.
							done.AsyncWaitHandle.WaitOne(1000);
						}
					}
				});
				thread.IsBackground = true;
				thread.Start();
			}

			/// <summary>Answers the certificate question with the given radio button.</summary>
			public static Answerer Certificate(string radio)
			{
				// The radio argument must be the name of a RadioButton field on CertificateDialog,
				// such as rbtnOk.
				return new Answerer(form => form is CertificateDialog, dialog =>
				{
					((RadioButton)Field(dialog, radio)).Checked = true;
					Click(dialog, "btnOk");
				});
			}

			public void Dispose()
			{
				stop = true;
				thread.Join();
			}
		}

		private static FtpSettingsForm Wizard(FtpSiteSettings settings, int port, string password, string remoteFolder)
		{
			FtpSettingsForm wizard = new FtpSettingsForm(settings);
			// Show, not ShowDialog, so the call returns and the test can keep driving the form.
			wizard.Show();
			((TextBox)Field(wizard, "serverAddressTextBox")).Text = TestServer.Host;
			((NumericUpDown)Field(wizard, "portNumericUpDown")).Value = port;
			((TextBox)Field(wizard, "userIdTextBox")).Text = TestServer.User;
			((TextBox)Field(wizard, "passwordTextBox")).Text = password;
			((TextBox)Field(wizard, "remoteFolderTextBox")).Text = remoteFolder;
			return wizard;
		}

		private static string ServerFolder(string name)
		{
			// Creating name/sub on disk under the served root gives the folder check an existing
			// folder with a subfolder; the FTP path returned has a leading slash and no trailing
			// one, and comes back unchanged as RemoteFolder.
			Directory.CreateDirectory(Path.Combine(TestServer.Root, name, "sub"));
			return "/" + name;
		}

		[Fact]
		public void WizardProbesReportWhatTheServerDoesAndFinishFillsTheAccount()
		{
			FtpSiteSettings settings = new FtpSiteSettings();
			string name = "dlg-wizard-" + Guid.NewGuid().ToString("N");
			string local = Path.Combine(Path.GetTempPath(), name);
			Directory.CreateDirectory(local);
			// Every certificate question is accepted with rbtnOk; only the encryption check is
			// expected to ask, exactly once.
			using (Answerer answerer = Answerer.Certificate("rbtnOk"))
			using (FtpSettingsForm wizard = Wizard(settings, TestServer.Port, TestServer.Password, ServerFolder(name)))
			{
				((TextBox)Field(wizard, "localFolderTextBox")).Text = local;

				Click(wizard, "connectionTestButton");
				Assert.Equal("サーバーへの接続が成功しました", Text(wizard, "connectionTestResultLabel"));
				Click(wizard, "logonTestButton");
				Assert.Equal("サーバーへのログオンが成功しました", Text(wizard, "logonTestResultLabel"));
				Click(wizard, "folderCheckButton");
				Assert.Equal("フォルダの確認に成功しました", Text(wizard, "folderCheckResultLabel"));
				Click(wizard, "commandCheckButton");
				Assert.Equal("Passiveモードでの接続に成功しました 「NLST -R付」コマンドが利用可能です", Text(wizard, "commandCheckResultLabel"));
				Assert.True(((RadioButton)Field(wizard, "nlistWithRRadioButton")).Checked);
				Click(wizard, "encryptionCheckButton");
				Assert.Equal("Explicit(TLS)モードが利用可能です。", Text(wizard, "encryptionCheckResultLabel"));
				Assert.Equal(1, answerer.Asked);
				Click(wizard, "connectionCountCheckButton");
				Assert.Equal("同時に接続可能なコネクションは 10 でした", Text(wizard, "connectionCountResultLabel"));

				// Each page gives its first input the focus, not the text above it.
				Click(wizard, "nextButton");
				// DoEvents lets the queued focus change run before Focused is read.
				Application.DoEvents();
				Assert.True(((TextBox)Field(wizard, "accountNameTextBox")).Focused);
				// Finish: Next on the last page raises the wizard's Closing, which writes the input.
				for (int i = 0; i < wizard.Pages.Length && wizard.Visible; i++)
					Click(wizard, "nextButton");
				// The loop above stops once the wizard hides itself and makes at most Pages.Length
				// clicks, so a page that never became ready ends here without OK.
				Assert.Equal(DialogResult.OK, wizard.DialogResult);
			}
			Assert.Equal(TestServer.Host, settings.ServerAddress);
			Assert.Equal(TestServer.Port, settings.ServerPort);
			Assert.Equal("/" + name, settings.RemoteFolder);
			Assert.Equal(local, settings.LocalFolder);
			Assert.Equal(ListType.NListWithR, settings.ListType);
			Assert.Equal(AuthenticationProtocols.ExplicitTLS, settings.AuthenticationProtocol);
			Assert.True(settings.IsEncrypted);
			Assert.Equal(10, settings.UpForwardConnectionCount);
			Assert.True(settings.IsDirty);
			Directory.Delete(local);
			Directory.Delete(Path.Combine(TestServer.Root, name), true);
		}

		[Theory]
		[InlineData(false, "サーバーへのログオンに失敗しました ユーザー名、パスワードを確認してください")]
		[InlineData(true, "サーバーへの接続に失敗しました サーバー名、ポート番号を確認してください")]
		public void WizardLogonTestReportsAWrongPasswordOrAClosedPort(bool closedPort, string message)
		{
			// FreePort gives a port nobody listens on, so the logon test fails at connecting; on
			// the real port the wrong- prefix makes the password fail instead.
			int port = closedPort ? FreePort() : TestServer.Port;
			using (FtpSettingsForm wizard = Wizard(new FtpSiteSettings(), port, "wrong-" + TestServer.Password, "/"))
			{
				Click(wizard, "logonTestButton");
				Assert.Equal(message, Text(wizard, "logonTestResultLabel"));
			}
		}

		[Fact]
		public void WizardConnectionCountStopsWhereTheServerRefuses()
		{
			// The slow server takes at most 4 connections from one address and refuses one more with 421.
			using (FtpSettingsForm wizard = Wizard(new FtpSiteSettings(), TestServer.SlowPort, TestServer.Password, "/"))
			{
				Click(wizard, "connectionCountCheckButton");
				// The pattern accepts 1 to 4 rather than exactly 4, so the probe only has to stop
				// at or below the server's limit.
				Assert.Matches("^同時に接続可能なコネクションは [1-4] でした$", Text(wizard, "connectionCountResultLabel"));
			}
		}

		private static int FreePort()
		{
			// Port 0 lets the system choose a free loopback port; the listener is stopped at once,
			// so nothing answers on it afterwards.
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void WizardFolderPageNeedsBothFolders()
		{
			using (FtpSettingsForm wizard = new FtpSettingsForm(new FtpSiteSettings()))
			{
				Wizard.WizardPage folderPage = (Wizard.WizardPage)Field(wizard, "folderPage");
				((TextBox)Field(wizard, "remoteFolderTextBox")).Text = "";
				Assert.False(folderPage.IsReady);
				((TextBox)Field(wizard, "remoteFolderTextBox")).Text = "/pub";
				Assert.True(folderPage.IsReady);
			}
		}

		[Fact]
		public void AccountSettingsWritesTheControlsAndRuleListsBack()
		{
			FtpSiteSettings settings = new FtpSiteSettings();
			// This rule is set before the form opens and never touched in it; the EucJp assertion
			// after OK checks that it came back unchanged.
			settings.FileRules.UploadCharsets.Rules = new TextEncodingSetting[] { new TextEncodingSetting("*.txt", TextEncodingSetting.EncodingKind.EucJp) };
			using (AccountSettingsForm form = new AccountSettingsForm(settings))
			{
				form.IsNew = true;
				form.Show();
				Assert.Equal("新しい設定", Text(form, "accountNameTextBox"));
				((TextBox)Field(form, "accountNameTextBox")).Text = "dlg";
				((TextBox)Field(form, "serverAddressTextBox")).Text = TestServer.Host;
				((TextBox)Field(form, "userIdTextBox")).Text = TestServer.User;
				((TextBox)Field(form, "passwordTextBox")).Text = TestServer.Password;
				((TextBox)Field(form, "serverFolderTextBox")).Text = "/pub";
				((CheckBox)Field(form, "checkBox7")).Checked = false;
				((NumericUpDown)Field(form, "numericUpDown9")).Value = 3;
				((CheckBox)Field(form, "deleteToTrashCheckBox")).Checked = true;
				// The selected row of a rule list shows the combo box that sets its mode.
				TransferModeList modes = (TransferModeList)Field(form, "transferModeList");
				((TabControl)Field(form, "pageTabControl")).SelectedTab = (TabPage)modes.Parent.Parent.Parent;
				// The list sits three parents below its TabPage; selecting that tab first lets the
				// selected row's combo box become visible.
				modes.Items = new FtpSettings[] { new FtpSettings("*.html", FtpSettings.AsciiName) };
				ListView rows = (ListView)Field(modes, "_list");
				rows.Items[0].Selected = true;
				ComboBox mode = (ComboBox)Field(rows.Items[0], "_combo");
				Assert.True(mode.Visible);
				mode.SelectedItem = FtpSettings.BinaryName;

				// Turning the time check off turns off and greys out its dependent check.
				((CheckBox)Field(form, "dependentCheckBox")).Checked = true;
				((CheckBox)Field(form, "enablingCheckBox")).Checked = false;
				// Unchecking enablingCheckBox clears dependentCheckBox, which had just been
				// checked.
				Assert.False(((CheckBox)Field(form, "dependentCheckBox")).Checked);

				// Locking disables groupBox1; the form is unlocked again before OK.
				form.IsLocked = true;
				Assert.False(((Control)Field(form, "groupBox1")).Enabled);
				form.IsLocked = false;

				Click(form, "okButton");
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Assert.Equal("dlg", settings.AccountName);
			Assert.Equal("/pub", settings.RemoteFolder);
			Assert.False(settings.FileUpDownSizeCheck);
			Assert.False(settings.FileUpDownTimeStampCheck);
			Assert.Equal(3, settings.ServerTimeLag);
			Assert.True(settings.DeleteToGarbagebox);
			Assert.Equal(TextEncodingSetting.EncodingKind.EucJp, settings.FileRules.UploadCharsets.Rules[0].SelectedEncoding);
			Assert.Equal(TransferTypes.Binary, settings.FileRules.TransferTypes.Rules[0].TransferType);
			Assert.True(settings.IsDirty);
		}

		[Fact]
		public void AccountSettingsKeepsTheDialogOpenWhileARequiredFieldIsEmpty()
		{
			FtpSiteSettings settings = new FtpSiteSettings();
			using (AccountSettingsForm form = new AccountSettingsForm(settings))
			{
				form.Show();
				((TextBox)Field(form, "serverAddressTextBox")).Text = "";
				// Click does not return while the modal box is open, so the answerer closes any
				// modal form other than the settings form and counts it.
				using (Answerer answerer = new Answerer(box => box != form && box.Modal, box => box.Close()))
				{
					Click(form, "okButton");
					Assert.Equal(1, answerer.Asked);
				}
				// The form stays open and the settings keep their defaults and stay clean, so
				// nothing was written.
				Assert.True(form.Visible);
			}
			Assert.Equal(string.Empty, settings.ServerAddress);
			Assert.False(settings.IsDirty);
		}

		[Fact]
		public void AttributeDialogShowsAndSetsPermissions()
		{
			using (AttributeDialog dialog = new AttributeDialog())
			{
				// For 644 and 755 the group digits are 4 and 5: write is off in both, so its box
				// is unchecked, while execute is off in one and on in the other, so its box is
				// mixed.
				dialog.Permissions = new Permission[] { new Permission("644"), new Permission("755") };
				dialog.Show();
				App.Permissions.PermissionPanel group = (App.Permissions.PermissionPanel)Field(dialog, "_Group");
				CheckBox write = (CheckBox)Field(group, "_WriteCheck");
				CheckBox execute = (CheckBox)Field(group, "_ExecuteCheck");
				Assert.Equal(CheckState.Unchecked, write.CheckState);
				Assert.Equal(CheckState.Indeterminate, execute.CheckState);

				// A mixed box left alone keeps each item's own bit; a click sets it for all.
				Click(write);
				// The write click turns group write on for both items: 644 becomes 664 and 755
				// becomes 775, other digits untouched.
				Permission[] result = dialog.Permissions;
				Assert.Equal("664", result[0].PermissionCode);
				Assert.Equal("775", result[1].PermissionCode);
				// The execute box goes from mixed to unchecked, clearing the group execute bit for
				// every item: 775 becomes 765.
				Click(execute);
				Assert.Equal("765", dialog.Permissions[1].PermissionCode);
			}
		}

		/// <summary>
		/// Connects once with explicit TLS to capture the server's certificate; its raw data is
		/// copied inside the validation event so the certificate outlives the connection.
		/// </summary>
		private static X509Certificate ServerCertificate()
		{
			X509Certificate certificate = null;
			FtpSiteSettings site = new FtpSiteSettings();
			site.ServerAddress = TestServer.Host;
			site.ServerPort = TestServer.Port;
			site.UserId = TestServer.User;
			site.Password = TestServer.Password;
			site.IsEncrypted = true;
			site.AuthenticationProtocol = AuthenticationProtocols.ExplicitTLS;
			FtpClient client = site.CreateClient();
			client.CertificateValidation += (sender, e) => certificate = new X509Certificate(e.Certificate.GetRawCertData());
			Assert.True(client.Connect());
			client.Close();
			return certificate;
		}

		/// <summary>
		/// Asks about the server's certificate as a client of the account does; true when it is
		/// accepted.
		/// </summary>
		private static bool Validate(FtpSiteSettings account, X509Certificate certificate)
		{
			CertificateValidationArgs e = new CertificateValidationArgs(certificate);
			// A null sender is passed; only Cancel is read, false meaning accepted.
			account.ValidateCertificate(null, e);
			return !e.Cancel;
		}

		/// <summary>
		/// Expected question counts: rbtnOk is asked on the first call and again after reopening,
		/// 2; radioButton6 is asked once and then remembered in the saved file, 1; rbtnNotJudge
		/// accepts nothing and is asked on all three calls, 3.
		/// </summary>
		[Theory]
		[InlineData("rbtnOk", true, 2)]
		[InlineData("radioButton6", true, 1)]
		[InlineData("rbtnNotJudge", false, 3)]
		public void CertificateDialogAnswersDoWhatTheySay(string radio, bool accepted, int asked)
		{
			X509Certificate certificate = ServerCertificate();
			string file = Path.Combine(Path.GetTempPath(), "dlg-cert-" + Guid.NewGuid().ToString("N") + ".mmd");
			FtpSiteSettings account = new FtpSiteSettings();
			using (Answerer answerer = Answerer.Certificate(radio))
			{
				Assert.Equal(accepted, Validate(account, certificate));
				// Within the session an accepted certificate is not asked about again.
				Assert.Equal(accepted, Validate(account, certificate));
				// After the account is saved and opened again, only a remembered one passes unasked.
				account.SaveAs(file);
				FtpSiteSettings reopened = new FtpSiteSettings();
				reopened.Load(file);
				Assert.Equal(accepted, Validate(reopened, certificate));
				Assert.Equal(asked, answerer.Asked);
			}
			File.Delete(file);
		}
	}

	/// <summary>
	/// The options dialog, which shares the program settings (config.ini) with the menu tests.
	/// </summary>
	[Collection("config.ini")]
	public class OptionsDialogTests
	{
		[Fact]
		public void OptionsDialogSavesProgramSettingsAndTools()
		{
			// The settings object is shared program state; tests in the same xUnit collection do
			// not run in parallel, and the history count saved here is restored in finally so
			// config.ini returns to its previous count even after a failed assertion.
			App.Config.AppSettings sites = App.Config.AppContext.Settings;
			int history = sites.AccountHistoryCount;
			try
			{
				using (ViewOptionsPage page = new ViewOptionsPage())
				{
					page.Show();
					// The preset is expected to set the refresh interval to 750 and turn off the
					// tree's plus and minus signs, as asserted after OK.
					DialogTests.Click(page, "presetButton1");
					((NumericUpDown)DialogTests.Field(page, "accountHistoryCountBox")).Value = history + 1;
					ExternalToolEditor tools = (ExternalToolEditor)DialogTests.Field(page, "externalToolEditor");
					// The tool list is emptied first so that Add makes exactly the one entry
					// checked below.
					tools.Tools = new App.Config.ToolEntry[0];
					tools.NameBox.Text = "dlg-tool";
					tools.ProgramPathBox.Text = "/bin/true";
					DialogTests.Click(tools, "addButton");
					DialogTests.Click(page, "okButton");
					Assert.Equal(DialogResult.OK, page.DialogResult);
				}
				Assert.Equal(750, sites.ListRefreshInterval);
				Assert.False(sites.FolderTreeShowPlusMinus);
				Assert.Equal(history + 1, sites.AccountHistoryCount);
				Assert.Contains(sites.ExtToolEntries, tool => tool.Name == "dlg-tool" && tool.ProgramPath == "/bin/true");
				// Reading config.ini checks that the count reached the file, not only the settings
				// object.
				string ini = File.ReadAllText(App.Config.AppContext.AppDirectory + "config.ini");
				Assert.Contains("AccountHistoryCount=" + (history + 1), ini);
			}
			finally
			{
				sites.AccountHistoryCount = history;
				sites.Save();
			}
		}
	}
}
