using System;
using System.Security.Cryptography;
using System.Text;

namespace OBNONO.Security
{
	/// <summary>
	/// Encrypts text with AES-GCM under a key derived from a shared secret (PBKDF2, SHA-256, random
	/// salt) and a random nonce, as base64 of salt, nonce, tag and cipher text. Decrypting with
	/// another secret or broken text throws.
	/// </summary>
	public static class Crypto
	{
		const int SaltSize = 16;
		const int NonceSize = 12;
		const int TagSize = 16;
		const int KeySize = 32;
		const int Iterations = 100000;

		public static string EncryptStringAES(string plainText, string sharedSecret)
		{
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			byte[] data = new byte[SaltSize + NonceSize + TagSize + plain.Length];
			Span<byte> salt = data.AsSpan(0, SaltSize);
			Span<byte> nonce = data.AsSpan(SaltSize, NonceSize);
			RandomNumberGenerator.Fill(salt);
			RandomNumberGenerator.Fill(nonce);
			using (AesGcm aes = new AesGcm(DeriveKey(sharedSecret, salt), TagSize))
			{
				aes.Encrypt(nonce, plain, data.AsSpan(SaltSize + NonceSize + TagSize), data.AsSpan(SaltSize + NonceSize, TagSize));
			}
			return Convert.ToBase64String(data);
		}

		public static string DecryptStringAES(string cipherText, string sharedSecret)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			if (data.Length < SaltSize + NonceSize + TagSize)
			{
				throw new CryptographicException("The cipher text is too short.");
			}
			byte[] plain = new byte[data.Length - SaltSize - NonceSize - TagSize];
			using (AesGcm aes = new AesGcm(DeriveKey(sharedSecret, data.AsSpan(0, SaltSize)), TagSize))
			{
				aes.Decrypt(data.AsSpan(SaltSize, NonceSize), data.AsSpan(SaltSize + NonceSize + TagSize), data.AsSpan(SaltSize + NonceSize, TagSize), plain);
			}
			return Encoding.UTF8.GetString(plain);
		}

		static byte[] DeriveKey(string sharedSecret, ReadOnlySpan<byte> salt)
		{
			return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(sharedSecret), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
		}
	}
}
