/*
 * Wraps one DesEncryptor, built from the given key, behind IStringCodec, so values are stored as
 * Base64 ciphertext and read back as plain strings.
 */
using App.Cryptography;
namespace App.Binding
{
	/// <summary>
	/// 文字列を暗号化して保護するクラスです。
	/// </summary>
	internal class StringProtector : IStringCodec
	{
		/// <summary>
		/// 暗号化を行うインスタンスです。
		/// </summary>
		private DesEncryptor _Encryptor;

		/// <summary>
		/// 鍵を指定してインスタンスを初期化します。
		/// </summary>
		/// <param name="key">鍵。</param>
		public StringProtector( string key )
		{
			_Encryptor = new DesEncryptor( key );
		}

		/// <summary>
		/// 文字列を暗号化します。
		/// </summary>
		/// <param name="value">文字列。</param>
		/// <returns>暗号化された文字列。</returns>
		public string Encode( string value )
		{
			return _Encryptor.Encrypt( value );
		}

		/// <summary>
		/// 暗号化された文字列を復号します。
		/// </summary>
		/// <param name="value">暗号化された文字列。</param>
		/// <returns>文字列。</returns>
		public string Decode( string value )
		{
			// 空の文字列は暗号化の結果にはならないので、値のない設定としてそのまま返します。
			if( value.Length == 0 )
			{
				return value;
			}
			// Any other input must be Base64 text made by Encode, or Convert.FromBase64String
			// inside Decrypt throws.
			return _Encryptor.Decrypt( value );
		}
	}
}
