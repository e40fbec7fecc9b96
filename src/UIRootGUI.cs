/*
 * In-game HUD component that shows the current world-level label, passes pause and sound state on
 * to their button scripts, and builds a wrapped grid of enemy icons under the top-left panel.
 * loadBBBads creates one icon per tagged enemy body, grouped by type, and links each enemy to its
 * icon. killBBSquareGui then marks icons dead one at a time, so it needs loadBBBads to have run
 * first.
 */
using UnityEngine;
using System.Collections;


public class UIRootGUI : MonoBehaviour
{
	
	public UITexture TextureBB1;
	public UITexture TextureBB2;
	public UITexture TextureBB3;
	public UITexture TextureDeadBB1;
	public UITexture TextureDeadBB2;
	public UITexture TextureDeadBB3;
	public UILabel LabelCurrentLevel;
	public UIPanel PanelTop;
	public UIPanel PanelTopLeft;
	public UIPanel PanelTopRight;
	
	public GamePauseButton gamePauseButton;
	public GameSoundButton gameSoundButton;
	public GameObject gameReloadButton;
	public GameObject gameSkipLevelIntroButton;
	public GameObject prefabbbBadGUI;
	private int BadBubblesAtStart;
	/// <summary>
	/// Icon objects in placement order; created only by loadBBBads and scanned in that same order
	/// by killBBSquareGui.
	/// </summary>
	ArrayList bbBads;
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	
	/// <summary>
	/// Builds "world-level" text. For example, LevelToLoad 14 with LevelPerWorld returning 10 gives
	/// (13 % 10) + 1 = 4 within the world.
	/// </summary>
	public void setTxtLevel ()
	{
		// Leaves the label untouched in test-editor mode.
		if (GameManager.Instance.testEditor)
			return;
		
		if (!GameManager.Instance.isBuildingMode) {
			int levelInWorld = (GlobalVariable.Instance.LevelToLoad - 1) % GlobalVariable.Instance.LevelPerWorld (false) + 1;
			
			LabelCurrentLevel.text = Common.getWorldNumber (GlobalVariable.Instance.LevelToLoad) + "-" + levelInWorld;
		} else {
			LabelCurrentLevel.text = "BUILD";
		}
	}
	
