/*
 * Holds the user options as public fields and properties that carry Setting attributes with their
 * stored names, and passes the whole object to a SettingsBinder under the "Setting" name. The
 * constructor gives every option a built-in value, then calls Load so the binder can replace those
 * values, then calls Save to write the result back. Save is the only member that raises
 * SettingsChanged. The static Default* colors are the starting values copied into the instance
 * color fields. ExtToolData converts the ToolEntry objects to and from a plain string array for
 * the binder.
 */
using System;
using System.Drawing;
using App.Binding;

namespace App.Config {
	/// <summary>
	/// 共通設定の格納クラスです。
	/// </summary>
	internal class AppSettings {

		#region -- 規定値 --

		/// <summary>
		/// 規定の時間文字の色。
		/// </summary>
		public static Color DefaultTimeColor = Color.Blue;

		/// <summary>
		/// 規定の時間文字の色。ディレクトリ付加情報の更新時間。
		/// </summary>
		public static Color DefaultFolderTimeColor = Color.LightGray;

		/// <summary>
		/// Default for ExistsColor; like the other Default* colors it is a public static that is
		/// not readonly, so a value assigned before an AppSettings is built becomes that instance's
		/// starting color.
		/// </summary>
		public static Color DefaultExistsColor = Color.Red;

		/// <summary>
		/// SystemColors.WindowText follows the Windows theme, so NormalColor starts at the current
		/// text color rather than a fixed one.
		/// </summary>
		public static Color DefaultNormalColor = SystemColors.WindowText;

		/// <summary>
		/// 規定のファイルサイズ文字の色。
		/// </summary>
		public static Color DefaultSizeColor = Color.Red;

		/// <summary>
		/// 規定のファイルサイズ文字の色。
		/// </summary>
		public static Color DefaultSizeAsciiColor = Color.Pink;

		/// <summary>
		/// 規定のファイルサイズ文字の色。
		/// </summary>
		public static Color DefaultSizeCharsetColor = Color.SkyBlue;

		/// <summary>
		/// Default for AnsyncColor, copied into the instance in the constructor.
		/// </summary>
		public static Color DefaultAnsyncColor = Color.DimGray;

		/// <summary>
		/// 規定の時間背景の色。
		/// </summary>
		public static Color DefaultTimeBackColor = SystemColors.Window;

		/// <summary>
		/// 規定の時間背景の色。ディレクトリ付加情報の更新時間。
		/// </summary>
		public static Color DefaultFolderTimeBackColor = SystemColors.Window;

		/// <summary>
		/// Default back color for ExistsBackColor; SystemColors.Window follows the system theme.
		/// </summary>
		public static Color DefaultExistsBackColor = SystemColors.Window;

		public static Color DefaultNormalBackColor = SystemColors.Window;

		/// <summary>
		/// 規定のファイルサイズ背景の色。
		/// </summary>
		public static Color DefaultSizeBackColor = SystemColors.Window;

		/// <summary>
		/// 規定のファイルサイズ背景の色。
		/// </summary>
		public static Color DefaultSizeAsciiBackColor = SystemColors.Window;

		/// <summary>
		/// 規定のファイルサイズ背景の色。
		/// </summary>
		public static Color DefaultSizeCharsetBackColor = SystemColors.Window;

		/// <summary>
		/// Default for AnsyncBackColor, the one background default that is a fixed color rather
		/// than SystemColors.Window.
		/// </summary>
		public static Color DefaultAnsyncBackColor = Color.WhiteSmoke;
		#endregion

		#region -- 表示設定 --
		//FolderTreeView
		[Setting("FolderTreeShowPlusMinus")]
		public bool FolderTreeShowPlusMinus;

		//
		// アカウント情報
		//

		// 自動接続
		[Setting("AccountAutoConnect")]
		public bool AccountAutoConnect;

		//
		// ログ
		//

		// 低優先順位のログメッセージの表示
		[Setting("LogMessagePriorityLow")]
		public bool LogMessagePriorityLow;

		// ログの色表示
		[Setting("LogMessageColor")]
		public bool LogMessageColor;

		//
		// フォーム
		//

