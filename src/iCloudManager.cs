/*
 * Keeps seven gameplay counters, the highest unlocked level and the level and world progress in
 * step between PlayerPrefs and cloud storage reached through PluginScript. Incoming changes arrive
 * on PluginScript's CloudChange event as "key/value" strings. They are merged so the larger value
 * wins, with winning local counters written back to the cloud, and progress records are merged by
 * star count. Handlers are subscribed in Start and removed in OnDestroy, so PluginScript.Instance
 * must exist at both points.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System;

public class iCloudManager : MonoBehaviour {
	
	private bool send2Cloud;
	
	// Singleton accessors  
	private static iCloudManager instance = null;
	public static iCloudManager Instance {
		get {
			return instance;
		}
	}
	
	private void Awake() {
		// A second copy destroys itself and its GameObject, so Instance stays the first one
		// awakened.
		if(instance != null && instance != this) {
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	// Use this for initialization
	private void Start () {
		PluginScript.Instance.CloudChange += onCloudChange;
		PluginScript.Instance.CloudFinish += onCloudFinish;
	}

	private void OnDestroy () {
		PluginScript.Instance.CloudChange -= onCloudChange;
		PluginScript.Instance.CloudFinish -= onCloudFinish;
	}
	
	private IEnumerator hurryUpCloud() {
		yield return new WaitForSeconds(2f);
		// After two seconds this writes a random int from 1000 to 9999 under "hurryup", since
		// Random.Range excludes its upper bound.
		PluginScript.Instance.saveIntForCloud("hurryup", UnityEngine.Random.Range(1000,10000));
	}

	// Update is called once per frame
	private void Update () 
	{
	}
	/**
	 * e.g.
	 * 
	 * keyval = "ExplodedBomb/1"
	 * keyval = "llast/20"
	 */
	private void onCloudChange(string keyval) {
		// Splitting on '/' turns "llast/20" into key "llast" and value "20". Unlisted keys are
		// ignored, and int.Parse throws on a non-numeric value.
		string[] tmpVal = keyval.Split("/".ToCharArray());//key, value
		
		switch (tmpVal[0]) {
		case "sentBubbleBLast" :
			compareIntCloudToPrefAndSetValue("sentBubbleBLast", int.Parse(tmpVal[1]));
			break;
		case "ExplodedBomb" :
			compareIntCloudToPrefAndSetValue("ExplodedBomb", int.Parse(tmpVal[1]));
			break;
		case "BubbleFireInWater" :
			compareIntCloudToPrefAndSetValue("BubbleFireInWater", int.Parse(tmpVal[1]));
			break;
		case "BubbleFireOnGround" :
			compareIntCloudToPrefAndSetValue("BubbleFireOnGround", int.Parse(tmpVal[1]));
			break;
		case "BubbleFireOnPalmTree" :
			compareIntCloudToPrefAndSetValue("BubbleFireOnPalmTree", int.Parse(tmpVal[1]));
			break;
		case "BubbleBlastSaved" :
			compareIntCloudToPrefAndSetValue("BubbleBlastSaved", int.Parse(tmpVal[1]));
			break;
		case "EnemiesDied" :
			compareIntCloudToPrefAndSetValue("EnemiesDied", int.Parse(tmpVal[1]));
			break;
		case "LevelProgression" :
			loadLevelProgressFromCloud(tmpVal[1]);
			break;
		case "WorldProgression" :
			loadWorldProgressFromCloud(tmpVal[1]);
			break;
		case "llast":
			compareIntCloudToPrefAndSetValue("llast", int.Parse(tmpVal[1]));
			break;
		}
	}

	
	public string getLevelsCloudString() {
		StringBuilder sb = new StringBuilder();
		// Covers levels 1 to LevelPerWorld×WorldCountMax, one record per line with no trailing
		// newline. For example, 3 worlds of 10 levels gives 30 lines.
		int LevelCountMax = GlobalVariable.Instance.LevelPerWorld(true)*GlobalVariable.Instance.WorldCountMax(true);
		for (int i=0; i<LevelCountMax; i++) {
			var l = PrefsManager.Instance.getLevelPref(i+1);
			if (i>0) sb.Append ("\n");
			sb.Append(l.getStringValue());
		}
		return sb.ToString ();
	}
	public string getWorldsCloudString() {
		StringBuilder sb = new StringBuilder();
		int WorldEnd = GlobalVariable.Instance.WorldCountMax(true)+1;
		for (int i=1; i<WorldEnd; i++) {
			var w = PrefsManager.Instance.getWorldPref(i);
			if (i>1) sb.Append ("\n");
			sb.Append(w.getStringValue());
		}
		return sb.ToString ();
	}
	
	
	private void onCloudFinish() {
		// Pushes only when send2Cloud is set, and clears the flag either way, so one finish event
		// triggers at most one push.
		if (send2Cloud) {
			sendCloudValues();
		}
		send2Cloud = false;
	}
	
	public void sendCloudValues() {
		// Counters are read through Common, then both progression strings are rebuilt and sent.
		Instance.saveIntPrefToICloud("sentBubbleBLast", Common.getSentBubbleBlast());
		Instance.saveIntPrefToICloud("ExplodedBomb", Common.getExplodedBomb());
		Instance.saveIntPrefToICloud("BubbleFireInWater", Common.getBubbleFireInWater());
		Instance.saveIntPrefToICloud("BubbleFireOnGround", Common.getBubbleFireOnGround());
		Instance.saveIntPrefToICloud("BubbleFireOnPalmTree", Common.getBubbleFireOnPalmTree());
		Instance.saveIntPrefToICloud("BubbleBlastSaved", Common.getBubbleBlastSaved());
		Instance.saveIntPrefToICloud("EnemiesDied", Common.getEnemiesDied());
		
		Instance.saveLevelProgressionToCloud();
		Instance.saveWorldProgressionToCloud();
		}
		
	public void saveLastLevelToCloud(int level)
	{
		PluginScript.Instance.saveIntForCloud("llast", level);
	}
	
	public void saveStringPrefToICloud(string prefName, string prefValue) {
		PluginScript.Instance.saveStringForCloud(prefName, prefValue);
	}
	
	public void saveIntPrefToICloud(string prefName, int prefValue) {
		if (GlobalVariable.isDebug) Debug.Log("iCloud Save " + prefName + " : " + prefValue);
		PluginScript.Instance.saveIntForCloud(prefName, prefValue);
	}
	
	public void loadLevelProgressFromCloud(string levelsString) {
		string[] ls = levelsString.Split("\n".ToCharArray());
		for (int i=0; i<ls.Length; i++) {
			var cloudL = new LevelInfo();
			cloudL = cloudL.loadStringValue(ls[i]);
			// Local stars are raised only when the cloud has more: cloud level 4 with 3 stars
			// against 1 locally sets 3. In both branches a starred level unlocks the next one,
			// which also updates llast and sends it to the cloud.
			if (cloudL.Stars > PrefsManager.Instance.getLevelPref(cloudL.LevelNum).Stars) {
				PrefsManager.Instance.setLevelStars(cloudL.LevelNum, cloudL.Stars, true);
				if (cloudL.Stars>0) {
					PrefsManager.Instance.unlockLevel(cloudL.LevelNum+1, true);
				}
				
				if (GlobalVariable.isDebug) Debug.Log("Cloud, level progression better ! lvl : " + cloudL.LevelNum + " / Stars : " + cloudL.Stars);
			}
			else {
				if (GlobalVariable.isDebug) Debug.Log("On touche pas au level : " + cloudL.LevelNum);
				if (cloudL.Stars>0) {
					PrefsManager.Instance.unlockLevel(cloudL.LevelNum+1, true);
				}
			}
		}
	}
	
	public void loadWorldProgressFromCloud(string worldsString) {
		string[] ws = worldsString.Split("\n".ToCharArray());
		for (int i=0; i<ws.Length; i++) {
			var cloudW = new WorldInfo();
			cloudW = cloudW.loadStringValue(ws[i]);
			// A world with more stars in the cloud replaces the local record as parsed, including
			// its unlocked state; otherwise the local record is kept.
			if (cloudW.Stars > PrefsManager.Instance.getWorldPref(cloudW.WorldNum).Stars) {
				PrefsManager.Instance.setWorldPref(cloudW, true);
				if (GlobalVariable.isDebug) Debug.Log("Cloud, world progression better ! world : " + cloudW.WorldNum + " / Stars : " + cloudW.Stars);
			}
			else {
				if (GlobalVariable.isDebug) Debug.Log("On touche pas au World : " + cloudW.WorldNum);
			}
		}
	}
	
	public void saveLevelProgressionToCloud() {
		string allLevels = getLevelsCloudString();
		saveStringPrefToICloud("LevelProgression", allLevels);
	}
	
	public void saveWorldProgressionToCloud() {
		string allWorlds = getWorldsCloudString();
		saveStringPrefToICloud("WorldProgression", allWorlds);
	}
	
	private void compareIntCloudToPrefAndSetValue(string prefname, int cloudValue) {
		// -1000 marks a missing preference, so the cloud value is taken, and a lower local value
		// is also replaced. An equal or higher local value is sent back, so local 7 against cloud
		// 5 pushes 7. A stored -1000 is treated as missing.
		var tmpInt = PlayerPrefs.GetInt(prefname, -1000);
		if (tmpInt == -1000) {
			PlayerPrefs.SetInt(prefname, cloudValue);
			PlayerPrefs.Save();
			if (GlobalVariable.isDebug) Debug.Log("compareCloud | Never set (" + prefname + ") : " + tmpInt + " -> " + cloudValue);
		}
		else if (tmpInt < cloudValue) {
			PlayerPrefs.SetInt(prefname, cloudValue);
			PlayerPrefs.Save();
			if (GlobalVariable.isDebug) Debug.Log("compareCloud | tmpInt < cloudValue (" + prefname + ") : " + tmpInt + " < " + cloudValue);
		}
		else {
			saveIntPrefToICloud(prefname, tmpInt);
		}
	}
}
