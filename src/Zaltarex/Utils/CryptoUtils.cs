/*
 * Hashes strings to lowercase hex: HMAC-SHA256 over ASCII bytes with the given key, and MD5 over
 * UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;
using System.Linq;

namespace Zaltarex.Utils
{
	public static class CryptoUtils
	{


		public static string EncodeHmac(string input, byte[] key)
		{
			using (var hmac = new HMACSHA256(key))
			{
				byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
				// Each byte becomes two hex digits, so the 32-byte HMAC gives 64 characters.
				return hmac.ComputeHash(data).Aggregate("", (s, e) => s + string.Format("{0:x2}", e), s => s);
			}
		}

		//md5
		public static string EncodeMd5(string input)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] data = System.Text.Encoding.UTF8.GetBytes(input);
				// The 16-byte digest gives 32 characters.
				return md5.ComputeHash(data).Aggregate("", (s, e) => s + string.Format("{0:x2}", e), s => s);
			}
		}

	}
}
