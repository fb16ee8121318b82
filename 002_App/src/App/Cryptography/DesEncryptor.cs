/*
 * Encrypts strings with DES under an 8-byte key folded from a key string, and decrypts them again.
 * Encrypt writes the UTF-8 text into a buffer of random bytes, puts its length in the last four
 * bytes, encrypts the whole buffer and returns Base64. Decrypt reverses these steps and uses that
 * trailing length to find the text. The random generator, the DES provider and the encoding of the
 * key string are static and shared by all instances, while each instance keeps only its own key.
 */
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
			byte[] textBytes = System.Text.Encoding.UTF8.GetBytes( text );
			byte[] lengthBytes = BitConverter.GetBytes( textBytes.Length );
			// The text size is rounded up to the next multiple of ten, plus four bytes for the
			// length. For 3 bytes: (0+1)*10+4 = 14. For 10 bytes: (1+1)*10+4 = 24.
			int size = ( textBytes.Length / 10 + 1 ) * 10 + 4;
			byte[] buffer = new byte[ size ];
			// The whole buffer is filled with random bytes first, so the bytes in front of the
			// text are random rather than zero.
			_Random.GetBytes( buffer );
			lengthBytes.CopyTo( buffer, size - 4 );
			// The text ends just before the length. With 3 bytes in a 14-byte buffer it fills
			// bytes 7 to 9, and the length fills bytes 10 to 13.
			textBytes.CopyTo( buffer, size - 4 - textBytes.Length );
			return Convert.ToBase64String( EncryptBytes( buffer ) );
		}

		/// <summary>
		/// Base64 文字列を復号して文字列で返します。
		/// </summary>
		/// <param name="text">暗号化された文字列。</param>
		/// <returns>文字列。</returns>
		public string Decrypt( string text )
		{
			byte[] buffer = DecryptBytes( Convert.FromBase64String( text ) );
			// The length is read back from the last four bytes, and the text is taken from the
			// bytes just before them, as Encrypt laid them out.
			int length = BitConverter.ToInt32( buffer, buffer.Length - 4 );
			return System.Text.Encoding.UTF8.GetString( buffer, buffer.Length - 4 - length, length );
		}

		/// <summary>
		/// 鍵の文字列から DES の 8 バイトの鍵を作ります。
		/// </summary>
		/// <param name="key">鍵の文字列。</param>
		/// <returns>鍵。</returns>
		private static byte[] CreateKey( string key )
		{
			// 文字列のバイトを 8 バイトに折り重ねます。
			byte[] result = new byte[ 8 ];
			byte[] keyBytes = _Encoding.GetBytes( key );
			for( int i = 0; i < keyBytes.Length; i++ )
			{
				// Key string bytes past the eighth are XORed onto earlier positions. For a 10-byte
				// key, bytes 8 and 9 are folded into result[0] and result[1].
				result[ i % 8 ] ^= keyBytes[ i ];
			}
			return result;
		}

		/// <summary>
		/// バイト列を復号します。
		/// </summary>
		/// <param name="data">暗号化されたバイト列。</param>
		/// <returns>バイト列。</returns>
		private byte[] DecryptBytes( byte[] data )
		{
			// Key and IV are set on every call because the DES provider is static and shared by
			// instances that may hold different keys.
			_Des.Key = _Key;
			_Des.IV = _Key;
			ICryptoTransform transform = _Des.CreateDecryptor();
			byte[] result = transform.TransformFinalBlock( data, 0, data.Length );
			transform.Dispose();
			return result;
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
