namespace Copying {
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 設定ページ内の項目のまとまりです。
    /// </summary>
    internal class GroupPanel : System.Windows.Forms.GroupBox, ISettingsControl {
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public GroupPanel() {
        }
    }
}
