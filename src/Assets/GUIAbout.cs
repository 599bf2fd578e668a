/*
 * Holds static values marked NonSerialized, among them three server addresses, and turns an email
 * and a product into a key code; trimming and lower-casing the email make " User@Host " and
 * "user@host" give the same code, and a null email throws.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[System.Serializable]
public class GUIAbout : MonoBehaviour {

	[System.NonSerialized]
	static public bool unlocked = false;
	[System.NonSerialized]
	static public bool unibill = false;
	[System.NonSerialized]
	static public AppStore appStore;
	[System.NonSerialized]
	static public bool coincharged = false;
	[System.NonSerialized]
	static public int koins = 0;
	[System.NonSerialized]
	static public string expiration = string.Empty;

	// The licence server's subscription, pay-per-play and machine-check addresses.
	[System.NonSerialized]
	static public string thesaddress = "http://www.cuesports.example/Licence/subscription.php";
	[System.NonSerialized]
	static public string thepaddress = "http://www.cuesports.example/Licence/payperplay.php";
	[System.NonSerialized]
	static public string themaddress = "http://www.cuesports.example/Licence/machine.php";

	// The key code of an email for a product: a one-way digest of both.
	static public string generatePassword(string email, string product){
		byte[] digest = SHA256.HashData(Encoding.UTF8.GetBytes(email.Trim().ToLower() + "/" + product));
		// Only the first 8 of the 32 SHA-256 digest bytes are kept, so the code is always 16
		// upper-case hex characters.
		return System.Convert.ToHexString(digest, 0, 8);
	}
}
