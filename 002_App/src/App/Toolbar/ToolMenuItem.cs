namespace App.Toolbar
{
	internal class ToolMenuItem : System.Windows.Forms.ToolStripMenuItem
	{
		/// <summary>
		/// 対応するツールバーのボタン
		/// </summary>
		private System.Windows.Forms.ToolStripButton toolButton;

		public ToolMenuItem()
		{
		}
		public ToolMenuItem( string text ) : base( text )
		{
		}

		public bool IsActionable
		{
			get
			{
				return Enabled;
			}
			set
			{
				// Keeps the linked toolbar button in step with the menu item. The button is
				// optional, and nothing changes when it is null.
				Enabled = value;
				if ( toolButton != null )
				{
					toolButton.Enabled = value;
				}
			}
		}
	}
}
