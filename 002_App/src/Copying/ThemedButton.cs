namespace Copying {
    using System.Windows.Forms;
    
    
    /// <summary>
    /// A plain Button that also implements ISettingsControl.
    /// </summary>
    internal class ThemedButton : System.Windows.Forms.Button, ISettingsControl {
        
        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        public ThemedButton() {
        }
    }
}
