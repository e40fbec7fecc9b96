/*
 * Persists game progress in PlayerPrefs: each level's record under "l" plus its number, each
 * world's record under "w" plus its number, the highest unlocked level, a restore flag and the
 * sound setting. A single lazily created instance serves all callers. setLevelStars and
 * setWorldStarsCount only raise star counts, and unlocking a level also pushes the highest level
 * to the cloud. Each write's flush flag decides whether PlayerPrefs.Save runs at once.
 */
using UnityEngine;
using WelnoVan;

public class PrefsManager {
	private int worldSaveCount=0;
	private int levelSaveCount=0;
		
	private static PrefsManager instance = null;
	public static PrefsManager Instance {
		get {
			if(instance==null)
			{
				instance = new PrefsManager();
				
				// On first access every world and level record is read and written back, so each
				// missing entry gets a stored default. With 3 worlds of 10 levels this covers
				// worlds 1–3 and levels 1–30, and the single Save below replaces per-write
				// flushes.
				for (int i=1; i<=GlobalVariable.Instance.WorldCountMax(false); i++) {
					instance.setWorldPref(instance.getWorldPref(i), false);
				}
				
				for (int i=1; i<GlobalVariable.Instance.WorldCountMax(false)*GlobalVariable.Instance.LevelPerWorld(false)+1; i++) {
					instance.setLevelPref(instance.getLevelPref(i), false);
				}
				PlayerPrefs.Save();
			}
			return instance;
		}
	}
	
	
	/// <summary>
	/// An absent key yields a new locked record with zero stars, not null.
	/// </summary>
	public LevelInfo getLevelPref(int LevelNum) {
		string tmpStr = PlayerPrefs.GetString("l"+LevelNum, string.Empty);
		if (tmpStr.Length>0) {
			var lv = new LevelInfo();
			lv.loadStringValue(tmpStr);
			return lv;
		}
		return new LevelInfo(){LevelNum=LevelNum, Stars=0, Unlocked = false};
	}
	
	public void setLevelPref(LevelInfo lv, bool flush) {
		PlayerPrefs.SetString("l"+lv.LevelNum, lv.getStringValue());
		if (flush) PlayerPrefs.Save();
		levelSaveCount++;
	}
	
	public void unlockLevel(int LevelNum, bool flush) {
		var lv = getLevelPref(LevelNum);
		if (lv==null) {
			lv = new LevelInfo();
			lv.LevelNum = LevelNum;
			lv.Stars = 0;
		}
		
		lv.Unlocked = true;

		// The highest level only moves up: unlocking level 5 when 12 is stored leaves 12.
		var lastLevel = PlayerPrefs.GetInt("llast", 0);
		if (lastLevel < LevelNum)
		{
			if(GlobalVariable.isDebug)
				Debug.Log("Save last level : " + LevelNum);
			PlayerPrefs.SetInt("llast", LevelNum);
		}
		else
		{
			if(GlobalVariable.isDebug)
				Debug.Log("DON'T Save last level : " + LevelNum);
		}
		
		// iCloudManager.Instance is set in that component's Awake, so one must exist in the scene.
		// The stored value is sent even when it did not change.
		iCloudManager.Instance.saveLastLevelToCloud(PlayerPrefs.GetInt("llast", -1000));
		
		setLevelPref(lv, flush);
	}

	public int getLastLevel()
	{
		return PlayerPrefs.GetInt("llast", 0);
	}

	
	public void setLevelStars(int LevelNum, int Stars, bool flush) {
		var lv = getLevelPref(LevelNum);
		if (lv==null) {
			lv = new LevelInfo();
			lv.LevelNum = LevelNum;
			lv.Unlocked = true;
		}
		
		// A stored 2 stars with a new result of 1 stays at 2, although the record is still
		// rewritten.
		if (Stars>lv.Stars) {
			lv.Stars = Stars;
		}
		
		setLevelPref(lv, flush);	
	}
	
