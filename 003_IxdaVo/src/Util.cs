using System;
using System.Security.Cryptography;
using System.Text;

namespace IxdaVo
{
	public class Util
	{
		/// <summary>
		/// Sixteen zero bytes, used as the IV when none is given; shared and writable, so callers
		/// must not change it.
		/// </summary>
		public static byte[] ZEROS = new byte[16];

		public static string ByteArrayToString(byte[] ba)
		{
			StringBuilder hex = new StringBuilder(ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat("{0:x2}", b);
			return hex.ToString();
		}

		public static byte[] StringToByteArray(string hex)
		{
			int NumberChars = hex.Length;
			// An odd-length string throws: its last pair, e.g. "c" of "abc", is cut short.
			byte[] bytes = new byte[NumberChars / 2];
			for (int i = 0; i < NumberChars; i += 2)
				bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
			return bytes;
		}

		/// <summary>
		/// Wraps .NET AES encryption (CBC mode & PKCS#7 padding).
		/// </summary>
		/// <param name="input">The input bytes</param>
		/// <param name="key">The key (128-bit)</param>
		/// <param name="iv">The IV (128-bit) or null for zero</param>
		/// <returns>The encrypted bytes</returns>
		public static byte[] EncryptAES(byte[] input, byte[] key, byte[] iv)
		{
			// With a fixed zero IV, equal plaintexts under one key give equal ciphertexts.
			if (iv == null)
				iv = Util.ZEROS;

			using (AesManaged aes = new AesManaged())
			{
				aes.Key = key;
				aes.IV = iv;
				using (ICryptoTransform transform = aes.CreateEncryptor())
				{
					return transform.TransformFinalBlock(input, 0, input.Length);
				}
			}
		}

		/// <summary>
		/// Wraps .NET AES decryption (CBC mode & PKCS#7 padding).
		/// </summary>
		/// <param name="input">The input bytes</param>
		/// <param name="key">The key</param>
		/// <param name="iv">The IV or null for zero IV</param>
		/// <returns>The decrypted bytes</returns>
		public static byte[] DecryptAES(byte[] input, byte[] key, byte[] iv)
		{
			if (iv == null)
				iv = Util.ZEROS;

			using (AesManaged aes = new AesManaged())
			{
				aes.Key = key;
				aes.IV = iv;
				using (ICryptoTransform transform = aes.CreateDecryptor())
				{
					return transform.TransformFinalBlock(input, 0, input.Length);
				}
			}
		}
	}
}
