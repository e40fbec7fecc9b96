/*
 * Stores values in PlayerPrefs with both the preference name and its value encrypted. Text is
 * UTF-8 encoded, encrypted with Rijndael in ECB mode with PKCS7 padding, then Base64 encoded. The
 * key is made from a fresh GUID on first use, kept in PlayerPrefs and cached in a static field.
 * Encryption with a fixed key gives the same output for the same input, so an encrypted name can
 * be recomputed to look up its entry.
 */
using System;
using System.Text;
using System.Timers;
using System.Security.Cryptography;
using UnityEngine;

public class SecurePrefs {
	
	private static string _key = string.Empty;
	
	static string getKey() {
		if (string.IsNullOrEmpty(_key)) {
			_key = PlayerPrefs.GetString ("5ffdsp%*$dv+$",string.Empty);
			if(string.IsNullOrEmpty(_key))
			{
				// A GUID without dashes has 32 hex characters, which gives a 32-byte UTF-8 key and
				// so a 256-bit cipher key.
				_key = System.Guid.NewGuid().ToString().Replace( "-", string.Empty ).Substring( 0, 32 );
				PlayerPrefs.SetString ("5ffdsp%*$dv+$", _key);
				PlayerPrefs.Save();
			}
		}
		return _key;
	}
	
	/// <summary>
	/// Clearing the cache makes the key get read again from PlayerPrefs, or generated and stored if
	/// it is absent.
	/// </summary>
	public static void reloadKey() {
		_key = string.Empty;
		getKey();
	}

	public static bool HasKey(string param) {
		return PlayerPrefs.HasKey (Encrypt(param));
	}

	public static void deleteKey(string param) {
		PlayerPrefs.DeleteKey (Encrypt(param));
	}

	public static string GetString(string param) {
		return GetString (param, string.Empty);
	}
	
	public static string GetString(string param, string defaultValue) {
		var tmp1 = Encrypt (param);
		var tmp2 = PlayerPrefs.GetString (tmp1, defaultValue);
		// A stored text equal to the default, or an empty one, returns the default without
		// decrypting.
		if (tmp2==defaultValue || string.IsNullOrEmpty (tmp2)) return defaultValue;
		return Decrypt (tmp2);
	}
	
	public static string RAWGetString(string param) {
		return RAWGetString (param, string.Empty);
	}
	
	public static string RAWGetString(string param, string defaultValue) {
		var tmp1 = Encrypt (param);
		var tmp2 = PlayerPrefs.GetString (tmp1, defaultValue);
		// Returns the stored Base64 ciphertext without decrypting it.
		if (tmp2==defaultValue) return defaultValue;
		return tmp2;
	}
	
	public static void SetString(string param, string text) {
		PlayerPrefs.SetString(Encrypt(param), Encrypt(text));
		PlayerPrefs.Save();
	}

	public static int GetInt(string param) {
		return GetInt (param,0);
	}
	
	public static int GetInt(string param, int defaultValue) {
		var tmp1 = Encrypt (param);
		var tmp2 = PlayerPrefs.GetString (tmp1, (""+defaultValue));
		// Ints are stored as encrypted decimal strings, and int.Parse throws if the decrypted text
		// is not a number.
		if (tmp2==(""+defaultValue) || string.IsNullOrEmpty (tmp2)) return defaultValue;
		return int.Parse (Decrypt (tmp2));
	}

	public static void SetInt(string param, int num) {
		PlayerPrefs.SetString(Encrypt(param), Encrypt((""+num)));
		PlayerPrefs.Save();
	}

	public static string Encrypt(string toEncrypt) {
			var keyArray = UTF8Encoding.UTF8.GetBytes(getKey());
			var toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

			var rDel = new RijndaelManaged
			{
				Key = keyArray,
				Mode = CipherMode.ECB,
				Padding = PaddingMode.PKCS7
			};
			
			var cTransform = rDel.CreateEncryptor();
			var resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			
			return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	
	
	public static string Decrypt(string toDecrypt) {
			if(string.IsNullOrEmpty (toDecrypt)) return toDecrypt;
			
			var keyArray = UTF8Encoding.UTF8.GetBytes(getKey());
			var toDecryptArray = Convert.FromBase64String(toDecrypt);

			var rDel = new RijndaelManaged
			{
				Key = keyArray,
				Mode = CipherMode.ECB,
				Padding = PaddingMode.PKCS7
			};
			ICryptoTransform cTransform = rDel.CreateDecryptor();
			var resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
			
			return UTF8Encoding.UTF8.GetString(resultArray);
	}

}
