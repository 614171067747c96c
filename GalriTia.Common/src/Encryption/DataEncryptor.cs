using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GalriTia.Common.Encryption
{
	/// <summary>
	/// Encrypts short data (an API key) for a query string: AES-256-CBC, the key hashed from a shared
	/// passphrase, a random IV in front of the cipher text, all as URL-safe Base64 (- and _, no
	/// padding).
	/// </summary>
	public static class DataEncryptor
	{
		#region Fields

		private const string Passphrase = "GalriTia.Common.Encryption.DataEncryptor";

		#endregion

		#region Methods

		public static string Encrypt(string data)
		{
			using (Aes aes = Aes.Create())
			using (SHA256 sha = SHA256.Create())
			{
				aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(Passphrase));
				aes.GenerateIV();

				byte[] plain = Encoding.UTF8.GetBytes(data);
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
					return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
				}
			}
		}

		#endregion
	}
}
