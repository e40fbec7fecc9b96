/*
 * Shows one enemy icon out of four kinds, each with an alive and a dead texture, by choosing which
 * texture's GameObject is active. setBadType hides all eight textures, records the kind and
 * redraws it in the current alive or dead state. deadMe and aliveMe then switch that kind between
 * its two textures. The isDead flag is the shared state: both switch methods return early when it
 * already matches, so a redraw must first invert the flag.
 */
using UnityEngine;

public class BBBadGUI : MonoBehaviour
{
    public GlobalEnums.enumBBBadType BBBadType;

    public UITexture SquareAlive;
    public UITexture SquareDead;
    
    public UITexture TriangleAlive;
    public UITexture TriangleDead;
    
    public UITexture SquareGlassAlive;
    public UITexture SquareGlassDead;
    
    public UITexture SquarePirateAlive;
    public UITexture SquarePirateDead;
   
    /// <summary>
    /// Starts true, so the first setBadType call draws the dead texture.
    /// </summary>
    public bool isDead = true;

    // Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Changes the kind while keeping the alive/dead state. Trace with isDead true: the flag is set
    /// false so deadMe does not return early, it shows the dead texture and sets the flag back to
    /// true. With isDead false the same round trip goes through aliveMe.
    /// </summary>
    public void setBadType(GlobalEnums.enumBBBadType type)
    {
        SquareAlive.gameObject.SetActive(false);
        SquareDead.gameObject.SetActive(false);
        TriangleAlive.gameObject.SetActive(false);
        TriangleDead.gameObject.SetActive(false);
        SquareGlassAlive.gameObject.SetActive(false);
        SquareGlassDead.gameObject.SetActive(false);
        SquarePirateAlive.gameObject.SetActive(false);
        SquarePirateDead.gameObject.SetActive(false);
        BBBadType = type;

        if (isDead)
        {
            isDead = false;
            deadMe();
        }
        else
        {
            isDead = true;
            aliveMe();
        }
    }
    public void deadMe()
    {
        // Already dead means nothing to redraw; setBadType clears the flag just before calling so
        // this check is passed.
        if (isDead)
            return;
        switch (BBBadType)
        {
            case GlobalEnums.enumBBBadType.Square:
                SquareAlive.gameObject.SetActive(false);
                SquareDead.gameObject.SetActive(true);
                
                break;
            case GlobalEnums.enumBBBadType.Triangle:
                TriangleAlive.gameObject.SetActive(false);
                TriangleDead.gameObject.SetActive(true);
                break;
            case GlobalEnums.enumBBBadType.SquareGlass:
                SquareGlassAlive.gameObject.SetActive(false);
                SquareGlassDead.gameObject.SetActive(true);
                break;
            case GlobalEnums.enumBBBadType.SquarePirate:
                SquarePirateAlive.gameObject.SetActive(false);
                SquarePirateDead.gameObject.SetActive(true);
                break;
        }
        // Set after the switch, so a kind outside the four cases still ends marked dead with no
        // texture shown.
        isDead = true;
    }

    public void aliveMe()
    {
        // Mirrors deadMe and returns when the icon is already alive.
        if (!isDead)
            return;
        switch (BBBadType)
        {
            case GlobalEnums.enumBBBadType.Square:
                SquareAlive.gameObject.SetActive(true);
                SquareDead.gameObject.SetActive(false);
                break;
            case GlobalEnums.enumBBBadType.Triangle:
                TriangleAlive.gameObject.SetActive(true);
                TriangleDead.gameObject.SetActive(false);
                break;
            case GlobalEnums.enumBBBadType.SquareGlass:
                SquareGlassAlive.gameObject.SetActive(true);
                SquareGlassDead.gameObject.SetActive(false);
                break;
            case GlobalEnums.enumBBBadType.SquarePirate:
                SquarePirateAlive.gameObject.SetActive(true);
                SquarePirateDead.gameObject.SetActive(false);
                break;
        }
        isDead = false;
    }
    

}
