/*
 * Puts each message box the program shows behind a static method, with fixed Japanese text and a
 * fixed title. A static quiet flag turns the four connection-related messages into lines on a
 * shared log writer instead of boxes. In quiet mode the reconnect prompt answers Cancel without
 * asking. ConfirmTransfer asks only when the application settings enable the start message. Every
 * other dialog shows whatever the quiet flag says.
 */
using System;
using Sync;
using System.Windows.Forms;

namespace App.Config
{
	public class MessageDialogs
	{
		/// <summary>
		/// Static, so it affects every caller in the process, but only the methods that test it.
		/// </summary>
		private static bool quietMode;
		public static bool QuietMode
		{
			get
			{
				return quietMode;
			}
			set
			{
				quietMode = value;
			}
		}

		/// <summary>
		/// Takes the fixed message text when quiet mode is on; assigning another writer redirects
		/// all later quiet messages.
		/// </summary>
		private static LogWriter statusLog = new LogWriter();
		public static LogWriter StatusLog
		{
			get
			{
				return statusLog;
			}
			set
			{
				statusLog = value;
			}
		}


		/// <summary>
		/// The account name is shown in brackets; the caller gets Yes, No or Cancel.
		/// </summary>
		public static DialogResult ConfirmSaveChanges(IWin32Window ownerForm, string accountName)
		{
			return MessageBox.Show(ownerForm, "[" + accountName + "]のアカウント情報が変更されています。\r\n設定を保存しますか？",
				"保存確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		public static void ShowSettingsError(IWin32Window ownerForm, string objName)
		{
			MessageBox.Show(ownerForm, "設定内容を確認してください。" + "\r\n" + "\r\n" + objName,
							"設定エラー", MessageBoxButtons.OK, MessageBoxIcon.Question);
		}

		/// <summary>
		/// On screen the user chooses OK to reconnect or Cancel; in quiet mode it logs and returns
		/// Cancel, exactly as if the user had declined.
		/// </summary>
		public static DialogResult ShowConnectFailedRetry()
		{
			if (quietMode)
			{
				statusLog.WriteEntry("ＦＴＰサーバーへの接続に失敗しました。");
				return DialogResult.Cancel;
			}
			else
			{
				return MessageBox.Show("ＦＴＰサーバーへの接続に失敗しました。" + "\r\n" + "再接続をします。",
								"接続失敗", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns nothing, so the caller learns only that the message was shown or logged.
		/// </summary>
		public static void ShowServerAddressError()
		{
			if (quietMode)
			{
				statusLog.WriteEntry("ＦＴＰサーバーへの接続に失敗しました。サーバーのアドレス設定を確認してください。");
			}
			else
			{
				MessageBox.Show("ＦＴＰサーバーへの接続に失敗しました。" + "\r\n" +
								"サーバーのアドレス設定を確認してください。",
								"接続失敗", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// On screen the exception's own message comes first; in quiet mode only the fixed text is
		/// logged and the exception is not used.
		/// </summary>
		public static void ShowPortRangeError(IWin32Window ownerForm, Exception exception)
		{
			if (quietMode)
			{
				statusLog.WriteEntry("接続ポートが確保できません。使用ポートの設定範囲を確認してください。");
			}
			else
			{
				MessageBox.Show(ownerForm, exception.Message + "\r\n" + "使用ポートの設定範囲を確認してください。",
								"接続エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// In quiet mode a fixed line replaces the exception message; otherwise the exception
		/// message alone is the body.
		/// </summary>
		public static void ShowDataConnectionError(IWin32Window ownerForm, Exception exception)
		{
			if (quietMode)
			{
				statusLog.WriteEntry("データコネクションの接続に失敗しました。");
			}
			else
			{
				MessageBox.Show(ownerForm, exception.Message,
								"接続エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// True means go ahead. It returns true straight away when ForwardStartMessage is off.
		/// Otherwise it returns true only if the user picks OK, and Cancel or closing the box gives
		/// false. Quiet mode is not checked here.
		/// </summary>
		public static bool ConfirmTransfer(IWin32Window ownerForm, string line)
		{
			if (AppContext.Settings.ForwardStartMessage)
			{
				DialogResult result = MessageBox.Show(ownerForm, line + "\r\n" + "よろしいですか？",
								"転送確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (result == DialogResult.OK)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		public static DialogResult ConfirmDelete(IWin32Window ownerForm)
		{
			return MessageBox.Show(ownerForm, "選択データを削除します。" + "\r\n" + "よろしいですか？",
								"削除確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
		}

		public static void ShowTransferFinished(IWin32Window ownerForm)
		{
			MessageBox.Show(ownerForm, "転送処理が終了しました",
							"転送終了", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The second button (No) is the default, so pressing Enter does not start the two-way
		/// transfer.
		/// </summary>
		public static DialogResult ConfirmDropTransfer(IWin32Window ownerForm)
		{
			return MessageBox.Show(ownerForm, "ドロップデータをローカルとリモートの両方へ転送しますか？",
							"ドロップ確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
		}

		/// <summary>
		/// The text is assembled from the three numbers; for example, 2, 1 and 5 read as the 2.1.*
		/// series needing 2.1.5 or later.
		/// </summary>
		public static void ShowVersionMismatch(int mainVersion, int subVersion, int build)
		{
			MessageBox.Show("MELVALOR.DLLファイル のバージョンが一致しません" + "\r\n" +
							mainVersion + "." + subVersion + @".* シリーズの" +
							mainVersion + "." + subVersion + "." + build + " 以降が必要です",
							"ロードエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowDllLoadError()
		{
			MessageBox.Show("MELVALOR.DLLファイル のロードに失敗しました",
							"ロードエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowCommandLineError()
		{
			MessageBox.Show("コマンドライン引数に誤りがあります", "実行エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		/// <summary>
		/// Yes or No only; the caller decides whether to create the folder.
		/// </summary>
		public static DialogResult ConfirmCreateLocalFolder(IWin32Window ownerForm)
		{
			return MessageBox.Show(ownerForm, "設定したローカルフォルダは存在しません。" + "\r\n" + "作成しますか？",
							"フォルダ確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
	}
}
