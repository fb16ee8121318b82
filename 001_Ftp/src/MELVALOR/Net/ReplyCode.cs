/*
 * Reply codes the client compares responses against, plus Timeout for no reply; casting a member
 * to int gives the prefix that GetMessage strips.
 */
namespace MELVALOR.Net
{
	/// <summary>
	/// FTPの応答コード
	/// </summary>
	internal enum ReplyCode
	{
		/// <summary>応答がなかった(FTPの応答コードではない)</summary>
		Timeout=0,
		DataConnectionAlreadyOpen=125,
		FileStatusOk=150,
		CommandOk=200,
		FileStatus=213,
		HelpMessage=214,
		SystemName=215,
		ServiceReady=220,
		ClosingDataConnection=226,
		EnteringPassiveMode=227,
		LoggedIn=230,
		SecurityDataExchangeComplete=234,
		FileActionOk=250,
		PathnameCreated=257,
		NeedPassword=331,
		FileActionPending=350,
		ErrInvalidCommandSequence=503,
		ErrFileExists=521,
		FileUnavailable=550
	}
}
