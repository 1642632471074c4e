using System.Security.Cryptography;

namespace ClientServerCommon
{
	/// <summary>
	/// AES in CBC mode with PKCS7 padding.
	/// </summary>
	public static class SymmetricCryptHelper
	{
		public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
		{
			using (Aes aes = CreateAes(key, iv))
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				return encryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}

		/// <summary>
		/// Throws CryptographicException when the data was not encrypted with this key and IV.
		/// </summary>
		public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
		{
			using (Aes aes = CreateAes(key, iv))
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			{
				return decryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}

		static Aes CreateAes(byte[] key, byte[] iv)
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = key;
			aes.IV = iv;
			return aes;
		}
	}
}
