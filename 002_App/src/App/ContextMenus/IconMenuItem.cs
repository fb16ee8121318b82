/*
 * A menu item that can take its image from the shared menu icon list, indexed by the integer value
 * of the enum, with or without text.
 */
namespace App.ContextMenus
{
	internal class IconMenuItem : App.Toolbar.ToolMenuItem
	{
		public IconMenuItem( string text, App.Resources.ImageLists.MenuIcon image ) : base( text )
		{
			Image = App.Resources.ImageLists.Instance.MenuIcons.Images[(int)image];
		}

		public IconMenuItem( App.Resources.ImageLists.MenuIcon image )
		{
			Image = App.Resources.ImageLists.Instance.MenuIcons.Images[(int)image];
		}

		public IconMenuItem( string text ) : base( text )
		{
		}

		public IconMenuItem()
		{
		}
	}
}