		//FolderStatus
		[Setting("FolderStatusItemDisable")]
		public bool FolderStatusItemDisable;

		//転送準備状況
		[Setting("ForwardReadyItemDisable")]
		public bool ForwardReadyItemDisable;


		/// <summary>
		/// Starts at 260 in the constructor, before Load can replace it.
		/// </summary>
		[Setting("ListRefreshInterval")]
		public int ListRefreshInterval;

		/// <summary>
		/// 転送開始終了時にステータス列を変更するかどうか。
		/// </summary>
		[Setting("ForwardStatusColumn")]
		public bool ForwardStatusColumn;

		/// <summary>
		/// 転送開始時のメッセージを表示するかどうか。
		/// </summary>
		[Setting("ForwardStartMessage")]
		public bool ForwardStartMessage;

		/// <summary>
		/// 転送完了時のメッセージを表示するかどうか。
		/// </summary>
		[Setting("ForwardEndMessage")]
		public bool ForwardEndMessage;

		/// <summary>
		/// アカウント情報履歴のメニューの表示個数。
		/// </summary>
		[Setting("AccountHistoryCount")]
		public int AccountHistoryCount;

		//ウィザードから作成するかどうか。
		[Setting("NewAccountFromWizard")]
		public bool NewAccountFromWizard;

		//ダブルクリックで全てのファイルを実行するかどうか。
		[Setting("LocalFileOpneAll")]
		public bool LocalFileOpneAll;

		#endregion

		#region -- 表示色設定 --
		/// <summary>
		/// Each color field below starts from the matching Default* static in the constructor and
		/// may then be replaced by Load.
		/// </summary>
		[Setting("TimeColor")]
		public Color TimeColor;

		[Setting("FolderTimeColor")]
		public Color FolderTimeColor;

		[Setting("ExistsColor")]
		public Color ExistsColor;

		[Setting("NormalColor")]
		public Color NormalColor;

		[Setting("SizeColor")]
		public Color SizeColor;

		[Setting("SizeColor_Ascii")]
		public Color SizeColor_Ascii;

		[Setting("SizeColor_Charset")]
		public Color SizeColor_Charset;

		[Setting("AnsyncColor")]
		public Color AnsyncColor;

		[Setting("TimeBackColor")]
		public Color TimeBackColor;

		[Setting("FolderTimeBackColor")]
		public Color FolderTimeBackColor;

		[Setting("ExistsBackColor")]
		public Color ExistsBackColor;

		[Setting("NormalBackColor")]
		public Color NormalBackColor;

		[Setting("SizeBackColor")]
		public Color SizeBackColor;

		[Setting("SizeBackColor_Ascii")]
		public Color SizeBackColor_Ascii;

		[Setting("SizeBackColor_Charset")]
		public Color SizeBackColor_Charset;

		[Setting("AnsyncBackColor")]
		public Color AnsyncBackColor;

		/// <summary>
		/// Starts at 50; the auto-expand interval below starts at 750.
		/// </summary>
		[Setting("DragDropAutoScrollInterval")]
		public int DragDropAutoScrollInterval;

		[Setting("DragDropAutoExpandInterval")]
		public int DragDropAutoExpandInterval;

		#endregion

		#region -- その他 --

		/// <summary>
		/// AutoDualDrop and ShowPermissionNumber both start false.
		/// </summary>
		[Setting("AutoDualDrop")]
		public bool AutoDualDrop;

		[Setting("ShowPermissionNumber")]
		public bool ShowPermissionNumber;

		//宣伝機能の非表示
		[Setting("SoftAdDisable")]
		public bool SoftAdDisable;

		/// <summary>
		/// 登録されている外部ツール情報。
		/// </summary>
		[Setting("ExtToolData")]
		public string[] ExtToolData
		{
			// Builds a new string array from each entry's Serialized text on every read, so
			// changing the returned array does not change ExtToolEntries; with no entries it
			// returns an empty array.
			get
			{
				string[] entry = new string[this.ExtToolEntries.Length];
				for (int i = 0; i < this.ExtToolEntries.Length; i++)
				{
					entry[i] = this.ExtToolEntries[i].Serialized;
				}
				return entry;
			}
			set
			{
				// Replaces the whole entry array with one new ToolEntry per stored string, in the
				// same order; an empty array leaves no tools.
				this.ExtToolEntries = new ToolEntry[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					this.ExtToolEntries[i] = new ToolEntry();
					this.ExtToolEntries[i].Serialized = value[i];
				}
			}
		}
		#endregion

