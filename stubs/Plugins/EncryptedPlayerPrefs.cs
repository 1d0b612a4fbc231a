// A small replacement of the EncryptedPlayerPrefs plug-in, written from the game's calls (not the
// plug-in's source): values are kept in PlayerPrefs in an encoded form (Base64 of the text) under a
// hashed key (MD5 of the key), and read back through the same encoding.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	static string HashKey(string key)
	{
		byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(key));
		return Convert.ToHexString(h).ToLowerInvariant();
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? "")));
	}

	/// <summary>The stored text, or defaultValue when the key is missing or its value is not in the encoded form.</summary>
	public static string GetString(string key, string defaultValue)
	{
		string k = HashKey(key);
		if (!PlayerPrefs.HasKey(k)) return defaultValue;
		try { return Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(k))); }
		catch (FormatException) { return defaultValue; }
	}

	public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

	public static int GetInt(string key, int defaultValue)
	{
		int v;
		return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
	}

	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(HashKey(key)); }
}
