/*
 * Turns a string into its MD5 digest as lowercase hex, by passing its UTF-8 bytes through one
 * shared MD5 provider.
 */
using System.Text;
using System.Security.Cryptography;
// ハッシュを生成するユーティリティ

namespace Project.Common
{
    /// <summary>
    /// ハッシュ生成クラス
    /// </summary>
	public static class HashGenerator
    {
        private static MD5CryptoServiceProvider crypto = new MD5CryptoServiceProvider();

        /// <summary>
        /// 渡した文字列のハッシュを返す
        /// </summary>
        /// <param name="value">ハッシュを生成する文字列</param>
        /// <returns>生成したハッシュ</returns>
        public static string GetHashedString(string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);
            byte[] hash = crypto.ComputeHash(data);

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "x2" pads each byte to two lowercase hex digits, so 0x0A becomes "0a" and the 16
                // MD5 bytes give 32 characters.
                str.AppendFormat("{0:x2}", hash[i]);
            }

            return str.ToString();
        }
    }
}
