/*
 * Game-wide enumerations for achievements, animation phases, API calls, buttons, panels, camera
 * positions and world settings. Most start at zero with None and number their other members
 * implicitly, so a member's value depends on its place in the list.
 */
namespace GlobalEnums
{
	/// <summary>
	/// Starts at LevelRetry 0 rather than None, so the default value is LevelRetry and
	/// PurchasedAllLevels is 11.
	/// </summary>
	public enum enumAchievement
	{
		LevelRetry=0,
        BubblesSent,
        BubblesInWater,
        BubblesOnGround,
        BubblesOnPalmTree,
        SavedBubbleBlast,
        EnemiesDied,
        ExplodedBombs,
        Finished1stWorld,
        FinishedLevelWithAmountOfBubbles,
        ClickedButton,
        PurchasedAllLevels,
	}
	
	/// <summary>
	/// Listed as a pause-then-unpause sequence, from PauseStart 1 through UnPaused 6.
	/// </summary>
	public enum enumAnimationPauseStep
	{
		None =0,
		PauseStart,
		PauseRunning,
		Paused,
		UnPauseStart,
		UnPauseRunning,
		UnPaused
	}
	
	public enum enumAnimationStartStep
	{
		None =0,
		Step1,
		Step2,
		Step3,
		Step4,
		End
	}

	/// <summary>
	/// No explicit zero member: levelsave is 0, so an unset enumApiType field reads as levelsave.
	/// </summary>
	public enum enumApiType
    {
        levelsave,
        submitLevel,
        fav,
        getValidationList,
        validation,
        getLastSharedLevels,
        getPopularLevels,
    }
	
	public enum enumBBBadType
	{
		None=0,
		Square,
		Triangle,
		SquareGlass,
		SquarePirate
	}
	
	public enum enumBtnCommunity
	{
		Last =0 ,
		Favor,
		Popular,
		Admin,
	}
	
	/// <summary>
	/// Values follow list position, so Save is 6 and SaveBtn 7; inserting a member shifts every
	/// later value.
	/// </summary>
	public enum enumButton{
		None=0
		,Play
		,Next
		,Retry
		,Pause
		,Resume
		,Save
        ,SaveBtn
		,Home
		,Back
		,Selectionner
		,DeleteItemSelect
		,SaveAs
		,Save_Yes
		,Save_No
		,NewLevel
		,LoadLevel
		,DeleteLevel
		,CloseFile
        ,ShareLevel
        ,showTools
        ,Community
        ,PlayMyLevel
        ,Sure_Yes_DelLevel
        ,Sure_No_DelLevel
        ,Share_Yes
        ,Share_No
        ,Del_fav
        ,Sure_Yes_DelFav
        ,Sure_No_DelFav
	};
	
	
	public enum enumButtonDirection{
		haut=0
		,droite
		,bas
		,gauche
	}
	
	public enum enumCameraPosition{
		face=0
		,droite
		,gauche
		,derriere
	};
	
	/// <summary>
	/// Like enumApiType, the zero member Connection is also the default value.
	/// </summary>
	public enum enumGPGSButton{
		Connection =0,
		Achievements,
		Leaderboard,
	}
	
	public enum enumGUICinematicButton{
		None=0
		,SkipCinematic
	}
	
	public enum enumGUIGameButton{
		None =0
		,SoundSwitch
		,Reload
		,PauseSwitch
		,BackHome
		,NextLevel
		,SkipLevelIntro
		,BackEditor
		,BackHomeEditor
        ,AddFav
        ,Refuse
        ,Validate
        ,BackLastPanelEditor
        ,BackInGame
        ,PlayGameRecorded
	}
	
	public enum enumGUIHomeButton{
		None =0
		,Facebook
		,Exit
		,GameCenter
		,Settings
		,BackHome
		,Share
		,WatchReplay
		,QuitYes
		,QuitNo
		,GPGSUI
		,GPGSClose
	}
	
	/// <summary>
	/// None at zero leaves Translation as 1 and Rotation as 2.
	/// </summary>
	public enum enumMovement{
		None=0
		,Translation
		,Rotation
	}
	
	public enum enumPanel{
		None =0
		,Editeur
		,choice
		,SelectIsland
		,SelectLevel
		,Dialog
		,File
        ,Community
	}
	
	public enum enumPauseButton{
		None =0
		,BackToHome
		,Resume
		,MoreGames
	}
	
	public enum enumPlayerAction{
		None =0
        ,Edit
        ,Play
        ,Admin
	}
	
	public enum enumTutoStep{
		None =0
		,Step1
		,Step2
	}
	
	public enum enumWorldDayCycle{
		None=0
		,Day
		,Night
	}
	
	public enum enumWorldType{
		None =0
		,Normal
		,Ice
		,Boat
	}
}
