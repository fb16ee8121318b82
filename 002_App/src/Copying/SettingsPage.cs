namespace Copying {
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 設定画面の 1 ページです。
    /// </summary>
    internal class SettingsPage : System.Windows.Forms.Panel, ISettingsControl {
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public SettingsPage() {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }
    }
}
