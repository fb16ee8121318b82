/*
 * Keeps a charset list row's second column and its combo box in step. The Kind getter maps the
 * column's display text back to an encoding kind. The IsActive setter places the combo over that
 * column when the row becomes active and detaches it otherwise. A combo selection writes the
 * chosen text back into the column. GetCharsetText maps the entry's selected encoding the other
 * way, to display text.
 */
using System;
using System.Windows.Forms;

using App.Encoding;

namespace App.Dialogs2
{
	public partial class ChangeCharsetList
	{
		private partial class CharsetListItem
		{
				/// <summary>
				/// 2 列目に表示している文字コード
				/// </summary>
				public TextEncodingSetting.EncodingKind Kind
				{
					get {
							switch( SubItems[ 1 ].Text ) {
									case ShiftJisText: return TextEncodingSetting.EncodingKind.ShiftJis;
									case JisText: return TextEncodingSetting.EncodingKind.Jis;
									case EucText: return TextEncodingSetting.EncodingKind.EucJp;
									case Utf8Text: return TextEncodingSetting.EncodingKind.Utf8;
							}
							// Text that matches none of the four names, such as the no-conversion
							// text, maps to None.
							return TextEncodingSetting.EncodingKind.None;
					}
				}

				/// <summary>
				/// 選択中の行では、2 列目の上に文字コードを選ぶコンボボックスを表示する。
				/// </summary>
				public bool IsActive
				{
					set {
							if( !value ) {
									if( _combo.Parent != null ) _combo.Parent.Controls.Remove( _combo );
									_combo.Visible = false;
									return;
							}
							if( ListView == null ) return;

							// The combo sits beside the list, over the row's second column.
							if( _combo.Parent == null ) {
									ListView.Parent.Controls.Add( _combo );
									_combo.SelectedIndexChanged += new EventHandler( OnComboSelectedIndexChanged );
							}
							// SubItem bounds are measured inside the list view, but the combo
							// belongs to the list view's parent, so the list's location is added
							// to line them up.
							System.Drawing.Rectangle bounds = SubItems[ 1 ].Bounds;
							bounds.Offset( ListView.Location );
							_combo.Bounds = bounds;
							_combo.Visible = true;
							// BringToFront keeps the combo drawn above the list view, which shares
							// the same parent.
							_combo.BringToFront();
					}
				}

				private void OnComboSelectedIndexChanged( object sender , EventArgs e )
				{
						// The combo's items are treated as strings, and the chosen one becomes the
						// column text that Kind later reads.
						SubItems[ 1 ].Text = ( string )_combo.SelectedItem;
				}

				private string GetCharsetText()
				{
						switch( Entry.SelectedEncoding ) {
								case TextEncodingSetting.EncodingKind.ShiftJis: return ShiftJisText;
								case TextEncodingSetting.EncodingKind.Jis: return JisText;
								case TextEncodingSetting.EncodingKind.EucJp: return EucText;
								case TextEncodingSetting.EncodingKind.Utf8: return Utf8Text;
						}
						return NoConversionText;
				}
		}
	}
}
