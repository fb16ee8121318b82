namespace MELVALOR.Net
{
	/// <summary>
	/// ファイル一覧の取得に使うコマンド
	/// </summary>
	public enum ListType
	{
		/// <summary>LISTコマンド</summary>
		Default,
		/// <summary>LISTコマンド</summary>
		List,
		/// <summary>NLSTコマンドとそのオプション</summary>
		NList,
		/// <summary>NLSTコマンドとそのオプションにRを付けたもの</summary>
		NListWithR
	}
}
