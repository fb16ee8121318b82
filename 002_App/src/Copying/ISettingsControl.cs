namespace Copying {
    
    
    /// <summary>
    /// 設定画面の部品であることを表します。
    /// </summary>
    internal interface ISettingsControl {
    }
}