	public void loadBBBads ()
	{
		BadBubblesAtStart = GameObject.FindGameObjectsWithTag ("BBEnemyBody").Length;
		
		// Both counters start at -1 so the first pre-increment gives slot 0. total is shared by
		// all four loops, so the types fill one continuous grid: squares, then triangles, glass,
		// then pirate. Bodies of any other type get no icon.
		int count = -1;
		int total = -1;
		
		bbBads = new ArrayList ();
		
		GameObject[] bubbles = GameObject.FindGameObjectsWithTag ("BBEnemyBody");
		
		
		// ECHELLE DE BBenemy Triangle/Square
		int slotByRow = 6;
		int space = 34;
		float myScale = 1.0f;
		int topSpace = -20;
		// With more than 12 enemies the grid switches to 12 per row at half scale and 18-unit
		// spacing.
		if (bubbles.Length > 12) {
			slotByRow = 12;
			space = 18;
			myScale = 0.5f;
			topSpace = -12;
		}
		
		for (int i = 0; i < BadBubblesAtStart; i++) {
			if (bubbles [i].GetComponent <BBCubeScript> ().bbBadType == GlobalEnums.enumBBBadType.Square) {
				total++;
				count++;
				// Wraps to column 0 whenever total reaches a multiple of slotByRow past the first
				// row. With 6 per row, total 6 gives count 0 and y = -20 - 1*34 = -54.
				if (total % slotByRow == 0 && (total > slotByRow - 1))
					count = 0;
				
				GameObject objGUI = Instantiate (prefabbbBadGUI);
				objGUI.transform.parent = this.PanelTopLeft.transform;
				// x steps by space per column from 27. y drops by space for each full row, using
				// integer division of total.
				objGUI.transform.localPosition = new Vector3 (space * count + 27, (float)(topSpace - (total / slotByRow) * space), 0);
				objGUI.transform.localScale = new Vector3 (myScale, myScale, myScale);
				// The suffix is the index in the bubbles array, not the position in bbBads.
				objGUI.name = "bbBad" + i;
				objGUI.GetComponent <BBBadGUI> ().setBadType (bubbles [i].GetComponent <BBCubeScript> ().bbBadType);
				// Links the enemy to its icon, keyed by the same bubbles index.
				bubbles [i].GetComponent <BBCubeScript> ().setBBBadID (i, objGUI.GetComponent <BBBadGUI> ());
				
				bbBads.Add (objGUI);		
			}
		}
		
		for (int i = 0; i < BadBubblesAtStart; i++) {
			if (bubbles [i].GetComponent <BBCubeScript> ().bbBadType == GlobalEnums.enumBBBadType.Triangle) {
				total++;
				count++;
				if (total % slotByRow == 0 && (total > slotByRow - 1))
					count = 0;
				
				
				GameObject objGUI = Instantiate (prefabbbBadGUI);
				objGUI.transform.parent = this.PanelTopLeft.transform;
				objGUI.transform.localPosition = new Vector3 (space * count + 27, (float)(topSpace - (total / slotByRow) * space), 0);
				objGUI.transform.localScale = new Vector3 (myScale, myScale, myScale);
				objGUI.name = "bbBad" + i;
				objGUI.GetComponent <BBBadGUI> ().setBadType (bubbles [i].GetComponent <BBCubeScript> ().bbBadType);
				bubbles [i].GetComponent <BBCubeScript> ().setBBBadID (i, objGUI.GetComponent <BBBadGUI> ());
				
				bbBads.Add (objGUI);		
			}
		}
		
		for (int i = 0; i < BadBubblesAtStart; i++) {
			if (bubbles [i].GetComponent <BBCubeScript> ().bbBadType == GlobalEnums.enumBBBadType.SquareGlass) {
				total++;
				count++;
				if (total % slotByRow == 0 && (total > slotByRow - 1))
					count = 0;
				
				
				GameObject objGUI = Instantiate (prefabbbBadGUI);
				objGUI.transform.parent = this.PanelTopLeft.transform;
				objGUI.transform.localPosition = new Vector3 (space * count + 27, (float)(topSpace - (total / slotByRow) * space), 0);
				objGUI.transform.localScale = new Vector3 (myScale, myScale, myScale);
				objGUI.name = "bbBad" + i;
				objGUI.GetComponent <BBBadGUI> ().setBadType (bubbles [i].GetComponent <BBCubeScript> ().bbBadType);
				bubbles [i].GetComponent <BBCubeScript> ().setBBBadID (i, objGUI.GetComponent <BBBadGUI> ());
				
				bbBads.Add (objGUI);		
			}
		}
		for (int i = 0; i < BadBubblesAtStart; i++) {
			if (bubbles [i].GetComponent <BBCubeScript> ().bbBadType == GlobalEnums.enumBBBadType.SquarePirate) {
				total++;
				count++;
				if (total % slotByRow == 0 && (total > slotByRow - 1))
					count = 0;
				
				
				GameObject objGUI = Instantiate (prefabbbBadGUI);
				objGUI.transform.parent = this.PanelTopLeft.transform;
				objGUI.transform.localPosition = new Vector3 (space * count + 27, (float)(topSpace - (total / slotByRow) * space), 0);
				objGUI.transform.localScale = new Vector3 (myScale, myScale, myScale);
				objGUI.name = "bbBad" + i;
				objGUI.GetComponent <BBBadGUI> ().setBadType (bubbles [i].GetComponent <BBCubeScript> ().bbBadType);
				bubbles [i].GetComponent <BBCubeScript> ().setBBBadID (i, objGUI.GetComponent <BBBadGUI> ());
				
				bbBads.Add (objGUI);		
			}
		}
	}
	
	/// <summary>
	/// Kills the first icon, in placement order, that is still alive and of the given type, then
	/// stops. If no icon matches, nothing changes.
	/// </summary>
	public void killBBSquareGui (GlobalEnums.enumBBBadType type)
	{
		for (int i = 0; i < bbBads.Count; i++) {
			BBBadGUI bbG = ((GameObject)bbBads [i]).GetComponent <BBBadGUI> ();
			if (!bbG.isDead && bbG.BBBadType == type) {
				bbG.deadMe ();
				return;
			}
		}
	}
	
	/// <summary>
	/// Only forwards to the pause button script. setSoundImage does the same for sound.
	/// </summary>
	public void setPauseImage (bool Pause)
	{
		this.gamePauseButton.setPauseImage (Pause);
	}
	
	public void setSoundImage (bool SoundIsOn)
	{
		this.gameSoundButton.setSoundImage (SoundIsOn);
	}
}
