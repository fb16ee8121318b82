using System.Windows.Forms;

using App.ContextMenus;
using App.Listing2;
using App.Session;

namespace App.Menus
{
	internal partial class ConnectionMenuItem : ToolStripMenuItem
	{
		#region フィールド
		private IconMenuItem myFtpMenu;
		private IconMenuItem myLocalFolerBossMenu;
		private MenuTargets menuTargets;
		#endregion

		#region パブリック。	メニュー
		public ConnectionMenuItem()
		{
			menuTargets = new MenuTargets();
			InitializeComponentChild();
		}
		#endregion

		/// <summary>
		/// The shell list and session this menu acts on; both stay null until assigned.
		/// </summary>
		private class MenuTargets
		{
			public ExplorerListView ShellTarget;
			public SyncSession ConnectionTarget;
		}
	}
}
