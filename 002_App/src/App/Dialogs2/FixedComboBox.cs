/*
 * A combo box fixed to DropDownList style, so users can only pick a listed entry; each entry pairs
 * display text with an integer.
 */
using System.Windows.Forms;

namespace App.Dialogs2
{
	public partial class FixedComboBox : System.Windows.Forms.ComboBox
	{
		public						FixedComboBox()
		{
			InitializeComponent();

			DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		}

		private class ComboItem
		{
			public readonly string	Text;
			public readonly int			Value;

			public						ComboItem(string text, int value)
			{
				Text = text;
				Value = value;
			}

			public override string ToString()
			{
				// The combo box shows an item's ToString, so only Text appears in the list.
				return Text;
			}
		}
	}
}
