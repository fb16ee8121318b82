/*
 * Lets callers supply credentials before logon and the logoff commands, one command per Exit call
 * while more follow.
 */
namespace MELVALOR.Net
{
	/// <summary>
	/// ログオンとログオフの手順を差し替えるインターフェース
	/// </summary>
	public interface IFtpLogon
	{
		/// <summary>ログオン前に呼ばれ、USER/PASSで送るユーザー名とパスワードを返す。falseならクライアントの設定を使う。</summary>
		bool Connection(string host,out string user,out string pass);

		/// <summary>Connectionが呼ばれたか</summary>
		bool Logon{get;}

		void Initialize();

		/// <summary>前のレスポンスを受け取り、次に送るコマンドを返す。trueなら続くコマンドがある。</summary>
		bool Exit(string host,out string command);
	}
}
