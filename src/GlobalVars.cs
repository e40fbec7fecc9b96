/*
 * Holds state shared across scenes in one lazily created plain C# instance: the API endpoint,
 * chosen world, level data and last player action, button and panel.
 */
using UnityEngine;

public class GlobalVars
{
    public string urlApi = "http://api.gamestudio.example/api/bbrescue.aspx";
    private static GlobalVars instance;
    public int indexWorld;
    public LevelNfo currentLevel;
    public LevelNfo tmp;
    public GlobalEnums.enumPlayerAction playerAction;
    public GlobalEnums.enumBtnCommunity lastBtnCommunityClicked;
    public GlobalEnums.enumPanel lastPanel;

    public static GlobalVars Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GlobalVars();
            }
            return instance;
        }
    }

    /// <summary>
    /// Clears only the level data and world index; the endpoint and the enum fields keep their
    /// values.
    /// </summary>
    public void reset()
    {
        currentLevel = null;
        tmp = null;
        indexWorld = 0;
    }
}
