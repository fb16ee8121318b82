/*
 * A text box that is set to multiline and read-only when it is constructed.
 */
namespace App.Dialogs2
{
	/// <summary>
	/// 設定についての説明を表示する、複数行の読み取り専用のテキストボックスです。
	/// </summary>
	internal class CommentBox : System.Windows.Forms.TextBox
	{
		public						CommentBox()
		{
			Multiline = true;
			ReadOnly = true;
		}
	}
}
