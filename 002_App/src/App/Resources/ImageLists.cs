/*
 * One shared set of image lists, filled from this class's resources and reached through Instance.
 * The nested holder's static field creates the object, so at most one exists. After loading, the
 * constructor appends copies of menu images: image 0 to the setting-tree list, and 13, 14 and 12
 * in that order to the forward-status list. The enums name image indexes, with MenuIcon also
 * giving menu names to some of them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Resources
{
		public class ImageLists : Component
		{
		#region オブジェクト。
		public ImageList ConnectionIcons
		{
			get { return myConnectionIcon; }
		}
		public ImageList ExecutionIcons
		{
			get { return myExecutionIcon; }
		}
		public ImageList MenuIcons
		{
			get { return myMenuIcon; }
		}
		public ImageList ForwardStatusIcons
		{
			get { return myForwardStatusIcon; }
		}
		public ImageList SettingTreeIcons
		{
			get { return mySettingTreeIcon; }
		}
		public ImageList WizardIcons
		{
			get { return myWizardIcon; }
		}
		#endregion

		#region インデックスのシングルトン
		public static ImageLists Instance
		{
			get
			{
				return SingletonHolder.SharedInstance;
			}
		}
		#endregion

		#region コンストラクタ。
		/// <summary>
		/// Private, so Instance is the only way to reach the lists.
		/// </summary>
		private ImageLists()
		{
			InitializeComponent();

			AddSettingTreeIcons();
			AddForwardStatusIcons();
		}
		#endregion

		#region フィールドへのイニシャライザ
		//コンポーネント デザイナーは、コンポーネントのリストを管理します。
		private System.ComponentModel.IContainer components;
		private ImageList myExecutionIcon;
		private ImageList myConnectionIcon;
		private ImageList myMenuIcon;
		private ImageList mySettingTreeIcon;
		private ImageList myWizardIcon;
		private ImageList myForwardStatusIcon;

		/// <summary>
		/// Each list belongs to the components container and is filled from an ImageStream stored
		/// in this class's resources. SetKeyName only names images already in the stream and fails
		/// if the stream holds fewer images than the index.
		/// </summary>
		private void InitializeComponent()
		{
			//コンポーネント用のコンテナを生成する。

			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageLists));
			this.myConnectionIcon = new System.Windows.Forms.ImageList(this.components);
			this.myExecutionIcon = new System.Windows.Forms.ImageList(this.components);
			this.myMenuIcon = new System.Windows.Forms.ImageList(this.components);
			this.mySettingTreeIcon = new System.Windows.Forms.ImageList(this.components);
			this.myWizardIcon = new System.Windows.Forms.ImageList(this.components);
			this.myForwardStatusIcon = new System.Windows.Forms.ImageList(this.components);


			// 
			// _ConnectionIcon
			// 
			this.myConnectionIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ConnectionIcon.ImageStream")));
			this.myConnectionIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.myConnectionIcon.Images.SetKeyName(0, "");
			this.myConnectionIcon.Images.SetKeyName(1, "");
			this.myConnectionIcon.Images.SetKeyName(2, "ConnectSsl.ico");
			this.myConnectionIcon.Images.SetKeyName(3, "");
			this.myConnectionIcon.Images.SetKeyName(4, "");

			// 
			// _ExecutionIcon
			// 
			this.myExecutionIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ExecutionIcon.ImageStream")));
			this.myExecutionIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.myExecutionIcon.Images.SetKeyName(0, "");
			this.myExecutionIcon.Images.SetKeyName(1, "");
			this.myExecutionIcon.Images.SetKeyName(2, "");
			this.myExecutionIcon.Images.SetKeyName(3, "");
			this.myExecutionIcon.Images.SetKeyName(4, "");
			this.myExecutionIcon.Images.SetKeyName(5, "");
			this.myExecutionIcon.Images.SetKeyName(6, "");
			this.myExecutionIcon.Images.SetKeyName(7, "");
			this.myExecutionIcon.Images.SetKeyName(8, "");
			this.myExecutionIcon.Images.SetKeyName(9, "");

			// 
			// _MenuIcon
			// 
			this.myMenuIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_MenuIcon.ImageStream")));
			this.myMenuIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.myMenuIcon.Images.SetKeyName(0, "");
			this.myMenuIcon.Images.SetKeyName(1, "");
			this.myMenuIcon.Images.SetKeyName(2, "");
			this.myMenuIcon.Images.SetKeyName(3, "");
			this.myMenuIcon.Images.SetKeyName(4, "");
			this.myMenuIcon.Images.SetKeyName(5, "");
			this.myMenuIcon.Images.SetKeyName(6, "");
			this.myMenuIcon.Images.SetKeyName(7, "");
			this.myMenuIcon.Images.SetKeyName(8, "");
			this.myMenuIcon.Images.SetKeyName(9, "");
			this.myMenuIcon.Images.SetKeyName(10, "");
			this.myMenuIcon.Images.SetKeyName(11, "");
			this.myMenuIcon.Images.SetKeyName(12, "");
			this.myMenuIcon.Images.SetKeyName(13, "");
			this.myMenuIcon.Images.SetKeyName(14, "");
			this.myMenuIcon.Images.SetKeyName(15, "");
			this.myMenuIcon.Images.SetKeyName(16, "");
			this.myMenuIcon.Images.SetKeyName(17, "");
			this.myMenuIcon.Images.SetKeyName(18, "");
			this.myMenuIcon.Images.SetKeyName(19, "");
			this.myMenuIcon.Images.SetKeyName(20, "");
			this.myMenuIcon.Images.SetKeyName(21, "");
			this.myMenuIcon.Images.SetKeyName(22, "");
			this.myMenuIcon.Images.SetKeyName(23, "");
			this.myMenuIcon.Images.SetKeyName(24, "");
			this.myMenuIcon.Images.SetKeyName(25, "");
			this.myMenuIcon.Images.SetKeyName(26, "");
			this.myMenuIcon.Images.SetKeyName(27, "nofile.ico");
			this.myMenuIcon.Images.SetKeyName(28, "refresh2.ico");
			// 
			// _SettingTreeIcon
			// 
			this.mySettingTreeIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_SettingTreeIcon.ImageStream")));
			this.mySettingTreeIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.mySettingTreeIcon.Images.SetKeyName(0, "");
			this.mySettingTreeIcon.Images.SetKeyName(1, "");
			this.mySettingTreeIcon.Images.SetKeyName(2, "");
			// 
			// _WizardIcon
			// 
			this.myWizardIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_WizardIcon.ImageStream")));
			this.myWizardIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.myWizardIcon.Images.SetKeyName(0, "");
			this.myWizardIcon.Images.SetKeyName(1, "");
			// 
			// _ForwardStatusIcon
			// 
			this.myForwardStatusIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ForwardStatusIcon.ImageStream")));
			this.myForwardStatusIcon.TransparentColor = System.Drawing.Color.Transparent;
			this.myForwardStatusIcon.Images.SetKeyName(0, "");
			this.myForwardStatusIcon.Images.SetKeyName(1, "");
			this.myForwardStatusIcon.Images.SetKeyName(2, "");
			this.myForwardStatusIcon.Images.SetKeyName(3, "");
			this.myForwardStatusIcon.Images.SetKeyName(4, "");
			this.myForwardStatusIcon.Images.SetKeyName(5, "");
			this.myForwardStatusIcon.Images.SetKeyName(6, "");
			this.myForwardStatusIcon.Images.SetKeyName(7, "");
		}
		#endregion

		#region 追加作業分

		/// <summary>
		/// Appends after the images from the stream; another call appends another copy.
		/// </summary>
		public void AddSettingTreeIcons()
		{
			this.mySettingTreeIcon.Images.Add(this.myMenuIcon.Images[0]);
		}
		/// <summary>
		/// The three copies land after the eight keyed images, in the order 13, 14, 12, so the
		/// status list's order differs from the menu list's.
		/// </summary>
		public void AddForwardStatusIcons()
		{
			this.myForwardStatusIcon.Images.Add(this.myMenuIcon.Images[13]);
			this.myForwardStatusIcon.Images.Add(this.myMenuIcon.Images[14]);
			this.myForwardStatusIcon.Images.Add(this.myMenuIcon.Images[12]);
		}
		#endregion

		#region シングルトンの定義
		private class SingletonHolder
		{
			/// <summary>
			/// Built on first use of the holder type; the constructor's loading and copying run
			/// once.
			/// </summary>
			public static readonly ImageLists SharedInstance = new ImageLists();
		}
		#endregion

		#region Enum_class
		#region ExecutionIcon
		/// <summary>
		/// None is -1, the value WinForms uses for no image index.
		/// </summary>
		public enum ExecutionIcon
		{
			None = -1,
			Icon0 = 0,
			Icon1 = 1,
			Icon2 = 2,
			Icon3 = 3,
			Icon4 = 4,
			Icon5 = 5,
			Icon6 = 6,
			Icon7 = 7,
			Icon8 = 8,
			Icon9 = 9,
		}
		#endregion

		#region ConnectionIcon
		///<summary>
		///	コネクションアイコンのインデックス。
		///</summary>
		public enum ConnectionIcon
		{
			Icon0 = 0,
			Icon1 = 1,
			Icon2 = 2,
			Icon3 = 3,
			Icon4 = 4
		}
		#endregion

		#region MenuIcon
		///<summary>
		///	メニュー画像のインデックス。
		///</summary>
		public enum MenuIcon
		{
			/// <summary>
			/// The numbered names and the menu names share values, so Download equals Icon3, and
			/// ToString of such a value may give either name.
			/// </summary>
			Icon0 = 0,
			Icon1 = 1,
			Icon2 = 2,
			Icon3 = 3,
			Icon4 = 4,
			Icon5 = 5,
			Icon6 = 6,
			Icon7 = 7,
			Icon8 = 8,
			Icon9 = 9,
			Icon10 = 10,
			Icon11 = 11,
			Icon12 = 12,
			Icon13 = 13,
			Icon14 = 14,
			Icon15 = 15,
			Icon16 = 16,
			Icon17 = 17,
			Icon18 = 18,
			Icon19 = 19,
			Icon20 = 20,
			Icon21 = 21,
			Icon22 = 22,
			Icon23 = 23,
			Icon24 = 24,
			Icon25 = 25,
			Icon26 = 26,
			Icon27 = 27,
			Icon28 = 28,

			// メニューが使う名前。12～14 は転送状態のアイコンに、18 はヘルプメニューに使われる。
			NewFile = 0,
			OpenFile = 1,
			SaveFile = 2,
			Download = 3,
			Upload = 4,
			Binary = 5,
			Ascii = 6,
			Attributes = 7,
			RegisterAttributes = 8,
			TransferLog = 9,
			Help = 10,
			Rename = 11,
			NoConvert = 15,
			ConvertJis = 16,
			ConvertShiftJis = 17,
			ConvertEuc = 19,
			ConvertUtf8 = 20,
			AlwaysAscii = 21,
			AlwaysBinary = 22
		}
		#endregion

		#region ToolbarIcon
		public enum ToolbarIcon
		{
			Icon0 = 0,
			Icon1 = 1,
			Icon2 = 2,
			Icon3 = 3,
			Icon4 = 4,
			Icon5 = 5,
			Icon6 = 6,
			Icon7 = 7,
			Icon8 = 8,
			Icon9 = 9,
			Icon10 = 10
		}
		#endregion
		#endregion
	}
}
