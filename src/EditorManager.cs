/*
 * Runs the level editor scene. On start it calls PluginScript's hidePub, marks the player action
 * as Edit, and builds the level either from saved level text or, when no level is stored, from a
 * world background plus three cages. Other scripts call the public methods to switch between
 * rotation and translation mode, whose button textures show the chosen mode, and to show or hide
 * the editor panels. Escape goes through backClick, which leaves for the MondeSelection scene
 * while the Editeur panel is current.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. It is assigned in Awake, so the last EditorManager to wake is
    /// the one returned.
    /// </summary>
    private static EditorManager instance;
    public static EditorManager Instance
    {
        get { return instance; }
    }

    public UIPanel PanelDirectionalTouch;
    public UIPanel PanelTools;
    public UIPanel PanelItemSelected;
    public PanelFile PanelFile;
    public PanelDialog PanelDialog;
    public PanelAsk PanelAsk;


    public GlobalEnums.enumPanel currentPanel;
    public bool BuiltMode = false;
    public Material MaterialForObject;
    public GameObject ObjetSelected;
    public Material ObjectSelectedMaterial;

    public GlobalEnums.enumMovement movement = GlobalEnums.enumMovement.None;
    public GameObject MoveSelection;
    public GameObject rotation;
    public GameObject translation;

    public GameObject objectToAdd;
    public GameObject objectToAddPrefab;


    /// <summary>
    /// Button textures indexed as: 0 rotation idle, 1 rotation selected, 2 translation idle, 3
    /// translation selected. At least four entries are required.
    /// </summary>
    public Texture2D[] btnSelection;


    void Awake()
    {
        // Assigned in Awake rather than Start so other objects can already use Instance from their
        // own Start.
        instance = this;
        
    }
    // Use this for initialization
    void Start()
    {
		PluginScript.Instance.hidePub();
        GlobalVars.Instance.playerAction = GlobalEnums.enumPlayerAction.Edit;

        // The temporary level text takes precedence over currentLevel. A fresh world is built only
        // when both are null.
        if (GlobalVars.Instance.tmp != null)
        {
            SaveManager.Instance.textToLevel(GlobalVars.Instance.tmp.leveltxt, true);
        }
        else if (GlobalVars.Instance.currentLevel != null)
        {
            SaveManager.Instance.textToLevel(GlobalVars.Instance.currentLevel.leveltxt, true);
        }
        else
        {
            WorldChose(GlobalVars.Instance.indexWorld); //set le level bg

            GameObject currentObj;
            // Places three cages at x = 0, 2 and 4, with y = 2 and z = -10.
            for (int i = 0; i < 3; i++)
            {
                currentObj = Instantiate(SaveManager.Instance.BuildItem.CageWithBB);
                currentObj.transform.position = new Vector3(i * 2, 2f, -10f);
                // Instantiate appends "(Clone)", which is seven characters, so "CageWithBB(Clone)"
                // becomes "CageWithBB".
                currentObj.name = currentObj.name.Remove(currentObj.name.Length - 7);
            }

        }

        currentPanel = GlobalEnums.enumPanel.Editeur;
     
        // Set only once the level objects exist.
        BuiltMode = true;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            backClick();
        }
    }

    public void unSelectMove()
    {
        // Restores both buttons to their idle textures. The select methods call this first so that
        // only one button stays highlighted.
        movement = GlobalEnums.enumMovement.None;
        rotation.GetComponent<Renderer>().material.mainTexture = btnSelection[0];
        translation.GetComponent<Renderer>().material.mainTexture = btnSelection[2];
    }

    public void selectRotation()
    {
        unSelectMove();
        movement = GlobalEnums.enumMovement.Rotation;
        rotation.GetComponent<Renderer>().material.mainTexture = btnSelection[1];
    }

    public void selectTranslation()
    {
        unSelectMove();
        movement = GlobalEnums.enumMovement.Translation;
        translation.GetComponent<Renderer>().material.mainTexture = btnSelection[3];
    }

    public void showMoveSelection(bool active, bool withDel = true)
    {
        // MoveSelection is always activated, whatever the arguments. Every child is then shown,
        // except one named "delete", which is hidden when withDel is false.
        MoveSelection.SetActive(true);

        for (int i = 0; i < MoveSelection.transform.GetChildCount(); ++i)
        {
            if(!withDel && MoveSelection.transform.GetChild(i).name == "delete")
            {
                MoveSelection.transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                MoveSelection.transform.GetChild(i).gameObject.SetActive(true);
            }
        }

    }

    public void WorldChose(int index)
    {       
        GameObject objInstanciate;

        // Indices 0 to 5 pick a world and its day or night variant. Any other index falls back to
        // the same object as index 0.
        switch (index)
        {
            case 0:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde001Day);
                break;
            case 1:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde001Night);
                break;
            case 2:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde002IceDay);
                break;
            case 3:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde002IceNight);
                break;
            case 4:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde003BoatDay);
                break;
            case 5:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde003BoatNight);
                break;
            default:
                objInstanciate = Instantiate(SaveManager.Instance.BuildItem.Monde001Day);
                break;
        }

        

        // Strips the "(Clone)" suffix, as for the cages.
        objInstanciate.name = objInstanciate.name.Remove(objInstanciate.name.Length - 7);
    }

    #region UIPanel
    public void showPanelDirectionalTouch(bool active)
    {
        PanelDirectionalTouch.GetComponent<PanelDirectionalTouch>().showDirectionBtn(active);
    }

    public void showPanelTools(bool active)
    {
        PanelTools.gameObject.SetActive(active);

    }

    public void showPanelItemSelected(bool active)
    {
        PanelItemSelected.gameObject.SetActive(active);
        // The delete button is hidden on every call, whether the panel is being shown or hidden.
        PanelItemSelected.GetComponent<PanelItemSelected>().delete.gameObject.SetActive(false);
    }
    #endregion

    public void backClick()
    {
        // Only the Editeur panel is handled. In any other panel, Escape does nothing.
        switch (currentPanel)
        {
            case GlobalEnums.enumPanel.Editeur:
                Application.LoadLevel("MondeSelection");
                break;
        }
    }
}
