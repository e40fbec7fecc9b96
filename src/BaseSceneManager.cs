/*
 * Lazily creates one shared manager that reads a newline-separated text resource once and keeps
 * each line as the name of a SceneStructure.SceneItems entry in a cached list, which callers such
 * as GlobalSceneBuilder then reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Ionic.Zlib;

/// <summary>
/// Class BaseSceneManager.
/// </summary>
public class BaseSceneManager
{
	static BaseSceneManager instance;

	public List<SceneStructure.SceneItems> WorldNames;

	#region Singleton
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static BaseSceneManager Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new BaseSceneManager();
			}

			return instance; 
		}
	}

	#endregion
	/// <summary>
	/// Gets the world (level) list.
	/// </summary>
	/// <returns>The world list.</returns>
	/// <param name="levelPath">Level path.</param>
	public List<SceneStructure.SceneItems> getWorldList(string levelPath)
	{
		// Recuperer la liste des levels
		if (WorldNames == null)
		{
			// Resources.Load takes a path relative to a Resources folder, without file extension.
			TextAsset textAsset = (TextAsset)Resources.Load(levelPath, typeof(TextAsset));
			
			WorldNames = new List<SceneStructure.SceneItems>();
			// Splits on '\n' only, so "A\nB\n" gives "A", "B" and an empty last name, and Windows
			// line endings leave '\r' at the end of each name.
			string[] names = textAsset.text.Split("\n".ToCharArray());
			
			for (int i = 0; i < names.Length; i++)
			{
				
				SceneStructure.SceneItems newSI = new SceneStructure.SceneItems();
				newSI.name = names[i];
				WorldNames.Add(newSI);
			}
		}
		// Later calls return this cached list whatever levelPath they pass, because WorldNames is
		// only filled while it is null.
		return WorldNames;
	}

	/// <summary>
	/// Decodes the whole array as UTF-8; StringToUTF8ByteArray below is its inverse.
	/// </summary>
	private string UTF8ByteArrayToString(byte[] characters)
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		String constructedString = encoding.GetString(characters, 0, characters.Length);
		return (constructedString);
	}
	
	private byte[] StringToUTF8ByteArray(String pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

}