	public WorldInfo getWorldPref(int WorldNum) {
		string tmpStr = PlayerPrefs.GetString("w"+WorldNum, string.Empty);
		if (tmpStr.Length>0) {
			var wl = new WorldInfo();
			wl.loadStringValue(tmpStr);
			return wl;
		}
		return new WorldInfo(){WorldNum=WorldNum, Stars=0, Unlocked = false};
	}
	
	public void setWorldPref(WorldInfo wl, bool flush) {
		PlayerPrefs.SetString("w"+wl.WorldNum, wl.getStringValue());
		if (flush) PlayerPrefs.Save();
		worldSaveCount++;
	}
	
	public void unlockWorld(int WorldNum, bool flush) {
		var wl = getWorldPref(WorldNum);
		if (wl==null) {
			wl = new WorldInfo();
			wl.WorldNum = WorldNum;
		}
		wl.Unlocked = true;
		setWorldPref(wl, flush);
	}
	
	public void lockWorld(int WorldNum, bool flush) {
		var wl = getWorldPref(WorldNum);
		if (wl==null) {
			wl = new WorldInfo();
			wl.WorldNum = WorldNum;
		}
		wl.Unlocked = false;
		setWorldPref(wl, flush);
	}
	
	public void setWorldStarsCount(int WorldNum, int Stars, bool flush) {
		var wl = getWorldPref(WorldNum);
		if (wl==null) {
			wl = new WorldInfo();
			wl.WorldNum = WorldNum;
			wl.Unlocked = false;
		}
		if (Stars>wl.Stars) {
			wl.Stars = Stars;
		}
		setWorldPref(wl, flush);
	}
	
	public void computeWorldStar(int WorldNum) {
		// With 10 levels per world, world 3 sums levels 21 to 30. The total passes through
		// setWorldStarsCount, which only raises the stored count, and the write is unflushed.
		int first = 1 + (WorldNum-1)*GlobalVariable.Instance.LevelPerWorld(false);
		int worldStars = 0;
		for (int i=first; i<first+GlobalVariable.Instance.LevelPerWorld(false); i++) {
			var l = getLevelPref(i);
			worldStars += l.Stars;
		}
		setWorldStarsCount(WorldNum, worldStars, false);
	}
	
	public static void save() {
		PlayerPrefs.Save();
	}
	
	public int getLastUnlockedWorld(bool forLevelSelection)
	{
		// World 1 is the floor, and the scan stops at the first locked world from 2 up. With
		// forLevelSelection, an unlocked world i counts only if the last level of world i-1 has
		// stars, otherwise i-1 is used. For example, with world 3 unlocked and level 20 at 0 stars
		// the result is 2, unless a later unlocked world passes the check.
		int returnWorld = 1;
		for (int i=2; i<GlobalVariable.Instance.WorldCountMax(false)+1; i++) {
			if (getWorldPref(i).Unlocked) {
				if(forLevelSelection)
				{
					if(GlobalVariable.isDebug) {
						Debug.Log((i-1)*GlobalVariable.Instance.LevelPerWorld(false));
						Debug.Log(getLevelPref((i-1)*GlobalVariable.Instance.LevelPerWorld(false)).Stars);
					}
					if (getLevelPref((i-1)*GlobalVariable.Instance.LevelPerWorld(false)).Stars>0) {
						returnWorld = i;
					}
					else
					{
						returnWorld = i-1;
					}
				}
				else
				{
					returnWorld = i;
				}
			}
			else {
				break;
			}
		}
		
		return returnWorld;
	}
	
	public void restoreAtNextStart()
	{
		PlayerPrefs.SetInt("restore", 1);
	}
	
	public void restoredAtStart()
	{
		PlayerPrefs.SetInt("restore", 0);
	}
	
	public bool isStartRestore()
	{
		return PlayerPrefs.GetInt("restore", 0) == 1;
	}
	
	public bool getSoundIsOn() {
		return (PlayerPrefs.GetInt("soundison", 1)==1);
	}
	
	public void setSoundIsOn(bool isOn) {    
		if (isOn) { PlayerPrefs.SetInt("soundison", 1);  } else { PlayerPrefs.SetInt("soundison", 0);  }
	}
	
}