		#region -- 別名 --

		/// <summary>
		/// 転送準備状況を表示するかどうか（ForwardReadyItemDisable の反対）。
		/// </summary>
		public bool HighlightNewItems
		{
			// With the constructor's value of ForwardReadyItemDisable = true, this reads false.
			get { return !this.ForwardReadyItemDisable; }
		}
		#endregion

		#region -- 実装部 --

		/// <summary>
		/// The binder that Load and Save pass this object to.
		/// </summary>
		private SettingsBinder systemSetting;

		/// <summary>
		/// Raised only by Save, after the values have been written.
		/// </summary>
		public event EventHandler SettingsChanged;

		private void OnValueChanged(EventArgs e)
		{
			if (this.SettingsChanged != null)
			{
				this.SettingsChanged(this, e);
			}
		}

		/// <summary>
		/// The tool entries as objects; ExtToolData is their string form under the ExtToolData
		/// setting name.
		/// </summary>
		public ToolEntry[] ExtToolEntries;

		/// <summary>
		/// ユーザーウィンド上で設定されたフォームの設定値を利用するクラスを初期化します。
		/// </summary>
		public AppSettings(SettingsBinder systemSetting)
		{
			// The built-in values are assigned before Load so that Load starts from them. No
			// handler can be attached yet, so the SettingsChanged event raised by the Save call at
			// the end reaches none.
			this.systemSetting = systemSetting;
			this.FolderTreeShowPlusMinus = true;
			this.AccountAutoConnect = true;
			this.LogMessagePriorityLow = true;
			this.LogMessageColor = false;
			this.FolderStatusItemDisable = false;
			this.ForwardReadyItemDisable = true;
			this.ListRefreshInterval = 260;
			this.ForwardStatusColumn = true;
			this.LocalFileOpneAll = false;
			this.ForwardStartMessage = true;
			this.ForwardEndMessage = true;
			this.AccountHistoryCount = 4;
			this.NewAccountFromWizard = true;

			this.TimeColor = DefaultTimeColor;
			this.FolderTimeColor = DefaultFolderTimeColor;
			this.ExistsColor = DefaultExistsColor;
			this.NormalColor = DefaultNormalColor;
			this.SizeColor = DefaultSizeColor;
			this.SizeColor_Ascii = DefaultSizeAsciiColor;
			this.SizeColor_Charset = DefaultSizeCharsetColor;
			this.AnsyncColor = DefaultAnsyncColor;
			this.TimeBackColor = DefaultTimeBackColor;
			this.FolderTimeBackColor = DefaultFolderTimeBackColor;
			this.ExistsBackColor = DefaultExistsBackColor;
			this.NormalBackColor = DefaultNormalBackColor;
			this.SizeBackColor = DefaultSizeBackColor;
			this.SizeBackColor_Ascii = DefaultSizeAsciiBackColor;
			this.SizeBackColor_Charset = DefaultSizeCharsetBackColor;
			this.AnsyncBackColor = DefaultAnsyncBackColor;
			this.DragDropAutoScrollInterval = 50;
			this.DragDropAutoExpandInterval = 750;
			this.AutoDualDrop = false;
			this.ShowPermissionNumber = false;
			this.SoftAdDisable = false;

			// Set before Load so that ExtToolData's getter has an array to read even if Load does
			// not set the tool data.
			this.ExtToolEntries = new ToolEntry[0];

			this.Load();
			this.Save();
		}
		#endregion

		#region -- ファイルアクセス --

		public void Save()
		{
			// The values are written before SettingsChanged is raised, so handlers see the saved
			// state.
			this.systemSetting.SaveObject(this, "Setting");
			this.OnValueChanged(EventArgs.Empty);
		}

		public void Load()
		{
			// Load raises no event; only Save does.
			this.systemSetting.LoadObject(this, "Setting");
		}
		#endregion
	}
}
