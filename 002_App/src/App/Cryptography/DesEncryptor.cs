using System;
using System.Security.Cryptography;
namespace App.Cryptography
{
	/// <summary>
	/// DES で文字列を暗号化するクラスです。
	/// </summary>
	internal partial class DesEncryptor
	{
		private static System.Text.Encoding _Encoding;
		private static RandomNumberGenerator _Random;
		private static DESCryptoServiceProvider _Des;

		/// <summary>
		/// 鍵です。
		/// </summary>
		private byte[] _Key;

		static DesEncryptor()
		{
			_Random = new RNGCryptoServiceProvider();
			_Des = new DESCryptoServiceProvider();
			_Encoding = System.Text.Encoding.GetEncoding( "sjis" );
		}

		/// <summary>
		/// 鍵を指定してインスタンスを初期化します。
		/// </summary>
		/// <param name="key">鍵の文字列。</param>
		public DesEncryptor( string key )
		{
			_Key = CreateKey( key );
		}

		/// <summary>
		/// 文字列を暗号化して Base64 文字列で返します。
		/// </summary>
		/// <param name="text">文字列。</param>
		/// <returns>暗号化された文字列。</returns>
		public string Encrypt( string text )
		{
			byte[] lengthBytes = BitConverter.GetBytes( text.Length );
			byte[] textBytes = System.Text.Encoding.UTF8.GetBytes( text );
			int size = ( textBytes.Length / 10 + 1 ) * 10 + 4;
			byte[] buffer = new byte[ size ];
			_Random.GetBytes( buffer );
			lengthBytes.CopyTo( buffer, size - 4 );
			textBytes.CopyTo( buffer, size - 4 - textBytes.Length );
			return Convert.ToBase64String( EncryptBytes( buffer ) );
		}

		/// <summary>
		/// バイト列を暗号化します。
		/// </summary>
		/// <param name="data">バイト列。</param>
		/// <returns>暗号化されたバイト列。</returns>
		private byte[] EncryptBytes( byte[] data )
		{
			_Des.Key = _Key;
			_Des.IV = _Key;
			ICryptoTransform transform = _Des.CreateEncryptor();
			byte[] result = transform.TransformFinalBlock( data, 0, data.Length );
			transform.Dispose();
			return result;
		}
	}
}
