/*
 * Encrypts text or bytes with AES-128 in CBC mode with PKCS7 padding and returns Base64, and turns
 * such Base64 back into text or bytes. Each public method gets a new AesManaged from
 * GetAesManaged, built from the fixed key and IV constants, and no state is kept between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Project.Common
{
	/// <summary>
	/// 暗号用クラス
	/// </summary>
	public static class AESCryption
	{
		// 初期化ベクトル(必ず16文字)
		private const string IV = "YOUR_AES_IV_16BY";
		// キー(AES128bitなので16文字)
		private const string Key = "YOUR_AES_KEY_16B";

		// 鍵サイズ
		private const int KeySize = 128;
		// ブロックサイズ
		private const int BlockSize = 128;

		/// <summary>
		/// 暗号化
		/// </summary>
		/// <param name="text">対象データ</param>
		public static string Encrypt(string text)
		{
			// Decrypt turns the result back into text with UTF-8 as well, so the two sides must
			// keep the same encoding.
			return Encrypt(Encoding.UTF8.GetBytes(text));
		}

		/// <summary>
		/// 暗号化
		/// </summary>
		/// <param name="bytes">対象データ</param>
		public static string Encrypt(byte[] bytes)
		{
			var encrypt = GetAesManaged().CreateEncryptor();
			// PKCS7 always adds padding, so a 5-byte input becomes one 16-byte block and a 16-byte
			// input becomes 32 bytes.
			var result = encrypt.TransformFinalBlock(bytes, 0, bytes.Length);
			return Convert.ToBase64String(result);
		}

		/// <summary>
		/// 復号化
		/// </summary>
		/// <param name="text">対象データ</param>
		public static string Decrypt(string text)
		{
			var aes = GetAesManaged();

			var todecode_byte = Convert.FromBase64String(text);
			var decrypt = aes.CreateDecryptor();
			var rdecrypt = decrypt.TransformFinalBlock(todecode_byte, 0, todecode_byte.Length);
			var result = Encoding.UTF8.GetString(rdecrypt);
			return result;
		}

		/// <summary>
		/// 復号化
		/// </summary>
		/// <param name="text">対象データ</param>
		public static byte[] DecryptToBytes(string text)
		{
			var aes = GetAesManaged();

			var todecode_byte = Convert.FromBase64String(text);
			var decrypt = aes.CreateDecryptor();
			return decrypt.TransformFinalBlock(todecode_byte, 0, todecode_byte.Length);
		}

		#region 汎用

		/// <summary>
		/// Ｃａｒｙｐｔｏライブラリー取得
		/// </summary>
		private static AesManaged GetAesManaged()
		{
			var aes = new AesManaged();
			aes.KeySize = KeySize;
			aes.BlockSize = BlockSize;
			aes.Mode = CipherMode.CBC;
			// The UTF-8 bytes of each constant must total exactly 16 to match the 128-bit key and
			// block sizes set above.
			aes.IV = Encoding.UTF8.GetBytes(IV);
			aes.Key = Encoding.UTF8.GetBytes(Key);
			aes.Padding = PaddingMode.PKCS7;

			return aes;
		}

		#endregion
	}
}
