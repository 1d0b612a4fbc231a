using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 (CBC, PKCS7) over the text the game exchanges with its server. The key is the SHA-256 of the key
/// string's UTF-8 bytes; each cipher text is Base64 of a random 16-byte IV followed by the encrypted UTF-8 bytes.
/// </summary>
public class Crypt
{
	private byte[] m_key;

	public Crypt(string key)
	{
		using (SHA256 sha = SHA256.Create())
			m_key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
	}

	public string AESEncrypt256(string plain)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			aes.GenerateIV();
			byte[] body = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
			byte[] all = new byte[aes.IV.Length + body.Length];
			Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
			Buffer.BlockCopy(body, 0, all, aes.IV.Length, body.Length);
			return Convert.ToBase64String(all);
		}
	}

	public string AESDecrypt256(string cipher)
	{
		byte[] all = Convert.FromBase64String(cipher.Trim());
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			byte[] iv = new byte[16];
			Buffer.BlockCopy(all, 0, iv, 0, 16);
			return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv));
		}
	}
}
