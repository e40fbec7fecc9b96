using UnityEngine;
using System.Collections.Generic;
using Ionic.Zlib;

/// <summary>
/// Class scene builder.
/// </summary>
public class GlobalSceneBuilder
{
	static GlobalSceneBuilder instance;

	public List<SceneStructure.SceneItems> Worlds;

	/// <summary>
	/// A Resources path, given without a file extension.
	/// </summary>
	private string levelPath = "LevelRes/LevelsList";

	#region Singleton
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GlobalSceneBuilder Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = new GlobalSceneBuilder();
			}

			return instance; 
		}
	}

	#endregion

	/// <summary>
	/// Gets the world (level) list.
	/// </summary>
	/// <returns>The world list.</returns>
	public List<SceneStructure.SceneItems> getWorldList()
	{
		if (Worlds == null)
		{
			// Cached both here and in BaseSceneManager, so both hand out the same list instance.
			Worlds = BaseSceneManager.Instance.getWorldList(levelPath); 
		}

		return Worlds;
	}
}
