/*
 * Holds game-wide settings and helpers behind one lazily created instance: world, level and star
 * limits that switch between two sets of constants based on MyInApp's lite-version check, the
 * scene and level to load next, and a sound dispatcher that forwards enum values to AudioScript by
 * message name. Static helpers also create and persist a random seven-digit key in PlayerPrefs,
 * convert strings to and from Base64, and XOR a string against a key into four-digit decimal
 * groups and back. The Instance getter must run before WorldList is read, since it fills that list
 * from GlobalSceneBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class GlobalVariable
{
	public enum enumSceneToLoad { 
		Home,
		LevelSelector,
		Game,
		Cinematic001
	};
	public static bool isDebug=false;

	//Full Version
	private const int FullWorldCountMax = 9;
	private const int FullLevelPerWorld = 50;
	private const int FullStarsCountMaxPerWorld = 150;
	private const int FullStarsToUnlockNextWorld = 120;

	//Lite Version
	private const int LiteWorldCountMax = 45;
	private const int LiteLevelPerWorld = 10;
	private const int LiteStarsCountMaxPerWorld = 30;
	private const int LiteStarsToUnlockNextWorld = 20;

	public bool SaveLevelsInRessources = false;
	public bool AutoScreenShot = false;

	public enumSceneToLoad SceneToLoad = enumSceneToLoad.Home;


    /// <summary>
    /// When forCloud is true the full values are returned even on the lite version, so cloud data
    /// is always sized for 9 worlds of 50 levels.
    /// </summary>
    public int WorldCountMax(bool forCloud)
    {
        if (MyInApp.Instance.isLiteVersion() && !forCloud)
            return LiteWorldCountMax;

        return FullWorldCountMax;
    }

    public int LevelPerWorld(bool forCloud)
    {
        if (MyInApp.Instance.isLiteVersion() && !forCloud)
            return LiteLevelPerWorld;

        return FullLevelPerWorld;

    }

    /// <summary>
    /// Unlike the two methods above, this takes no forCloud flag and always follows the
    /// lite-version check.
    /// </summary>
    public int StarsCountMaxPerWorld()
    {
        if (MyInApp.Instance.isLiteVersion())
            return LiteStarsCountMaxPerWorld;

        return FullStarsCountMaxPerWorld;

    }

    public int StarsToUnlockNextWorld()
    {
        if (MyInApp.Instance.isLiteVersion())
            return LiteStarsToUnlockNextWorld;

        return FullStarsToUnlockNextWorld;
    }

	public int InternCurrentLevelSceneIndex = 5;

	/// <summary>
	/// Starts at -1 until a level is chosen and stored here.
	/// </summary>
	public int LevelToLoad = -1;

	public bool SoundIsOn = true;

	public float LastDeltaTime = 0.02f;

    public bool AnimationIsRunning = false;

	public
	List<SceneStructure.SceneItems> WorldList;


	private static GlobalVariable instance;


	/// <summary>
	/// Creates the instance on first access and then fills WorldList from GlobalSceneBuilder; later
	/// calls return the same object without refreshing the list.
	/// </summary>
	public static GlobalVariable Instance 
	{ 
		get 
		{
			if (instance == null) 
			{
				instance = new GlobalVariable ();
				instance.WorldList = GlobalSceneBuilder.Instance.getWorldList();
			}
			return instance; 
		}
	}


	public enum enumSounds { beastSound,boingSound,bottlebreakSound,cannonSound,crateSound,cryingSound,fallingSound,giftboxSound,
							 metalbongSound,ouchSound,seaSound,slapSound,splashSound,splashminiSound,stoneSound,surpriseSound,swingSound,
							 woodblonkSound,woohooSound,woohoo2Sound,youpiSound,star1Sound,star2Sound,star3Sound, ambiance, goodjob, gameover, levelIntro
	}



    /// <summary>
    /// Filled in the constructor with 14 fixed name strings, in a non-generic ArrayList, so lookups
    /// compare boxed objects.
    /// </summary>
    public ArrayList BBBombExplosionItemList;

    public GlobalVariable()
    {
        BBBombExplosionItemList = new ArrayList();

        BBBombExplosionItemList.Add("BBBody");
        BBBombExplosionItemList.Add("CubeBody");
        BBBombExplosionItemList.Add("CubeBodyIce");
        BBBombExplosionItemList.Add("Crate");
        BBBombExplosionItemList.Add("Gift");
        BBBombExplosionItemList.Add("Rock");
        BBBombExplosionItemList.Add("Barrel");
        BBBombExplosionItemList.Add("BBBodyInCage");
        BBBombExplosionItemList.Add("BBBodyBomb");
        BBBombExplosionItemList.Add("ExplosedCube");
        BBBombExplosionItemList.Add("CubeBreaked");
        BBBombExplosionItemList.Add("GiftBox");
        BBBombExplosionItemList.Add("Plank");
        BBBombExplosionItemList.Add("BoxCage");
    }


	/// <summary>
	/// Each case sends "Play" plus the enum member's name to AudioScript.Instance;
	/// DontRequireReceiver means a missing method is silently ignored instead of logging an error.
	/// </summary>
	public static void playSound(enumSounds soundName)
	{
		switch(soundName)
		{
				case enumSounds.beastSound: 			AudioScript.Instance.SendMessage("PlaybeastSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.boingSound: 			AudioScript.Instance.SendMessage("PlayboingSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.bottlebreakSound: 		AudioScript.Instance.SendMessage("PlaybottlebreakSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.cannonSound: 			AudioScript.Instance.SendMessage("PlaycannonSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.crateSound: 			AudioScript.Instance.SendMessage("PlaycrateSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.cryingSound: 			AudioScript.Instance.SendMessage("PlaycryingSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.fallingSound: 			AudioScript.Instance.SendMessage("PlayfallingSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.giftboxSound: 			AudioScript.Instance.SendMessage("PlaygiftboxSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.metalbongSound: 		AudioScript.Instance.SendMessage("PlaymetalbongSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.ouchSound: 				AudioScript.Instance.SendMessage("PlayouchSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.seaSound: 				AudioScript.Instance.SendMessage("PlayseaSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.slapSound: 				AudioScript.Instance.SendMessage("PlayslapSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.splashSound: 			AudioScript.Instance.SendMessage("PlaysplashSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.splashminiSound: 		AudioScript.Instance.SendMessage("PlaysplashminiSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.stoneSound: 			AudioScript.Instance.SendMessage("PlaystoneSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.surpriseSound: 			AudioScript.Instance.SendMessage("PlaysurpriseSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.swingSound: 			AudioScript.Instance.SendMessage("PlayswingSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.woodblonkSound: 		AudioScript.Instance.SendMessage("PlaywoodblonkSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.woohooSound: 			AudioScript.Instance.SendMessage("PlaywoohooSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.woohoo2Sound: 			AudioScript.Instance.SendMessage("Playwoohoo2Sound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.youpiSound: 			AudioScript.Instance.SendMessage("PlayyoupiSound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.star1Sound:				AudioScript.Instance.SendMessage("Playstar1Sound", SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.star2Sound: 			AudioScript.Instance.SendMessage("Playstar2Sound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.star3Sound: 			AudioScript.Instance.SendMessage("Playstar3Sound",SendMessageOptions.DontRequireReceiver);
        												break;
				case enumSounds.ambiance:				AudioScript.Instance.SendMessage("Playambiance",SendMessageOptions.DontRequireReceiver);break;
				case enumSounds.goodjob:				AudioScript.Instance.SendMessage("Playgoodjob",SendMessageOptions.DontRequireReceiver);break;
				case enumSounds.gameover:				AudioScript.Instance.SendMessage("Playgameover",SendMessageOptions.DontRequireReceiver);break;
				case enumSounds.levelIntro:				AudioScript.Instance.SendMessage("PlaylevelIntro",SendMessageOptions.DontRequireReceiver);break;
		}
	}


	/// <summary>
	/// Returns the stored key if one exists, otherwise creates and saves one so every later call
	/// returns the same value.
	/// </summary>
	public static string getMagicKey()
	{
		string magicKey = PlayerPrefs.GetString("sesame",string.Empty);

		if (magicKey==string.Empty)
		{
			byte[] randomBytes = new byte[4];
			new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(randomBytes);
			// The unsigned random value modulo 1000000 is 0 to 999999, and adding 1000000 gives
			// 1000000 to 1999999, always seven digits; for example 1234567890 becomes 567890 and
			// then "1567890".
			magicKey = (1000000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 1000000)).ToString();
			PlayerPrefs.SetString("sesame",magicKey);
			PlayerPrefs.Save();
		}
		
		return magicKey;
	}

	/// <summary>
	/// Only UnityException is caught and rewrapped; exceptions from UTF-8 or Base64 conversion pass
	/// through unchanged.
	/// </summary>
	public static string base64Encode(string data)
	{
		try
		{
			byte[] byteArray = new byte[data.Length];
			byteArray = System.Text.Encoding.UTF8.GetBytes(data);
			string retour = System.Convert.ToBase64String (byteArray);
			return retour;
		}
		catch (UnityException ee)
		{
			throw new UnityException("Error in base64Encode" + ee.Message);
		}
	}
	
	public static string base64Decode(string data)
	{
		try
		{
			System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
			System.Text.Decoder utf8Decode = encoder.GetDecoder();
			
			// Base64 text becomes raw bytes, then the decoder counts the characters before filling
			// an array of exactly that size.
			byte[] todecode_byte = System.Convert.FromBase64String(data);
			int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
			char[] decoded_char = new char[charCount];
			utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
			string result = new String(decoded_char);
			return result;
		}
		catch(UnityException ee)
		{
			throw new UnityException("Error in base64Decode" + ee.Message);
		}
	}


	/// <summary>
	/// Maps one Base64 character to its 6-bit value: 'A'–'Z' give 0–25, 'a'–'z' give 26–51, '0'–'9'
	/// give 52–61; for example 'c' is 99 − 97 + 26 = 28. Padding and any other character give 0.
	/// </summary>
	static int decode(char c) 
	{
		if (c >= 'A' && c <= 'Z')
		{
			return ((int) c) - 65;
		}
		else if (c >= 'a' && c <= 'z')  
		{
			return ((int) c) - 97 + 26;
		}
		else if (c >= '0' && c <= '9') 
		{
			return ((int) c) - 48 + 26 + 26;
		}
		else 
		{
			switch (c) {
			case '+': return 62;
			case '/': return 63;
			case '=': return 0; // padding
			default:
				return 0;
			}
		}
	}
	
	/// <summary>
	/// XORs each character with the key character at the same position, wrapping the key, and
	/// writes the result as four decimal digits. For example, 'A' (65) XOR '1' (49) is 112, giving
	/// "0112". An empty key makes the modulo throw DivideByZeroException.
	/// </summary>
	public static string Encrypt(string strIn, string strKey)
	{
		string value = string.Empty;
		
		for (int x = 0; x < strIn.Length; x++)
			value += string.Format("{0:0000}", (int)(strIn[x] ^ strKey[x % strKey.Length]));
		
		return value;
	}

	/// <summary>
	/// Reverses Encrypt by reading four digits at a time; the group index x / 4 picks the same key
	/// character used when encrypting, so the input length must be a multiple of four and the key
	/// must match.
	/// </summary>
	public static string Decrypt(string strIn, string strKey)
	{
		string value = string.Empty;
		
		for (int x = 0; x < strIn.Length; x += 4)
			value += (char)(Convert.ToByte(strIn.Substring(x, 4)) ^ strKey[(x / 4) % strKey.Length]);
		
		return value;
	}


}
