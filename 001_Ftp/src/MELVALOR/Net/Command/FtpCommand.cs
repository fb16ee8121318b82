namespace MELVALOR.Net.Command
{
	/// <summary>
	/// 1つのFTPコマンドとその応答を扱うクラスの基本クラス
	/// </summary>
	internal abstract class FtpCommand
	{
		protected FtpContext context;
		protected FtpResponse response;
		protected FtpError error;

		/// <summary>失敗したときの例外</summary>
		public FtpError Error
		{
			get{return	error;}
		}

		/// <summary>一覧のキャッシュにあるファイルの時刻</summary>
		protected FileDates FileDates
		{
			get{return	context.FileDates;}
		}

		/// <summary>コマンドを実行する</summary>
		/// <returns>成功したか。失敗したときはErrorに例外がある。</returns>
		public bool Run(FtpContext context)
		{
			this.context=context;
			error=null;

			return Execute();
		}

		protected abstract bool Execute();

		/// <summary>要求を送り、応答を受け取る</summary>
		/// <param name="request">送る要求。nullなら応答を受け取るだけ。</param>
		/// <returns>応答があったか</returns>
		protected bool Receive(string request)
		{
			response=context.Send(request);

			return response.Code!=ReplyCode.Timeout;
		}
	}
}
