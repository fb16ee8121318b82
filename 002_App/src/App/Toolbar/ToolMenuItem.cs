/*
 * Provides a menu item that can create a matching toolbar button on first request, and keeps that
 * button's checked and enabled states in step with its own when they are set through IsChecked and
 * IsActionable. Clicking the button performs the item's click.
 */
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

		/// <summary>
		/// ツールバーのボタン。初めて取得した時に作成し、項目の画像、状態、クリックを共有する。
		/// </summary>
		public System.Windows.Forms.ToolStripButton Button
		{
			get
			{
				if ( toolButton == null )
				{
					// The button copies the text without ampersand markers, plus the image and the
					// enabled and checked states, only at creation; later changes made directly
					// through Checked or Enabled do not reach it.
					toolButton = new System.Windows.Forms.ToolStripButton( Text.Replace( "&", "" ), Image );
					toolButton.DisplayStyle = ( Image != null ) ? System.Windows.Forms.ToolStripItemDisplayStyle.Image : System.Windows.Forms.ToolStripItemDisplayStyle.Text;
					toolButton.Enabled = Enabled;
					toolButton.Checked = Checked;
					toolButton.Click += new System.EventHandler( ToolButton_Click );
				}
				return toolButton;
			}
		}

		/// <summary>
		/// チェック状態。ツールバーのボタンも合わせる。
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return Checked;
			}
			set
			{
				Checked = value;
				// Before the button has been requested only the item changes, and the button picks
				// up the state when it is created.
				if ( toolButton != null )
				{
					toolButton.Checked = value;
				}
			}
		}

		/// <summary>
		/// ボタンのクリックは項目のクリックとして扱う。
		/// </summary>
		private void ToolButton_Click( object sender, System.EventArgs e )
		{
			PerformClick();
		}

		public bool IsActionable
		{
			get
			{
				return Enabled;
			}
			set
			{
				Enabled = value;
				if ( toolButton != null )
				{
					toolButton.Enabled = value;
				}
			}
		}
	}
}
