namespace App.Dialogs2
{
	/// <summary>
	/// 同期の動作を選ぶコンボボックスです。
	/// </summary>
	internal class ActionSelector : FixedComboBox
	{
	}
}
