/*
 * Exposes a tool row's arguments and shows the program's icon. The icon is the program's first
 * icon, appended to the owning list view's small image list, and the row then points at that new
 * image.
 */
namespace App.Dialogs2 {
    using System;
    using System.Windows.Forms;
    
    
    public partial class ExternalToolEditor {
        
        private partial class ToolListItem {
            
            /// <summary>
            /// プログラムに渡すオプションを取得します。
            /// </summary>
            public string Arguments {
                get {
                    return this.arguments;
                }
            }
            
            /// <summary>
            /// プログラムのアイコンを一覧のイメージリストに加えて、この項目に表示します。
            /// 一覧に加えた後で呼びます。
            /// </summary>
            public void ShowProgramIcon() {
                // Without an owning list view there is no image list to add to, and a missing file
                // has no icon, so either case leaves the row without one.
                if (((this.ListView == null) 
                            || (System.IO.File.Exists(this.programPath) == false))) {
                    return;
                }
                System.Drawing.Icon icon = new App.Icons.IconExtractor(this.programPath).ExtractIcon(0);
                if ((icon == null)) {
                    return;
                }
                this.ListView.SmallImageList.Images.Add(icon);
                // The icon was just appended, so its index is the last one, Count - 1.
                this.ImageIndex = (this.ListView.SmallImageList.Images.Count - 1);
            }
        }
    }
}
