/*
 * Offers an XOR transform of a string using a shared static key, which restores the input when
 * applied twice, and an MD5 hex digest of a string's UTF-8 bytes.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class EncryptorDecryptor : MonoBehaviour {

	public static int key = 0;

	public EncryptorDecryptor() { }

	public static void SetKey(int newKey)
    {
		key = newKey;
	}

	public static string EncryptDecrypt(string textToEncrypt) {
		if (key == 0) {
			return "0";
		}
		var inSb = new StringBuilder(textToEncrypt);
		var outSb = new StringBuilder(textToEncrypt.Length);
		for (var i = 0; i < textToEncrypt.Length; i++) {
			var c = inSb[i];
			// The cast keeps the low 16 bits, so 'A' (65) ^ 7 gives 'F' (70).
			c = (char)(c ^ key);
			outSb.Append(c);
		}
		return outSb.ToString();
}


	 public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		// encrypt bytes
		var md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		// Convert the encrypted bytes back to a string (base 16)
		string hashString = "";
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Gives two lowercase hex digits per byte, so 10 becomes "0a".
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
