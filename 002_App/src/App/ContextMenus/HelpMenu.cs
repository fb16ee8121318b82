/*
 * Builds a Help drop-down with home page, help and version items, wiring each item's Click to a
 * handler that opens a link, a help file or an about dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using App.Splash;
using App.Config;
using App.Resources;

namespace App.ContextMenus
{
	public class HelpMenu : ToolStripMenuItem
	{
		private ToolStripMenuItem homePageItem;
		private IconMenuItem helpItem;
		private ToolStripMenuItem versionItem;
		/// <summary>
		/// Each read returns a new one-element array holding the help item's button;
		/// Browsable(false) keeps it out of the designer's property grid.
		/// </summary>
		[Browsable(false)]
		public ToolStripButton[] HelpButtons { get { return new ToolStripButton[] { this.helpItem.Button }; } }

		public HelpMenu() : base()
		{
			#region Init

			this.homePageItem = new ToolStripMenuItem("ホームページ(&S)");
			this.homePageItem.Click += this.HomePageClicked;

			this.helpItem = new IconMenuItem("ヘルプ(&H)", ImageLists.MenuIcon.Help);
			this.helpItem.Click += this.HelpClicked;

			this.versionItem = new ToolStripMenuItem("バージョン(&V)");
			this.versionItem.Click += this.VersionClicked;

			this.DropDownItems.AddRange(new ToolStripItem[] { this.homePageItem, this.helpItem, new ToolStripSeparator(), this.versionItem });

			#endregion
		}

		#region Event

		private void VersionClicked(object sender, EventArgs e)
		{
			// The dialog is shown modally, owned by the menu's top-level window, and disposed once
			// it closes.
			using (AboutForm ab = new AboutForm(new AppInfo()))
			{
				ab.IsSplash = false;
				ab.ShowDialog(this.Parent.TopLevelControl);
			}
		}

		private void HomePageClicked(object sender, EventArgs e) { Stubs.ShellOpen.Start(new AppInfo().HomePageUrl); }

		private void HelpClicked(object sender, EventArgs e)
		{
			// If the help file is missing, the click does nothing.
			if (System.IO.File.Exists(Config.AppContext.HelpFilePath))
			{
				Help.ShowHelp(this.Parent.TopLevelControl, Config.AppContext.HelpFilePath);
			}
		}

		#endregion
	}
}
