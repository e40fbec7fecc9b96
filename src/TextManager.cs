/*
 * Looks up localized strings from text assets that Resources loads from "Languages/". When the
 * lazy Instance property first creates its GameObject, the private constructor runs, picks a
 * language code from the system language and sets the file name to "string-" plus that code, which
 * the property then loads. LoadLanguage parses msgid/msgstr line pairs into a static Hashtable
 * shared by all callers, and GetText looks keys up in it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;

public class TextManager : MonoBehaviour {
	public string lang = "en";
	private static TextManager instance = null;

	private static string _filename = string.Empty;

	//Constructor
	private TextManager () { 
		switch (Application.systemLanguage) {
	
		case SystemLanguage.English:
			lang = "en";
			break;
		case SystemLanguage.French:
			lang = "fr";
			break;
		case SystemLanguage.Spanish:
			lang = "es";
			break;
		case SystemLanguage.Japanese:
			lang = "ja";
			break;
		case SystemLanguage.Chinese:
			lang = "zhcn";
			break;	
		case SystemLanguage.ChineseSimplified:
			lang = "zhcn";
			break;	
		case SystemLanguage.ChineseTraditional:
			lang = "zhcn";
			break;
		case SystemLanguage.Korean:
			lang = "ko";
			break;
		case SystemLanguage.Portuguese:
			lang = "ptbr";
			break;
		case SystemLanguage.Lithuanian:
			lang = "lt";
			break;
		case SystemLanguage.Italian:
			lang = "it";
			break;
		case SystemLanguage.Czech:
			lang = "cs";
			break;
		case SystemLanguage.German:
			lang = "de";
			break;
		case SystemLanguage.Polish:
			lang = "pl";
			break;
		case SystemLanguage.Norwegian:
			lang = "no";
			break;
		case SystemLanguage.Russian:
			lang = "ru";
			break;
		case SystemLanguage.SerboCroatian:
			lang = "sr";
			break;
		case SystemLanguage.Danish:
			lang = "da";
			break;
		case SystemLanguage.Romanian:
			lang = "ro";
			break;
		case SystemLanguage.Swedish:
			lang = "sv";
			break;
		case SystemLanguage.Turkish:
			lang = "tr";
			break;
		case SystemLanguage.Finnish:
			lang = "fi";
			break;
		case SystemLanguage.Indonesian:
			lang = "id";
			break;
		case SystemLanguage.Greek:
			lang = "el";
			break;
		default:
			lang = "en";
			break;
		}

		_filename = "string-" + lang;//出現在資源文件夾的文件名
	}

	public static string GetLang () {
		return Instance.lang;
	}

	private static TextManager Instance {
		get {
						
			if (instance == null) {
				GameObject gameObj = new GameObject ("Default TextManager");
				instance = gameObj.AddComponent (typeof(TextManager)) as TextManager;
				// if filename is specified before calling get function, load language file.
				if (_filename != string.Empty) {
					// LoadLanguage calls GetInstance again, but instance is already set by now, so
					// this does not recurse.
					LoadLanguage (_filename);
				}
			}
			return instance;
		}
	}
	//Singleton
	public static TextManager GetInstance(){
		
		return Instance;
	}
	
	
	private static Hashtable textTable;

	public static bool LoadLanguage(string filename) {
		_filename = filename;
		GetInstance();//For using coroutine. initialize instance

		if (filename == null) {
			textTable = null;
			return false;
		}

		// For example, a system language of French gives the asset "Languages/string-fr".
		string assetPath = "Languages/" + filename;

		TextAsset data = (TextAsset)Resources.Load(assetPath, typeof(TextAsset));
		// This returns without touching textTable, so a failed load leaves the previously loaded
		// language's entries in place.
		if (data == null) {
						return false;
		}

		// テキストデータ用テーブル初期化
		if (textTable == null) {
			textTable = new Hashtable();
		}
		textTable.Clear();

		// テキストデータをパース
		StringReader stringReader = new StringReader(data.text);
		string curID = null;
		string curMsg = null;
		string buf;
		// A pair is stored only when a following line that is neither msgid nor msgstr arrives,
		// such as a blank line. A repeated msgid makes Hashtable.Add throw.
		while ((buf = stringReader.ReadLine()) != null) {
			if (buf.StartsWith("msgid \"") == true) {
				// 識別ID
				curID = buf.Substring(7, buf.Length - 8);
			} else if (buf.StartsWith("msgstr \"") == true) {
				// メッセージ
				curMsg = buf.Substring(8, buf.Length - 9);
			} else if (curID != null && curMsg != null) {
				// テーブルに追加
				textTable.Add(curID, curMsg);
				curMsg = null;
				curID = null;
			}
		}
		stringReader.Close();

		return true;
	}

	public static string GetText(string key) {
		// 改行コードを明示的に指定
		if (key != null) {
			// Table keys hold the two characters backslash and n, so real newlines in the key are
			// converted to match them.
			key = key.Replace("\n", "\\n");
		}

		GetInstance();//For using coroutine. initialize instance

		if (key != null && textTable != null && textTable.ContainsKey(key)) {
			string data = (string)textTable[key];
			// An empty translation counts as missing, so the key is returned unchanged, as it is
			// for any key not in the table.
			if (data.Length > 0) {
				// 明示的に指定された改行コードを置換
				key = data.Replace("\\n", "\n");
			}
		}
		return key;
	}

}
