namespace MELVALOR.Net
{
	/// <summary>
	/// データコネクションの接続モード
	/// </summary>
	public enum ConnectionModes
	{
		/// <summary>クライアントの設定に従う</summary>
		Default,
		/// <summary>PASVコマンドによる接続</summary>
		Passive,
		/// <summary>PORTコマンドによる接続</summary>
		Active,
		Auto=Default
	}
}
