/*
 * Minimal FTP logon for the MELVALOR library that supplies no user or password and tracks only
 * whether a connection callback has happened.
 */
using System;
using System.Net.NetworkInformation;
using MELVALOR.Net;

using App.Config;
using App.Connections;

namespace App.Encoding
{
	/// <summary>
	/// FtpLogon の概要の説明です。
	/// </summary>
	public class DefaultLogon :  MELVALOR.Net.IFtpLogon, System.ICloneable
	{
			//
			//	認可済みか
			//
			private bool _authorized;

			//
			//	コンストラクタ
			//
			public DefaultLogon() { _authorized = false; }

			#region IFtpLogon メンバ

			//
			//	TKFTPのIFtpLogonメソッド群
			//	インターフェースを実装しているのは、このクラス自身のため、外部から呼ぶ必要はない。
			//
			bool MELVALOR.Net.IFtpLogon.Connection( string host , out string user , out string pass )
			{
				user = null;
				pass = null;
				// Marks the logon as done on the connection callback; Initialize clears the flag
				// again.
				_authorized = true;
				return false;
			}

			bool MELVALOR.Net.IFtpLogon.Logon { get { return _authorized; } }

			void MELVALOR.Net.IFtpLogon.Initialize() { _authorized = false; }

			bool MELVALOR.Net.IFtpLogon.Exit( string host , out string quit ) { quit = "QUIT"; return false; }

			#endregion

			//
			//	新しいインスタンスを返すクローン
			//	
			public object Clone() 
			{
				// Returns a fresh instance in the initial unauthorized state rather than copying
				// the flag.
				return new DefaultLogon();
			}

	}

}
