namespace Copying {
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 設定画面の 1 ページです。
    /// </summary>
    internal class fa : System.Windows.Forms.Panel, fb {
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public fa() {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }
    }
}
