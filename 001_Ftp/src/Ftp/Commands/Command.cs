using MELVALOR.Net;
using MELVALOR.Net.Command;

namespace Ftp.Commands
{
	/// <summary>
	/// FtpCommandを、このフォルダのコマンドが使う名前で扱う基本クラス
	/// </summary>
	internal abstract class Command : FtpCommand
	{
		/// <summary>ログオンしていないと送れないコマンドか</summary>
		public virtual bool IsAuthenticationRequired { get { return false; } }

		/// <summary>応答(FtpCommand.response)</summary>
		protected FtpResponse df { get { return response; } }

		/// <summary>失敗したときの例外(FtpCommand.error)</summary>
		protected FtpError de
		{
			get { return error; }
			set { error = value; }
		}

		/// <summary>セッションの状態(FtpCommand.context)</summary>
		protected FtpContext SessionState { get { return context; } }

		/// <summary>要求を送り、応答を受け取る(FtpCommand.Receive)</summary>
		protected bool __n32ebb1abcc1c601ceb9c4e3c(string request)
		{
			return Receive(request);
		}

		/// <summary>コマンドを実行する(FtpCommand.Execute)</summary>
		protected abstract bool __n32ebb1abcc1c601ceb9c4e3c();

		protected override bool Execute()
		{
			return __n32ebb1abcc1c601ceb9c4e3c();
		}
	}

	/// <summary>
	/// コマンドが失敗したときの例外(FtpError)
	/// </summary>
	internal class FtpReplyException : FtpError
	{
		public FtpReplyException(FtpResponse response, string request, string message) : base(response, request, message) {}

		public FtpReplyException(FtpResponse response, string request) : base(response, request) {}
	}
}

namespace MELVALOR.Net
{
	internal partial class FtpResponse
	{
		/// <summary>応答コード(Code)</summary>
		public ReplyCode ms { get { return Code; } }

		/// <summary>応答の全ての行(Text)</summary>
		public string mr { get { return Text; } }

		/// <summary>応答を読み終えたものとし、本文を捨てる</summary>
		public void ou() { text = null; }
	}
}

namespace MELVALOR.Net.Command
{
	internal partial class FtpContext
	{
		/// <summary>フォルダを1つずつ移動するか(NoFullPathAccess)</summary>
		public bool jm { get { return NoFullPathAccess; } }

		/// <summary>サーバー上の現在のフォルダ(CurrentDirectory)</summary>
		public d.DirectoryPath jl
		{
			get { return CurrentDirectory; }
			set { CurrentDirectory = value; }
		}
	}
}
