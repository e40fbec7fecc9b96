/*
 * Static helpers shared by scripts: mapping a level number to its world, picking the object under
 * the mouse with a physics raycast, keeping running totals in PlayerPrefs, and zero-padding
 * numbers for display or tracking keys. Each counter pairs a public getter and adder with a
 * private setter over one PlayerPrefs key, so adding is always read, sum, write. The class itself
 * holds no state; everything lives in PlayerPrefs or Unity input.
 */
using System;
using UnityEngine;

public class Common
{
    public static int getWorldNumber(int LevelNum)
    {
        // Integer division groups levels into worlds: with LevelPerWorld(false) returning 10,
        // level 10 gives (9/10)+1 = 1 and level 11 gives (10/10)+1 = 2.
        return ((LevelNum - 1) / GlobalVariable.Instance.LevelPerWorld(false) + 1);
    }

    public static GameObject GetClickedItem(Camera camera)
    {
        // Reports a hit only on the frame the Fire1 button is released, so polling this every
        // frame yields at most one result per click.
        if (Input.GetButtonUp("Fire1"))
        {
            if (!camera.gameObject.active)
                return null;
            var mousePos = Input.mousePosition;
            // Positions outside this camera's viewport rectangle are ignored, so with several
            // cameras each one answers only for its own screen area.
            if (!camera.pixelRect.Contains(mousePos))
                return null;
            RaycastHit hit;
            var ray = camera.ScreenPointToRay(mousePos);
            if (Physics.Raycast(ray, out hit))
            {
                // Returns the object owning the first collider hit, which may be a child of the
                // object holding the game logic; GetClickedItemRoot returns the top of the
                // hierarchy instead.
                return hit.collider.gameObject;
            }
            return null;
        }
        return null;
    }
	
	    /// <summary>
	    /// Same raycast as GetClickedItem without the button and active-camera checks, so it
	    /// reports whatever is under the pointer on any frame.
	    /// </summary>
	    public static GameObject GetClickedItemOnMouse(Camera camera)
    {
            var mousePos = Input.mousePosition;
            if (!camera.pixelRect.Contains(mousePos))
                return null;
            RaycastHit hit;
            var ray = camera.ScreenPointToRay(mousePos);
            if (Physics.Raycast(ray, out hit))
            {
                return hit.collider.gameObject;
            }
            return null;
     }

    public static GameObject GetClickedItemRoot(Camera camera)
    {
        if (Input.GetButtonUp("Fire1"))
        {
            if (!camera.gameObject.active)
                return null;
            var mousePos = Input.mousePosition;
            if (!camera.pixelRect.Contains(mousePos))
                return null;
            RaycastHit hit;
            var ray = camera.ScreenPointToRay(mousePos);
            if (Physics.Raycast(ray, out hit))
            {
                return hit.transform.root.gameObject;
            }
            return null;
        }
        return null;
    }

    public static int getSentBubbleBlast()
    {
        // Missing keys read as 0, so a fresh install starts every counter at zero.
        return PlayerPrefs.GetInt("sentBubbleBLast", 0);
    }

    private static void setSentBubbleBlast(int num)
    {
        PlayerPrefs.SetInt("sentBubbleBLast", num);
    }

    public static void addSentBubbleBlast(int num)
    {
        // Read, add, write: the stored total grows by num, and a negative num lowers it.
        setSentBubbleBlast(getSentBubbleBlast() + num);
    }

    public static int getExplodedBomb()
    {
        return PlayerPrefs.GetInt("ExplodedBomb", 0);
    }

    private static void setExplodedBomb(int num)
    {
        PlayerPrefs.SetInt("ExplodedBomb", num);
    }

    public static void addExplodedBomb(int num)
    {
        setExplodedBomb(getExplodedBomb() + num);
    }

    public static int getBubbleFireInWater()
    {
        return PlayerPrefs.GetInt("BubbleFireInWater", 0);
    }

    private static void setBubbleFireInWater(int num)
    {
        PlayerPrefs.SetInt("BubbleFireInWater", num);
    }

    public static void addBubbleFireInWater(int num)
    {
        setBubbleFireInWater(getBubbleFireInWater() + num);
    }

    public static int getBubbleFireOnGround()
    {
        return PlayerPrefs.GetInt("BubbleFireOnGround", 0);
    }

    private static void setBubbleFireOnGround(int num)
    {
        PlayerPrefs.SetInt("BubbleFireOnGround", num);
    }

    public static void addBubbleFireOnGround(int num)
    {
        setBubbleFireOnGround(getBubbleFireOnGround() + num);
    }

    public static int getBubbleFireOnPalmTree()
    {
        return PlayerPrefs.GetInt("BubbleFireOnPalmTree", 0);
    }

    private static void setBubbleFireOnPalmTree(int num)
    {
        PlayerPrefs.SetInt("BubbleFireOnPalmTree", num);
    }

    public static void addBubbleFireOnPalmTree(int num)
    {
        setBubbleFireOnPalmTree(getBubbleFireOnPalmTree() + num);
    }

    public static int getEnemiesDied()
    {
        return PlayerPrefs.GetInt("EnemiesDied", 0);
    }

    private static void setEnemiesDied(int num)
    {
        PlayerPrefs.SetInt("EnemiesDied", num);
    }

    public static void addEnemiesDied(int num)
    {
        setEnemiesDied(getEnemiesDied() + num);
    }

    public static int getBubbleBlastSaved()
    {
        return PlayerPrefs.GetInt("BubbleBlastSaved", 0);
    }

    private static void setBubbleBlastSaved(int num)
    {
        PlayerPrefs.SetInt("BubbleBlastSaved", num);
    }

    public static void addBubbleBlastSaved(int num)
    {
        setBubbleBlastSaved(getBubbleBlastSaved() + num);
    }

    ///<summary>get state of the first launch</summary>
    public static bool firstLaunch()
    {
        // Returns true until setFirstLaunch has stored 1 under the same key.
        return PlayerPrefs.GetInt("firstlaunch", 0) == 0;
    }

    ///<summary>set state of the first launch</summary>
    public static void setFirstLaunch()
    {
        PlayerPrefs.SetInt("firstlaunch", 1);
    }

    /// <summary>
    /// return int value to string with format 000
    /// </summary>
    public static string int2String000(int num)
    {
        // Pads on the left to three characters: 7 gives "007" and 42 gives "042"; the number must
        // not have more than three characters.
        string zero = "000";
        string numString = "" + num;
        return zero.Substring(0, zero.Length - numString.Length) + numString;
    }

    /// <summary>
    /// return int value to string with format 0000
    /// </summary>
    public static string int2String0000(int num)
    {
        string zero = "0000";
        string numString = "" + num;
        return zero.Substring(0, zero.Length - numString.Length) + numString;
    }
}
