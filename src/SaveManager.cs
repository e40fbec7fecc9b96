/*
 * Captures a level from the scene as a list of GameItems records, turns that list into
 * comma-separated text and back, and respawns the level from prefabs. Scene2GameList scans root
 * GameObjects whose names are in itmToSave and snapshots each one's transform. levelToText writes
 * those records line by line. textToLevel parses the lines back into _GameItems and calls
 * GameItem2Scene or GameItem2SceneBuild, which destroy the objects listed in rootObjects and spawn
 * replacements through LoadGameObject. _GameItems and rootObjects are shared by all these steps,
 * and each pass replaces them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SaveManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake and null until then, so a caller that runs before any SaveManager has
    /// woken gets null.
    /// </summary>
    public static SaveManager Instance {
        get { return s_Instance; }
    }
    private static SaveManager s_Instance;

    /// <summary>
    /// Prefab holders: GameItem supplies the prefabs that GameItem2Scene spawns, and BuildItem
    /// supplies those used by GameItem2SceneBuild and objectToList.
    /// </summary>
    public BubbleItem GameItem;
    public BubbleItem BuildItem;



    /// <summary>
    /// Records of the current level. Scene2GameList clears and refills it and textToLevel replaces
    /// it; the two spawn methods and the text writer read it.
    /// </summary>
    public List<GameItems> _GameItems;



    /// <summary>
    /// Root objects this manager counts as part of the level. Each spawn pass destroys everything
    /// listed here before refilling the list, so an object left out is not cleared on the next
    /// load; SeaUnder removes entries as it destroys them.
    /// </summary>
    public List<GameObject> rootObjects;

    /// <summary>
    /// Exact GameObject names that count as level content, filled lazily by Scene2GameList.
    /// </summary>
    List<string> itmToSave = new List<string>();

    /// <summary>
    /// Name-to-prefab registry of editor items, rebuilt by objectToList.
    /// </summary>
    public ItemBubble objectAbleToMove = new ItemBubble();

    /// <summary>
    /// A second copy destroys its own GameObject and leaves Instance on the first one.
    /// </summary>
    void Awake() {
        if (s_Instance != null) {
            Destroy(this.gameObject);
            return;
        }
        s_Instance = this;
    }

    // Use this for initialization
    void Start () {
        // Startup snapshots the scene and registers the movable prefabs only in the scene named
        // "editeur" with BuiltMode on.
        if (Application.loadedLevelName == "editeur" && EditorManager.Instance.BuiltMode)
        {
            // Scene2GameList and objectToList do not depend on each other; objectToList reads only
            // BuildItem.
            Scene2GameList();
            objectToList();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Convert game Object From scene to list. Nameing is for Unity engine NOT for game
    /// </summary>
    public void Scene2GameList()
    {
        // The name list is built on first use. Count 0 is the only signal for this, so an empty
        // list would be refilled on every call.
        if (itmToSave.Count == 0)
        {
            fillItemToSaveList();
        }
        rootObjects = new List<GameObject>();
        // FindObjectsOfType returns only active objects, so disabled level pieces are not
        // captured.
        GameObject[] allObjects = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in allObjects)
        {
            // Only top-level objects are kept, and the name must match exactly. A clone still
            // called "Barrel(Clone)" would be skipped, which is why LoadGameObject renames what it
            // spawns.
            if (go.transform.parent == null && itmToSave.Contains(go.name))
                rootObjects.Add(go);
        }
        if (_GameItems == null)
        {
            _GameItems = new List<GameItems>();
        }

        // The list is cleared rather than appended to, so the records mirror only the latest scan.
        _GameItems.Clear();
        foreach (GameObject go in rootObjects)
        {
            GameItems tmpitem = new GameItems();

            // Instance IDs differ between objects, so two barrels get distinct IDs such as
            // Barrel_120 and Barrel_134.
            tmpitem.ID = go.name + "_" + go.GetInstanceID();
            tmpitem.Name = go.name;
            tmpitem.posx = go.transform.position.x;
            tmpitem.posy = go.transform.position.y;
            tmpitem.posz = go.transform.position.z;

            // The four raw quaternion components are stored, not Euler angles. LoadGameObject
            // rebuilds the Quaternion from them in the same x, y, z, w order.
            tmpitem.rotx = go.transform.rotation.x;
            tmpitem.roty = go.transform.rotation.y;
            tmpitem.rotz = go.transform.rotation.z;
            tmpitem.rotw = go.transform.rotation.w;


            // This is local scale, which for a root object equals its scale in the world.
            tmpitem.scalex = go.transform.localScale.x; ;
            tmpitem.scaley = go.transform.localScale.y;
            tmpitem.scalez = go.transform.localScale.z;


            _GameItems.Add(tmpitem);
        }

    }

    /// <summary>
    /// Clears the list first so a repeated call does not duplicate names. The list includes the
    /// worlds and BubbleBoat, so scenery is saved along with movable items; a name missing here is
    /// never captured by Scene2GameList.
    /// </summary>
    public void fillItemToSaveList()
    {
        itmToSave.Clear();
        itmToSave.Add("BubbleBlastBomb");
        itmToSave.Add("BubbleBlastRectangle");
        itmToSave.Add("BubbleBlastRectangleIceCube");
        itmToSave.Add("BubbleBlastRectanglePirate");
        itmToSave.Add("BubbleBlastSquare");
        itmToSave.Add("BubbleBlastSquareIceCube");
        itmToSave.Add("BubbleBlastSquarePirate");
        itmToSave.Add("BubbleBlastTriangle1x1x1");
        itmToSave.Add("BubbleBlastTriangle2x2x1");
        itmToSave.Add("BubbleBlastTriangle2x2x2");
        itmToSave.Add("BubbleBlastRectangleBouncy");
        itmToSave.Add("BubbleBlastSquareBouncy");
        itmToSave.Add("BubbleBlastRectangleGlass");
        itmToSave.Add("BubbleBlastSquareGlass");
        itmToSave.Add("CageWithBB");
        itmToSave.Add("Crate001-1x1");
        itmToSave.Add("Crate002-1x1");
        itmToSave.Add("Crate003-1x1");
        itmToSave.Add("Monde002Day");
        itmToSave.Add("Monde002Night");
        itmToSave.Add("Monde003IceDay");
        itmToSave.Add("Monde003IceNight");
        itmToSave.Add("Monde001Day");
        itmToSave.Add("Monde001Night");
        itmToSave.Add("Monde002IceDay");
        itmToSave.Add("Monde002IceNight");
        itmToSave.Add("Monde003BoatDay");
        itmToSave.Add("Monde003BoatNight");
        itmToSave.Add("Barrel");
        itmToSave.Add("RockBlack1x1Heavy");
        itmToSave.Add("RockBlack2x1Heavy");
        itmToSave.Add("RockGray1x1");
        itmToSave.Add("RockGray2x1");
        itmToSave.Add("PlankRock2x2");
        itmToSave.Add("PlankRock4x2");
        itmToSave.Add("PlankRockHeavy2x2");
        itmToSave.Add("PlankRockHeavy4x2");
        itmToSave.Add("PlankWood2x2");
        itmToSave.Add("PlankWood4x2");
        itmToSave.Add("GiftBoxBlue");
        itmToSave.Add("GiftBoxGreen");
        itmToSave.Add("GiftBoxPurple");
        itmToSave.Add("GiftBoxWhite");
        itmToSave.Add("BubbleBoat");


    }
    /// <summary>
    /// Registers the BuildItem prefab for each movable item under its save name. The worlds,
    /// BubbleBoat and the bouncy and glass blocks are not added.
    /// </summary>
    public void objectToList()
    {
        objectAbleToMove.clear();
        objectAbleToMove.add("BubbleBlastBomb", BuildItem.BubbleBlastBomb);
        objectAbleToMove.add("BubbleBlastRectangle", BuildItem.BubbleBlastRectangle);
        objectAbleToMove.add("BubbleBlastRectangleIceCube", BuildItem.BubbleBlastRectangleIceCube);
        objectAbleToMove.add("BubbleBlastRectanglePirate", BuildItem.BubbleBlastRectanglePirate);
        objectAbleToMove.add("BubbleBlastSquare", BuildItem.BubbleBlastSquare);
        objectAbleToMove.add("BubbleBlastSquareIceCube", BuildItem.BubbleBlastSquareIceCube);
        objectAbleToMove.add("BubbleBlastSquarePirate", BuildItem.BubbleBlastSquarePirate);
        objectAbleToMove.add("BubbleBlastTriangle1x1x1", BuildItem.BubbleBlastTriangle1x1x1);
        objectAbleToMove.add("BubbleBlastTriangle2x2x1", BuildItem.BubbleBlastTriangle2x2x1);
        objectAbleToMove.add("BubbleBlastTriangle2x2x2", BuildItem.BubbleBlastTriangle2x2x2);
        objectAbleToMove.add("CageWithBB", BuildItem.CageWithBB);
        // The prefab field uses an underscore, but the key keeps the hyphen so it matches the
        // GameObject name.
        objectAbleToMove.add("Crate001-1x1", BuildItem.Crate001_1x1);
        objectAbleToMove.add("Crate002-1x1", BuildItem.Crate002_1x1);
        objectAbleToMove.add("Crate003-1x1", BuildItem.Crate003_1x1);
        objectAbleToMove.add("Barrel", BuildItem.Barrel);
        objectAbleToMove.add("RockBlack1x1Heavy", BuildItem.RockBlack1x1Heavy);
        objectAbleToMove.add("RockBlack2x1Heavy", BuildItem.RockBlack2x1Heavy);
        objectAbleToMove.add("RockGray1x1", BuildItem.RockGray1x1);
        objectAbleToMove.add("RockGray2x1", BuildItem.RockGray2x1);
        objectAbleToMove.add("PlankRock2x2", BuildItem.PlankRock2x2);
        objectAbleToMove.add("PlankRock4x2", BuildItem.PlankRock4x2);
        objectAbleToMove.add("PlankRockHeavy2x2", BuildItem.PlankRockHeavy2x2);
        objectAbleToMove.add("PlankRockHeavy4x2", BuildItem.PlankRockHeavy4x2);
        objectAbleToMove.add("PlankWood2x2", BuildItem.PlankWood2x2);
        objectAbleToMove.add("PlankWood4x2", BuildItem.PlankWood4x2);
        objectAbleToMove.add("GiftBoxBlue", BuildItem.GiftBoxBlue);
        objectAbleToMove.add("GiftBoxGreen", BuildItem.GiftBoxGreen);
        objectAbleToMove.add("GiftBoxPurple", BuildItem.GiftBoxPurple);
        objectAbleToMove.add("GiftBoxWhite", BuildItem.GiftBoxWhite);
    }


    /// <summary>
    /// Rebuilds the level from _GameItems using the GameItem prefabs. Objects from the previous
    /// pass are removed with DestroyImmediate, so they are gone before the new ones spawn in the
    /// same frame. With DontLoadMonde true, world entries are skipped. Names with no case here,
    /// such as BubbleBoat or the bouncy and glass blocks, fall through the switch and spawn
    /// nothing.
    /// </summary>
    public void GameItem2Scene(bool DontLoadMonde) {

        if(rootObjects != null) {
            foreach (GameObject g in rootObjects) {
                DestroyImmediate(g);
            }
        }
        rootObjects = new List<GameObject>();
        rootObjects.Clear();
        // _GameItems must already have been filled by Scene2GameList or textToLevel. Each record
        // spawns at most one object.
        foreach (GameItems tmpitem in _GameItems) {
            // Names are trimmed here, so stray spaces around a name read from text still match a
            // case.
            switch (tmpitem.Name.Trim()) {
                case "CageWithBB":
                    LoadGameObject("CageWithBB", GameItem.CageWithBB, tmpitem);
                    break;
                case "BubbleBlastBomb":
                    LoadGameObject("BubbleBlastBomb", GameItem.BubbleBlastBomb, tmpitem);
                    break;
                case "BubbleBlastFire":
                    // BubbleBlastFire has a case but is not in itmToSave, so such a record can
                    // only come from text, never from a scan.
                    LoadGameObject("BubbleBlastFire", GameItem.BubbleBlastFire, tmpitem);
                    break;
                case "BubbleBlastRectangle":
                    LoadGameObject("BubbleBlastRectangle", GameItem.BubbleBlastRectangle, tmpitem);
                    break;
                case "BubbleBlastRectangleIceCube":
                    LoadGameObject("BubbleBlastRectangleIceCube", GameItem.BubbleBlastRectangleIceCube, tmpitem);
                    break;
                case "BubbleBlastRectanglePirate":
                    LoadGameObject("BubbleBlastRectanglePirate", GameItem.BubbleBlastRectanglePirate, tmpitem);
                    break;
                case "BubbleBlastSquare":
                    LoadGameObject("BubbleBlastSquare", GameItem.BubbleBlastSquare, tmpitem);
                    break;
                case "BubbleBlastSquareIceCube":
                    LoadGameObject("BubbleBlastSquareIceCube", GameItem.BubbleBlastSquareIceCube, tmpitem);
                    break;
                case "BubbleBlastSquarePirate":
                    LoadGameObject("BubbleBlastSquarePirate", GameItem.BubbleBlastSquarePirate, tmpitem);
                    break;
                case "BubbleBlastTriangle1x1x1":
                    LoadGameObject("BubbleBlastTriangle1x1x1", GameItem.BubbleBlastTriangle1x1x1, tmpitem);
                    break;
                case "BubbleBlastTriangle2x2x1":
                    LoadGameObject("BubbleBlastTriangle2x2x1", GameItem.BubbleBlastTriangle2x2x1, tmpitem);
                    break;
                case "BubbleBlastTriangle2x2x2":
                    LoadGameObject("BubbleBlastTriangle2x2x2", GameItem.BubbleBlastTriangle2x2x2, tmpitem);
                    break;
                case "Crate001-1x1":
                    LoadGameObject("Crate001-1x1", GameItem.Crate001_1x1, tmpitem);
                    break;
                case "Crate002-1x1":
                    LoadGameObject("Crate002-1x1", GameItem.Crate002_1x1, tmpitem);
                    break;
                case "Crate003-1x1":
                    LoadGameObject("Crate003-1x1", GameItem.Crate003_1x1, tmpitem);
                    break;
                case "Monde001Day":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde001Day", GameItem.Monde001Day, tmpitem);
                    }
                    break;
                case "Monde001Night":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde001Night", GameItem.Monde001Night, tmpitem);
                    }
                    break;
                case "Monde002IceDay":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde002IceDay", GameItem.Monde002IceDay, tmpitem);
                    }
                    break;
                case "Monde002IceNight":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde002IceNight", GameItem.Monde002IceNight, tmpitem);
                    }
                    break;
                case "Monde003BoatDay":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde003BoatDay", GameItem.Monde003BoatDay, tmpitem);
                    }
                    break;
                case "Monde003BoatNight":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde003BoatNight", GameItem.Monde003BoatNight, tmpitem);
                    }
                    break;
                case "Barrel":
                    LoadGameObject("Barrel", GameItem.Barrel, tmpitem);
                    break;
                case "RockBlack1x1Heavy":
                    LoadGameObject("RockBlack1x1Heavy", GameItem.RockBlack1x1Heavy, tmpitem);
                    break;
                case "RockBlack2x1Heavy":
                    LoadGameObject("RockBlack2x1Heavy", GameItem.RockBlack2x1Heavy, tmpitem);
                    break;
                case "RockGray1x1":
                    LoadGameObject("RockGray1x1", GameItem.RockGray1x1, tmpitem);
                    break;
                case "RockGray2x1":
                    LoadGameObject("RockGray2x1", GameItem.RockGray2x1, tmpitem);
                    break;
                case "PlankRock2x2":
                    LoadGameObject("PlankRock2x2", GameItem.PlankRock2x2, tmpitem);
                    break;
                case "PlankRock4x2":
                    LoadGameObject("PlankRock4x2", GameItem.PlankRock4x2, tmpitem);
                    break;
                case "PlankRockHeavy2x2":
                    LoadGameObject("PlankRockHeavy2x2", GameItem.PlankRockHeavy2x2, tmpitem);
                    break;
                case "PlankRockHeavy4x2":
                    LoadGameObject("PlankRockHeavy4x2", GameItem.PlankRockHeavy4x2, tmpitem);
                    break;
                case "PlankWood2x2":
                    LoadGameObject("PlankWood2x2", GameItem.PlankWood2x2, tmpitem);
                    break;
                case "PlankWood4x2":
                    LoadGameObject("PlankWood4x2", GameItem.PlankWood4x2, tmpitem);
                    break;
                case "GiftBoxBlue":
                    LoadGameObject("GiftBoxBlue", GameItem.GiftBoxBlue, tmpitem);
                    break;
                case "GiftBoxGreen":
                    LoadGameObject("GiftBoxGreen", GameItem.GiftBoxGreen, tmpitem);
                    break;
                case "GiftBoxPurple":
                    LoadGameObject("GiftBoxPurple", GameItem.GiftBoxPurple, tmpitem);
                    break;
                case "GiftBoxWhite":
                    LoadGameObject("GiftBoxWhite", GameItem.GiftBoxWhite, tmpitem);
                    break;
            }
        }
    }



    /// <summary>
    /// Same rebuild as GameItem2Scene, case for case, but it spawns from BuildItem, the set that
    /// objectToList registers as movable in the editor. textToLevel picks this version when its
    /// buildItem flag is true.
    /// </summary>
    public void GameItem2SceneBuild(bool DontLoadMonde) {

        if (rootObjects != null) {
            foreach (GameObject g in rootObjects) {
                DestroyImmediate(g);
            }
        }
        rootObjects = new List<GameObject>();
        rootObjects.Clear();
        foreach (GameItems tmpitem in _GameItems) {
            switch (tmpitem.Name.Trim()) {
                case "CageWithBB":
                    LoadGameObject("CageWithBB", BuildItem.CageWithBB, tmpitem);
                    break;
                case "BubbleBlastBomb":
                    LoadGameObject("BubbleBlastBomb", BuildItem.BubbleBlastBomb, tmpitem);
                    break;
                case "BubbleBlastFire":
                    LoadGameObject("BubbleBlastFire", BuildItem.BubbleBlastFire, tmpitem);
                    break;
                case "BubbleBlastRectangle":
                    LoadGameObject("BubbleBlastRectangle", BuildItem.BubbleBlastRectangle, tmpitem);
                    break;
                case "BubbleBlastRectangleIceCube":
                    LoadGameObject("BubbleBlastRectangleIceCube", BuildItem.BubbleBlastRectangleIceCube, tmpitem);
                    break;
                case "BubbleBlastRectanglePirate":
                    LoadGameObject("BubbleBlastRectanglePirate", BuildItem.BubbleBlastRectanglePirate, tmpitem);
                    break;
                case "BubbleBlastSquare":
                    LoadGameObject("BubbleBlastSquare", BuildItem.BubbleBlastSquare, tmpitem);
                    break;
                case "BubbleBlastSquareIceCube":
                    LoadGameObject("BubbleBlastSquareIceCube", BuildItem.BubbleBlastSquareIceCube, tmpitem);
                    break;
                case "BubbleBlastSquarePirate":
                    LoadGameObject("BubbleBlastSquarePirate", BuildItem.BubbleBlastSquarePirate, tmpitem);
                    break;
                case "BubbleBlastTriangle1x1x1":
                    LoadGameObject("BubbleBlastTriangle1x1x1", BuildItem.BubbleBlastTriangle1x1x1, tmpitem);
                    break;
                case "BubbleBlastTriangle2x2x1":
                    LoadGameObject("BubbleBlastTriangle2x2x1", BuildItem.BubbleBlastTriangle2x2x1, tmpitem);
                    break;
                case "BubbleBlastTriangle2x2x2":
                    LoadGameObject("BubbleBlastTriangle2x2x2", BuildItem.BubbleBlastTriangle2x2x2, tmpitem);
                    break;
                case "Crate001-1x1":
                    LoadGameObject("Crate001-1x1", BuildItem.Crate001_1x1, tmpitem);
                    break;
                case "Crate002-1x1":
                    LoadGameObject("Crate002-1x1", BuildItem.Crate002_1x1, tmpitem);
                    break;
                case "Crate003-1x1":
                    LoadGameObject("Crate003-1x1", BuildItem.Crate003_1x1, tmpitem);
                    break;
                case "Monde001Day":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde001Day", BuildItem.Monde001Day, tmpitem);
                    }
                    break;
                case "Monde001Night":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde001Night", BuildItem.Monde001Night, tmpitem);
                    }
                    break;
                case "Monde002IceDay":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde002IceDay", BuildItem.Monde002IceDay, tmpitem);
                    }
                    break;
                case "Monde002IceNight":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde002IceNight", BuildItem.Monde002IceNight, tmpitem);
                    }
                    break;
                case "Monde003BoatDay":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde003BoatDay", BuildItem.Monde003BoatDay, tmpitem);
                    }
                    break;
                case "Monde003BoatNight":
                    if (!DontLoadMonde) {
                        LoadGameObject("Monde003BoatNight", BuildItem.Monde003BoatNight, tmpitem);
                    }
                    break;
                case "Barrel":
                    LoadGameObject("Barrel", BuildItem.Barrel, tmpitem);
                    break;
                case "RockBlack1x1Heavy":
                    LoadGameObject("RockBlack1x1Heavy", BuildItem.RockBlack1x1Heavy, tmpitem);
                    break;
                case "RockBlack2x1Heavy":
                    LoadGameObject("RockBlack2x1Heavy", BuildItem.RockBlack2x1Heavy, tmpitem);
                    break;
                case "RockGray1x1":
                    LoadGameObject("RockGray1x1", BuildItem.RockGray1x1, tmpitem);
                    break;
                case "RockGray2x1":
                    LoadGameObject("RockGray2x1", BuildItem.RockGray2x1, tmpitem);
                    break;
                case "PlankRock2x2":
                    LoadGameObject("PlankRock2x2", BuildItem.PlankRock2x2, tmpitem);
                    break;
                case "PlankRock4x2":
                    LoadGameObject("PlankRock4x2", BuildItem.PlankRock4x2, tmpitem);
                    break;
                case "PlankRockHeavy2x2":
                    LoadGameObject("PlankRockHeavy2x2", BuildItem.PlankRockHeavy2x2, tmpitem);
                    break;
                case "PlankRockHeavy4x2":
                    LoadGameObject("PlankRockHeavy4x2", BuildItem.PlankRockHeavy4x2, tmpitem);
                    break;
                case "PlankWood2x2":
                    LoadGameObject("PlankWood2x2", BuildItem.PlankWood2x2, tmpitem);
                    break;
                case "PlankWood4x2":
                    LoadGameObject("PlankWood4x2", BuildItem.PlankWood4x2, tmpitem);
                    break;
                case "GiftBoxBlue":
                    LoadGameObject("GiftBoxBlue", BuildItem.GiftBoxBlue, tmpitem);
                    break;
                case "GiftBoxGreen":
                    LoadGameObject("GiftBoxGreen", BuildItem.GiftBoxGreen, tmpitem);
                    break;
                case "GiftBoxPurple":
                    LoadGameObject("GiftBoxPurple", BuildItem.GiftBoxPurple, tmpitem);
                    break;
                case "GiftBoxWhite":
                    LoadGameObject("GiftBoxWhite", BuildItem.GiftBoxWhite, tmpitem);
                    break;
            }
        }
    }




    /// <summary>
    /// Spawns one saved record. Instantiate applies the position and rotation in world space, then
    /// the stored scale is set as local scale, which equals world scale because the clone has no
    /// parent. Giving it the plain save name replaces Unity's "(Clone)" suffix so the next
    /// Scene2GameList recognises it. Adding it to rootObjects lets the next spawn pass destroy it.
    /// </summary>
    void LoadGameObject(string name, GameObject go, GameItems tmpitem) {

        GameObject tmp = (GameObject)Instantiate(go, new Vector3(tmpitem.posx, tmpitem.posy, tmpitem.posz), new Quaternion(tmpitem.rotx, tmpitem.roty, tmpitem.rotz, tmpitem.rotw));
        tmp.transform.localScale = new Vector3(tmpitem.scalex, tmpitem.scaley, tmpitem.scalez);
        tmp.name = name;
        rootObjects.Add(tmp);     
    }

    /// <summary>
    /// Rescans the scene first, so the text describes what is there now, not what was last loaded.
    /// Each record becomes one line of twelve fields: Name, ID, position x y z, rotation w x y z,
    /// scale x y z, for example Barrel,Barrel_120,1.5,-2,0,1,0,0,0,1,1,1. In the file w comes
    /// before x, although GameItems stores it last; textToLevel reads the same order.
    /// </summary>
    public string levelToText() {
        Scene2GameList();
        StringBuilder sb = new StringBuilder();
        foreach (GameItems tmpitem in _GameItems) {
            // Floats are written with the invariant culture, so '.' is always the decimal separator
            // and a comma only ever separates fields, whatever the device's language.
            sb.Append(tmpitem.Name + ",")
            .Append(tmpitem.ID + ",")
            .Append(tmpitem.posx.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.posy.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.posz.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.rotw.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.rotx.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.roty.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.rotz.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.scalex.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.scaley.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",")
            .Append(tmpitem.scalez.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n");
        }
        // A scan that finds nothing yields an empty string.
        return sb.ToString();
    }


    /// <summary>
    /// Replaces _GameItems with records parsed from levelToText output, then respawns the level,
    /// always including worlds. Each non-blank line needs at least twelve comma-separated fields;
    /// extra fields are ignored. With fewer fields, IndexOutOfRangeException is thrown, and a
    /// non-numeric field makes float.Parse throw FormatException; either way _GameItems is left
    /// partly filled and nothing is respawned.
    /// </summary>
    public void textToLevel(string lvlText, bool buildItem) {
        _GameItems = new List<GameItems>();
        _GameItems.Clear();
        // Splitting on the newline alone leaves an empty entry after the final newline, which the
        // blank-line check below drops.
        string[] mainSplitter = lvlText.Split("\n".ToCharArray());
        foreach (string str in mainSplitter) {
            if (string.IsNullOrEmpty(str.Trim()))
                continue;
            GameItems tmpItems = new GameItems();
            string[] splitter = str.Split(",".ToCharArray());
            // Name is stored as read; the spawn switch trims it later.
            tmpItems.Name = splitter[0];
            tmpItems.ID = splitter[1];
            tmpItems.posx = float.Parse(splitter[2], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.posy = float.Parse(splitter[3], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.posz = float.Parse(splitter[4], System.Globalization.CultureInfo.InvariantCulture);
            // Field 5 is w, mirroring the order levelToText writes.
            tmpItems.rotw = float.Parse(splitter[5], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.rotx = float.Parse(splitter[6], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.roty = float.Parse(splitter[7], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.rotz = float.Parse(splitter[8], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.scalex = float.Parse(splitter[9], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.scaley = float.Parse(splitter[10], System.Globalization.CultureInfo.InvariantCulture);
            tmpItems.scalez = float.Parse(splitter[11], System.Globalization.CultureInfo.InvariantCulture);
            _GameItems.Add(tmpItems);
        }
        // buildItem true spawns the editor's BuildItem prefabs; false spawns the GameItem ones.
        if (buildItem) {
            GameItem2SceneBuild(false);
        } else {
            GameItem2Scene(false);
        }
    }

    /// <summary>
    /// Rescans the scene and checks the level's makeup: exactly three CageWithBB, at least three
    /// bubble-blast blocks of the nine listed shapes, and at least two other saved items.
    /// Everything else in the scan counts as other, including BubbleBlastBomb, the bouncy and glass
    /// blocks, and the world itself. Example: three cages, four BubbleBlastSquare, Monde001Day and
    /// one Barrel give counts of 3, 4 and 2 and pass, while a fourth cage fails.
    /// </summary>
    public bool isLevelCreatedCorrect()
    {
        Scene2GameList();
        int nbFou = 0, nbBubble = 0, nbOther = 0;
        foreach (GameItems tmpItems in _GameItems) {
            // Name comparisons here are exact and case-sensitive.
            if(tmpItems.Name == "CageWithBB") {
                nbFou++;
            } else if (tmpItems.Name == "BubbleBlastRectangle" ||
                tmpItems.Name == "BubbleBlastRectangleIceCube" ||
                tmpItems.Name == "BubbleBlastRectanglePirate" ||
                tmpItems.Name == "BubbleBlastSquare" ||
                tmpItems.Name == "BubbleBlastSquareIceCube" ||
                tmpItems.Name == "BubbleBlastSquarePirate" ||
                tmpItems.Name == "BubbleBlastTriangle1x1x1" ||
                tmpItems.Name == "BubbleBlastTriangle2x2x1" ||
                tmpItems.Name == "BubbleBlastTriangle2x2x2") {
                nbBubble++;
            } else {
                nbOther++;
            }
        }
        if (nbFou != 3 || nbBubble < 3 || nbOther < 2) {
            return false;
        }
        return true;
    }


}


/// <summary>
/// Flat record of one saved object: a name, an ID and the position, rotation and scale floats,
/// which SaveManager reads and writes field by field.
/// </summary>
public class GameItems {
    public string ID;
    public string Name;
    public float posx;
    public float posy;
    public float posz;
    public float rotx;
    public float roty;
    public float rotz;
    public float rotw;
    public float scalex;
    public float scaley;
    public float scalez;

    /// <summary>
    /// Every number starts at zero, including the scale and the rotation's w, so a record with
    /// those fields left unset would spawn at scale zero.
    /// </summary>
    public GameItems() {
        this.ID = string.Empty;
        this.Name = string.Empty;
        this.posx = 0;
        this.posy = 0;
        this.posz = 0;
        this.rotx = 0;
        this.roty = 0;
        this.rotz = 0;
        this.rotw = 0;
        this.scalex = 0;
        this.scaley = 0;
        this.scalez = 0;
    }
}
