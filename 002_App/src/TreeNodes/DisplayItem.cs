/*
 * A Label preset for a one-line location caption: sunken border, text centred vertically at the
 * left, overflow cut with an ellipsis; DisplayText reads and writes Text unchanged.
 */
using System.Windows.Forms;

namespace TreeNodes {
	/// <summary>
	/// 一覧の上に、その一覧が表示している場所を表示する項目です。
	/// </summary>
	internal class DisplayItem : Label {
		public DisplayItem()
		{
			this.AutoEllipsis = true;
			this.BorderStyle = BorderStyle.Fixed3D;
			this.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// 表示する文字列。
		/// </summary>
		public string DisplayText
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}
	}
}
