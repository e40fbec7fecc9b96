/*
 * Turns game events into achievement and leaderboard calls for the Android game services plugin.
 * One shared instance keeps, for each family of incremental achievements, the last running total
 * it reported. InitAchievements seeds those totals once from the service's currentSteps, and
 * checkAchievement then turns each new total into a delta sent to every tier of the family.
 * One-shot achievements go through submitAchievement as a percentage, which PluginScript acts on
 * only at 100. Every id passes through androidIds before reaching PluginScript, so each id built
 * here must exist as a key there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script to get data from GooglePlayGamesManager or GameCenterManager to get/set Achievement
/// When initilaize the GooglePlayGamesManager will set these data
/// </summary>
public class GameCenterManager
{
	#region GameCenterManager Variables
	
	#region Achievements and Leaderboard counter
	
	/// <summary>
	/// Suffix appended to every achievement id. Only the empty string is ever assigned, which keeps
	/// the built ids equal to the androidIds keys; the dictionary indexer throws
	/// KeyNotFoundException for any other key.
	/// </summary>
	string fullVerStr = string.Empty;

    /// <summary>
    /// Last running total reported for each incremental family, shared by all tiers of that family.
    /// checkAchievement subtracts it from a new total to get the increment, then stores the new
    /// total.
    /// </summary>
    int BubbleBlastSentCounter = 0;
    int BubbleFireInWaterCounter = 0;
    int BubbleFireOnGroundCounter = 0;
    int BubbleFireOnPalmTreeCounter = 0;
    int ExplodedBombCounter = 0;
	/// <summary>
	/// Set once the service's progress has been copied in. After that, both Init and
	/// InitAchievements return at once.
	/// </summary>
	bool IsInitialize = false;
	int EnemyDied = 0;
	int BubbleBlastSaved = 0;
	
	#endregion
	
	#endregion
	
	public GameCenterManager()
	{
		fullVerStr = string.Empty;
	}
	
	/// <summary>
	/// Created on first access and then shared. The constructor is public, so other instances can
	/// be made, each with its own counters.
	/// </summary>
	static GameCenterManager instance = null;
	public static GameCenterManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameCenterManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Reads only incremental entries, and seeds each family from the id of its largest tier (for
	/// example the 10000 tier for bubbles sent), since all tiers of a family advance by the same
	/// deltas. Families with no matching id stay at zero. The flag is set even when nothing
	/// matched, so any later list is ignored.
	/// </summary>
	public void InitAchievements(List<AndroidPlugin.GameServices.Achievements.Achievement> data)
	{
		if(IsInitialize)
			return;
		
		for(int i = 0; i < data.Count; i++)
		{
			if(data[i].type == AndroidPlugin.GameServices.Achievements.Achievement.Type.Incremental)
			{
				Debug.Log(data[i].id + " - " + data[i].name + " - " + data[i].currentSteps);
				switch(data[i].id)
				{
				case "ACHIEVEMENT_ID_BubbleSent10000":
					BubbleBlastSentCounter = data[i].currentSteps;
					break;
				case "ACHIEVEMENT_ID_BlueBubbleInWater10000":
					BubbleFireInWaterCounter = data[i].currentSteps;
					break;
				case "ACHIEVEMENT_ID_BlueBubbleOnGround10000":
					BubbleFireOnGroundCounter = data[i].currentSteps;
					break;
				case "ACHIEVEMENT_ID_PalmTreeShoot10000":
					BubbleFireOnPalmTreeCounter = data[i].currentSteps;
					break;
				case "ACHIEVEMENT_ID_SavedBubbleBlast300":
					BubbleBlastSaved = data[i].currentSteps;
					break;
				case "ACHIEVEMENT_ID_EnemiesDied300":
					EnemyDied = data[i].currentSteps;
					break;
				case "ACHIEVEMENT_ID_ExplodedBombs200":
					ExplodedBombCounter = data[i].currentSteps;
					break;
					default:
						break;
				}
			}
		}
		
		IsInitialize = true;
	}

	/// <summary>
	/// Only asks the plugin to load achievements; the counters are filled when InitAchievements
	/// receives the loaded list. Once initialized, this does nothing, so the repeated calls
	/// PluginScript makes on resume stop triggering loads.
	/// </summary>
	public void Init()
	{
		if(IsInitialize)
			return;
		
		AndroidPlugin.GameServices.Achievements.load();
	}

    public void checkAchievement(GlobalEnums.enumAchievement type, int val)
    {
        // Zero means nothing to report. As a result, a counter can never be reset to zero through
        // this method, and ClickedButton needs val 1 or 2.
        if (val == 0) return;

        switch (type)
        {
            // val is compared with each tier's threshold: val 5 gives 50, 100 and 166 (clamped to
            // 100) percent, so the 5 and 3 tiers unlock.
            case GlobalEnums.enumAchievement.LevelRetry:
			{
				submitAchievement("com.renrivan.game.BubbleBlastRescue.LevelRetry10" + fullVerStr, val, 10);
				submitAchievement("com.renrivan.game.BubbleBlastRescue.LevelRetry5" + fullVerStr, val, 5);
				submitAchievement("com.renrivan.game.BubbleBlastRescue.LevelRetry3" + fullVerStr, val, 3);
            }
                break;
            // val is the new running total. All three tiers get the same delta because the counter
            // is updated only after the last call: counter 40 and val 55 send +15 to each tier and
            // leave 55. A val below the counter sends a negative increment. The counter is stored
            // here whether or not PluginScript actually sends the call.
            case GlobalEnums.enumAchievement.BubblesSent:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BubbleSent10000" + fullVerStr, val, 10000, BubbleBlastSentCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BubbleSent1000" + fullVerStr, val, 1000, BubbleBlastSentCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BubbleSent100" + fullVerStr, val, 100, BubbleBlastSentCounter);
				BubbleBlastSentCounter = val;
            }
                break;
            case GlobalEnums.enumAchievement.BubblesInWater:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BlueBubbleInWater10000" + fullVerStr, val, 10000, BubbleFireInWaterCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BlueBubbleInWater1000" + fullVerStr, val, 1000, BubbleFireInWaterCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BlueBubbleInWater100" + fullVerStr, val, 100, BubbleFireInWaterCounter);
				BubbleFireInWaterCounter = val;
            }
                break;
            case GlobalEnums.enumAchievement.BubblesOnGround:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BlueBubbleOnGround10000" + fullVerStr, val, 10000, BubbleFireOnGroundCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BlueBubbleOnGround1000" + fullVerStr, val, 1000, BubbleFireOnGroundCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.BlueBubbleOnGround100" + fullVerStr, val, 100, BubbleFireOnGroundCounter);
				BubbleFireOnGroundCounter = val;
            }
                break;
            case GlobalEnums.enumAchievement.BubblesOnPalmTree:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.PalmTreeShoot10000" + fullVerStr, val, 10000, BubbleFireOnPalmTreeCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.PalmTreeShoot1000" + fullVerStr, val, 1000, BubbleFireOnPalmTreeCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.PalmTreeShoot100" + fullVerStr, val, 100, BubbleFireOnPalmTreeCounter);
				BubbleFireOnPalmTreeCounter = val;
            }
                break;
            case GlobalEnums.enumAchievement.SavedBubbleBlast:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast300" + fullVerStr, val, 300, BubbleBlastSaved);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast200" + fullVerStr, val, 200, BubbleBlastSaved);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast100" + fullVerStr, val, 100, BubbleBlastSaved);
				BubbleBlastSaved = val;
            }
                break;
            case GlobalEnums.enumAchievement.EnemiesDied:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.EnemiesDied300" + fullVerStr, val, 300, EnemyDied);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.EnemiesDied200" + fullVerStr, val, 200, EnemyDied);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.EnemiesDied100" + fullVerStr, val, 100, EnemyDied);
				EnemyDied = val;
            }
                break;
            case GlobalEnums.enumAchievement.ExplodedBombs:
            {
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.ExplodedBombs200" + fullVerStr, val, 200, ExplodedBombCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.ExplodedBombs100" + fullVerStr, val, 100, ExplodedBombCounter);
				submitIncrementAchievement("com.renrivan.game.BubbleBlastRescue.ExplodedBombs10" + fullVerStr, val, 10, ExplodedBombCounter);
				ExplodedBombCounter = val;
            }
                break;
            // Skipped in the lite version. Otherwise val is measured against the level count of
            // one world, so the unlock comes only when val reaches that count.
            case GlobalEnums.enumAchievement.Finished1stWorld:
            {
                if (!MyInApp.Instance.isLiteVersion())
                {
					submitAchievement("com.renrivan.game.BubbleBlastRescue.FirstWorldFinished" + fullVerStr, val, GlobalVariable.Instance.LevelPerWorld(false));
                }
            }
                break;
            // Each tier unlocks once val reaches its number: val 120 unlocks the 100 and 50 tiers
            // but not the 200 tier.
            case GlobalEnums.enumAchievement.FinishedLevelWithAmountOfBubbles:
            {
				submitAchievement("com.renrivan.game.BubbleBlastRescue.LevelFinishedWith200Bubbles" + fullVerStr, val, 200);
				submitAchievement("com.renrivan.game.BubbleBlastRescue.LevelFinishedWith100Bubbles" + fullVerStr, val, 100);
				submitAchievement("com.renrivan.game.BubbleBlastRescue.LevelFinishedWith50Bubbles" + fullVerStr, val, 50);
            }
                break;
            // Here val selects a button instead of counting. Values 1 and 2 each unlock one
            // achievement at 1/1 = 100 percent; any other value does nothing.
            case GlobalEnums.enumAchievement.ClickedButton:
            {
                switch(val)
                {
                case 1:// FaceBook Achievement
				submitAchievement("com.renrivan.game.BubbleBlastRescue.FaceBookClicked" + fullVerStr, 1, 1);
                    break;
                case 2:// More Game Achievement
				submitAchievement("com.renrivan.game.BubbleBlastRescue.MoreGameClicked" + fullVerStr, 1, 1);
                    break;
                }
            }
                break;
            // Any nonzero val unlocks; the value itself is not used.
            case GlobalEnums.enumAchievement.PurchasedAllLevels:
            {
				submitAchievement("com.renrivan.game.BubbleBlastRescue.PurchasedAllLevels" + fullVerStr, 1, 1);
            }
                break;
        }
    }
	
	/// <summary>
	/// Maps the ids built in checkAchievement to the plugin's ids. The TotalStars entry is the
	/// leaderboard that submitScore posts to.
	/// </summary>
	Dictionary<string, string> androidIds = new Dictionary<string, string>() {
		{"com.renrivan.game.BubbleBlastRescue.LevelRetry10", "ACHIEVEMENT_ID_LevelRetry10"},
		{"com.renrivan.game.BubbleBlastRescue.LevelRetry5", "ACHIEVEMENT_ID_LevelRetry5"},
		{"com.renrivan.game.BubbleBlastRescue.LevelRetry3", "ACHIEVEMENT_ID_LevelRetry3"},
		{"com.renrivan.game.BubbleBlastRescue.BubbleSent10000", "ACHIEVEMENT_ID_BubbleSent10000"},
		{"com.renrivan.game.BubbleBlastRescue.BubbleSent1000", "ACHIEVEMENT_ID_BubbleSent1000"},
		{"com.renrivan.game.BubbleBlastRescue.BubbleSent100", "ACHIEVEMENT_ID_BubbleSent100"},
		{"com.renrivan.game.BubbleBlastRescue.BlueBubbleInWater10000", "ACHIEVEMENT_ID_BlueBubbleInWater10000"},
		{"com.renrivan.game.BubbleBlastRescue.BlueBubbleInWater1000", "ACHIEVEMENT_ID_BlueBubbleInWater1000"},
		{"com.renrivan.game.BubbleBlastRescue.BlueBubbleInWater100", "ACHIEVEMENT_ID_BlueBubbleInWater100"},
		{"com.renrivan.game.BubbleBlastRescue.BlueBubbleOnGround10000", "ACHIEVEMENT_ID_BlueBubbleOnGround10000"},
		{"com.renrivan.game.BubbleBlastRescue.BlueBubbleOnGround1000", "ACHIEVEMENT_ID_BlueBubbleOnGround1000"},
		{"com.renrivan.game.BubbleBlastRescue.BlueBubbleOnGround100", "ACHIEVEMENT_ID_BlueBubbleOnGround100"},
		{"com.renrivan.game.BubbleBlastRescue.PalmTreeShoot10000", "ACHIEVEMENT_ID_PalmTreeShoot10000"},
		{"com.renrivan.game.BubbleBlastRescue.PalmTreeShoot1000", "ACHIEVEMENT_ID_PalmTreeShoot1000"},
		{"com.renrivan.game.BubbleBlastRescue.PalmTreeShoot100", "ACHIEVEMENT_ID_PalmTreeShoot100"},
		{"com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast1000", "ACHIEVEMENT_ID_SavedBubbleBlast1000"},
		{"com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast300", "ACHIEVEMENT_ID_SavedBubbleBlast300"},
		{"com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast200", "ACHIEVEMENT_ID_SavedBubbleBlast200"},
		{"com.renrivan.game.BubbleBlastRescue.SavedBubbleBlast100", "ACHIEVEMENT_ID_SavedBubbleBlast100"},
		{"com.renrivan.game.BubbleBlastRescue.EnemiesDied300", "ACHIEVEMENT_ID_EnemiesDied300"},
		{"com.renrivan.game.BubbleBlastRescue.EnemiesDied200", "ACHIEVEMENT_ID_EnemiesDied200"},
		{"com.renrivan.game.BubbleBlastRescue.EnemiesDied100", "ACHIEVEMENT_ID_EnemiesDied100"},
		{"com.renrivan.game.BubbleBlastRescue.ExplodedBombs200", "ACHIEVEMENT_ID_ExplodedBombs200"},
		{"com.renrivan.game.BubbleBlastRescue.ExplodedBombs100", "ACHIEVEMENT_ID_ExplodedBombs100"},
		{"com.renrivan.game.BubbleBlastRescue.ExplodedBombs10", "ACHIEVEMENT_ID_ExplodedBombs10"},
		{"com.renrivan.game.BubbleBlastRescue.FirstWorldFinished", "ACHIEVEMENT_ID_FirstWorldFinished"},
		{"com.renrivan.game.BubbleBlastRescue.LevelFinishedWith200Bubbles", "ACHIEVEMENT_ID_LevelFinishedWith200Bubbles"},
		{"com.renrivan.game.BubbleBlastRescue.LevelFinishedWith100Bubbles", "ACHIEVEMENT_ID_LevelFinishedWith100Bubbles"},
		{"com.renrivan.game.BubbleBlastRescue.LevelFinishedWith50Bubbles", "ACHIEVEMENT_ID_LevelFinishedWith50Bubbles"},
		{"com.renrivan.game.BubbleBlastRescue.FaceBookClicked", "ACHIEVEMENT_ID_FaceBookClicked"},
		{"com.renrivan.game.BubbleBlastRescue.MoreGameClicked", "ACHIEVEMENT_ID_MoreGameClicked"},
		{"com.renrivan.game.BubbleBlastRescue.PurchasedAllLevels", "ACHIEVEMENT_ID_PurchasedAllLevels"},
		{"com.renrivan.game.BubbleBlastRescue.TotalStars", "LEADERBOARD_ID_TotalStars"}
	};

	/// <summary>
	/// Converts val/max to a percentage and passes it on. PluginScript unlocks only at 100, so a
	/// lower percentage sends nothing to the service.
	/// </summary>
	public void submitAchievement(string id, int val, int max)
	{
		PluginScript.Instance.submitAchievement(androidIds[id], getPercent(val, max));
	}

	/// <summary>
	/// Sends only the difference from the cached total; the caller updates that total afterwards.
	/// </summary>
	public void submitIncrementAchievement(string id, int val, int max, int current)
	{
		PluginScript.Instance.submitIncrementAchievement(androidIds[id], val - current);
	}

	public void submitScore(int val)
	{
		PluginScript.Instance.submitScore(androidIds["com.renrivan.game.BubbleBlastRescue.TotalStars"], val);
	}

	/// <summary>
	/// Float division, then truncation, clamped to 0..100. For example, val 3 and max 5 give 60;
	/// val 7 and max 5 give 140, clamped to 100; a negative val gives 0.
	/// </summary>
	public int getPercent(int val, int max)
	{
		return Mathf.Clamp((int)((((float)val)/max)*100), 0, 100);
	}
}
