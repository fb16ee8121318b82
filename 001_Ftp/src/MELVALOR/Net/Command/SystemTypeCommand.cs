/*
 * Sends SYST and stores the trimmed system name from a SystemName reply. Any other reply code
 * gives an error, with a timeout-specific message when the code is Timeout, and SystemType then
 * stays null.
 */
using System;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// SYSTコマンドと該当するレスポンスを操作するクラス
	/// </summary>
	/// <remarks>
	/// SYSTとはサーバの使用している操作系言語の名称を
	/// 受け取るためのコマンドである。
	/// </remarks>
	internal partial class SystemTypeCommand : FtpCommand
	{
		private string systemType;

		/// <remarks>リモートマシンのオペレーティングシステム名を返します。</remarks>
		public string SystemType
		{
			get{return	systemType;}
		}

		public SystemTypeCommand()
		{
		}

		protected override bool Execute()
		{
			string request="SYST";
			
			Receive(request);
			

			if(response.Code!=ReplyCode.SystemName)
			{
				if(response.Code==ReplyCode.Timeout)
				{
					error=new FtpError(response,request,"サーバーから"+
					"のレスポンスがありませんでした。\r\n"+
					"通信はタイムアウトしました。");
				}
				else
				{
					error=new FtpError(response,request);
				}
					
				return false;
			}
				
			// GetMessage takes the text belonging to the SystemName code, and Trim strips the
			// whitespace around it.
			systemType=response.GetMessage(ReplyCode.SystemName).Trim();
			
			return true;
		}
	}
}
