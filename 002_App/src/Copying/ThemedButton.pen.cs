namespace Copying {
    using System.Windows.Forms;
    
    
    /// <summary>
    /// A plain Button that also implements fb.
    /// </summary>
    internal class ThemedButton : System.Windows.Forms.Button, fb {
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public ThemedButton() {
        }
    }
}
