namespace Copying {
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 設定項目の見出しのラベルです。
    /// </summary>
    internal class CaptionLabel : System.Windows.Forms.Label, ISettingsControl {
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public CaptionLabel() {
            this.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
