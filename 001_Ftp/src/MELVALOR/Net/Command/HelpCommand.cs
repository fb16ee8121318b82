/*
 * Sends HELP, optionally followed by a command name, and splits the reply text into
 * space-separated tokens. Lines that begin with the reply code are skipped. Any reply other than
 * HelpMessage becomes an error and leaves HelpLines unset.
 */
using System;
using System.IO;
using System.Collections;

namespace MELVALOR.Net.Command
{
	/// <summary>
	/// HELPコマンドを送信し、レスポンスからコマンド名を取り出すクラス
	/// </summary>
	internal partial class HelpCommand : FtpCommand
	{
		private string[] helpLines;
		private string argument;

        /// <summary>HELPレスポンスに含まれるコマンド名</summary>
		public string[] HelpLines
		{
			get{return	helpLines;}
		}

		public HelpCommand(string command)
		{
			// The leading space separates the argument from the verb, so "LIST" produces "HELP
			// LIST".
			argument=" "+command;
		}
		
		public HelpCommand()
		{
			argument="";
		}
		
		protected override bool Execute()
		{
			string request="HELP"+argument;
			
			Receive(request);

			#region レスポンスのパース
			StringReader reader;
			ArrayList names;
			string line,name;

			if(response.Code!=ReplyCode.HelpMessage)
			{
				error=new FtpError(response,request);
				return false;
			}

			reader=new StringReader(response.Text);
			names =new ArrayList();

			while(reader.Peek()!=-1)
			{
				line=reader.ReadLine();
				
				//応答コードで始まらない行からコマンド名を抜き出す
				if(!line.StartsWith(((int)response.Code).ToString()))
				{
					foreach(string token in line.Split(new char[1]{' '}))
					{
						name=token;
						
						// Consecutive spaces produce empty tokens, and these are dropped.
						if(name.Length!=0)names.Add(name);
					}
				}
			}

			helpLines=(string[])names.ToArray(typeof(string));
			#endregion

			return true;
		}
	}
}
