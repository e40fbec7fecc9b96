/*
 * Turns a level's list of item records (prefab name, world position, rotation quaternion and
 * scale) into scene objects, and scene objects back into records. Records reach the shared list
 * _GameItems from a comma-separated level asset (LoadXML), from root objects in the scene whose
 * names are on a whitelist (Scene2GameList), or directly from a caller (forceBuildingScene).
 * GameItem2Scene instantiates the prefab field that matches each record's name, and world entries
 * also set GameManager's day cycle and world type. clearScene destroys root objects before a
 * rebuild, and reloadLevel rebuilds from the records last held while keeping the world and manager
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;

public class BaseMonde : MonoBehaviour
{

    /// <summary>
    /// Prefabs chosen by record name in GameItem2Scene.
    /// </summary>
    public GameObject BubbleBlast;
    public GameObject BubbleBlastBomb;
    public GameObject BubbleBlastFire;
    public GameObject BubbleBlastRectangle;
    public GameObject BubbleBlastRectangleIceCube;
    public GameObject BubbleBlastRectanglePirate;
    public GameObject BubbleBlastSquare;
    public GameObject BubbleBlastSquareIceCube;
    public GameObject BubbleBlastSquarePirate;
    public GameObject BubbleBlastTriangle1x1x1;
    public GameObject BubbleBlastTriangle2x2x1;
    public GameObject BubbleBlastTriangle2x2x2;
    public GameObject CageWithBB;
    public GameObject Crate001_1x1;
    public GameObject Crate002_1x1;
    public GameObject Crate003_1x1;
    public GameObject Monde001Day;
    public GameObject Monde001Night;
    public GameObject Monde002IceDay;
    public GameObject Monde002IceNight;
    public GameObject Monde003BoatDay;
    public GameObject Monde003BoatNight;
    public GameObject Barrel;
    public GameObject RockBlack1x1Heavy;
    public GameObject RockBlack2x1Heavy;
    public GameObject RockGray1x1;
    public GameObject RockGray2x1;
    public GameObject PlankRock2x2;
    public GameObject PlankRock4x2;
    public GameObject PlankRockHeavy2x2;
    public GameObject PlankRockHeavy4x2;
    public GameObject PlankWood2x2;
    public GameObject PlankWood4x2;
    public GameObject GiftBoxBlue;
    public GameObject GiftBoxGreen;
    public GameObject GiftBoxPurple;
    public GameObject GiftBoxWhite;
    public GameObject BubbleBoat;
    public GameObject GoodJobGameObject;
    public GameObject GameOverGameObject;
    public GameObject GamePausePrefab;

    //-----------
    private string _data = String.Empty;
    private bool displayButtons = true;
    private Rect _Save;
    private Rect _Load;
    private Rect _Reload;
    private Rect _SaveMSG;
    private Rect _LoadMSG;
    private Rect _Test;
    /// <summary>
    /// Every path in this class shares this list. getItemFromScene returns this same list, and
    /// forceBuildingScene adopts the caller's list without copying it. A later capture or load
    /// clears the list first, so it also empties any list handed out or passed in.
    /// </summary>
    private List<SaveStructure.GameItems> _GameItems;
    //------------

    GameObject[] bodies;
    bool _ShouldSave, _ShouldLoad;
    bool _SwitchSave, _SwitchLoad;
    string _FileLocation, _FileName;
    bool isSaving;
    bool isLoading;
    public int counObjectInScene;
    public GameObject target;
    public GameObject plugIn;
    
    /// <summary>
    /// Root object names that Scene2GameList records. It is filled in Start and refilled on demand
    /// if it is empty.
    /// </summary>
    ArrayList itmToSave = new ArrayList();
    private static Dictionary<String, int> cm;

    private void fillGameItemList()
    {
        Scene2GameList();
    }

    /// <summary>
    /// Captures the scene first, so the result shows the objects as they are now, not as they were
    /// when last loaded.
    /// </summary>
    public List<SaveStructure.GameItems> getItemFromScene()
    {
        Scene2GameList();
        return _GameItems;
    }
    

    private void Scene2GameList()
    {
        // Covers calls that arrive before Start has filled the whitelist.
        if (itmToSave.Count == 0) fillItemToSaveList();
        List<GameObject> ApparentGO = new List<GameObject>();

        // FindObjectsOfType returns only active objects, so inactive roots are never recorded.
        foreach (UnityEngine.Object obj in GameObject.FindObjectsOfType(typeof(GameObject)))
        {
            var gm = (GameObject)obj;

            // Only root objects are recorded; their children come back when the root's prefab is
            // rebuilt. The name must match exactly, so a name still carrying a "(Clone)" suffix is
            // not recorded.
            if (gm.transform.parent == null )
            {
                if (itmToSave.Contains(gm.name))
                {
                    ApparentGO.Add(gm);
                }
            }
        }

        // Cleared only after the search, so each call replaces the previous records instead of
        // adding to them.
        _GameItems.Clear();
        foreach (var obj in ApparentGO)
        {
            var _item = new SaveStructure.GameItems();
            // The instance ID keeps IDs distinct when objects share a name; for example, two
            // barrels give two Barrel_ IDs with different numbers.
            _item.ID = obj.name + "_" + obj.GetInstanceID();
            _item.Name = obj.name;
            _item.posx = obj.transform.position.x;
            _item.posy = obj.transform.position.y;
            _item.posz = obj.transform.position.z;
            // These are the quaternion components of the rotation, not Euler angles, which is why
            // LoadGameObject builds a Quaternion from them directly.
            _item.rotx = obj.transform.rotation.x;
            _item.roty = obj.transform.rotation.y;
            _item.rotz = obj.transform.rotation.z;
            _item.rotw = obj.transform.rotation.w;
            // For a root object, localScale is its whole scale, because there is no parent scale
            // to combine with.
            _item.scalex = obj.transform.localScale.x;
            _item.scaley = obj.transform.localScale.y;
            _item.scalez = obj.transform.localScale.z;
            _GameItems.Add(_item);
        }
    }

    private void LoadGameObject(String name, GameObject go, SaveStructure.GameItems b)
    {
        // The quaternion is built from the stored components exactly as they are, with no
        // normalising.
        var i = (GameObject)Instantiate(go, new Vector3(b.posx, b.posy, b.posz), new Quaternion(b.rotx, b.roty, b.rotz, b.rotw));
        i.transform.localScale = new Vector3(b.scalex, b.scaley, b.scalez);
        // Renaming drops the "(Clone)" suffix that Instantiate adds, so the object keeps the
        // record's name and Scene2GameList captures it again.
        i.name = name;
    }

    /// <summary>
    /// Destroys root objects, together with their children, except roots tagged ADS. When
    /// DontKillWorld is true it also spares the world (tagged BubbleWorld) and three manager
    /// objects picked by name.
    /// </summary>
    void clearScene(bool DontKillWorld)
    {
        var objs = (GameObject[]) FindObjectsOfType(typeof(GameObject));
		
        foreach (GameObject go in objs)
        {
            if (go.transform.parent == null && go.tag != "ADS")
            {
                if (DontKillWorld
                    == true)
                {
                    if (go.tag == "BubbleWorld" || go.name == "WorldLoader" || go.name == "GameManagerBuilder" || go.name == "zalriviaManager")
                    {
                        if(GlobalVariable.isDebug)
                            Debug.Log("Don't kill obj :" + go.name);
                        continue;
                    }
                }
                // Destroy takes effect only at the end of the frame. Until then the object is
                // renamed so it no longer matches record names in Scene2GameList or name lookups.
                // It is also moved 10000 to 30000 units out on each axis, keeping it clear of
                // objects that a rebuild in the same frame places at their stored positions.
                go.name = "deletedObj";


                go.transform.position = new Vector3(UnityEngine.Random.Range(10000f, 30000f), UnityEngine.Random.Range(10000f, 30000f), UnityEngine.Random.Range(10000f, 30000f));
                Destroy(go);

            }
        }

    }
    
    void Awake()
    {
        if(GlobalVariable.isDebug)
            Debug.Log("BaseMonde : Awake()");
        // Created here so calls from other objects before Start find a list; Start then replaces
        // it with a new, empty one.
        _GameItems = new List<SaveStructure.GameItems>();
    }
   
    void Start()
    {
        if (GlobalVariable.isDebug)
            Debug.Log("BaseMonde : Start()");
        _GameItems = new List<SaveStructure.GameItems>();
        _FileLocation = Application.dataPath + "/Resources/Levels/";
        _FileName = Application.loadedLevelName + ".xml";
        // The whitelist is filled first and then the scene is captured, so _GameItems starts as a
        // record of the scene as it is when Start runs.
        fillItemToSaveList();
        fillGameItemList();        
    }

    public void fillItemToSaveList()
    {
        // Cleared first, so a repeat call does not add each name twice.
        itmToSave.Clear();
        // Names must match GameObject names exactly, hyphens included. For example, the name is
        // Crate001-1x1 while its prefab field is Crate001_1x1. BubbleBlast, BubbleBlastFire and
        // GoodJobGameObject, which GameItem2Scene can build, are not listed, so scene capture
        // leaves them out.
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

    public void LoadXMLLevel(string name)
    {
        // Order matters: records are loaded, then the objects including the world are built, and
        // only then is GameManager's loadBBBads called, with those objects already instantiated.
        LoadXML(name);
        GameItem2Scene(false);
        GameManager.Instance.loadBBBads();                
    }

    public void forceBuildingScene(List<SaveStructure.GameItems> items)
    {
        // Passing false also removes the world and the manager objects; only ADS-tagged roots
        // survive.
        clearScene(false);
        // The caller's list is adopted without a copy and becomes the list that later captures
        // clear and refill.
        _GameItems = items;
        GameItem2Scene(false);
    }
    
    private void GameItem2Scene(bool DontLoadMonde)
    {
        // Records are built in list order; a record whose name has no case is skipped without
        // error.
        foreach(SaveStructure.GameItems _item in _GameItems)
        {
            switch(_item.Name) 
            {
                case "BubbleBlast":
                    LoadGameObject("BubbleBlast", BubbleBlast, _item);
                    break;
                case "BubbleBlastBomb":
                    LoadGameObject("BubbleBlastBomb", BubbleBlastBomb, _item);
                    break;
                case "BubbleBlastFire":
                    LoadGameObject("BubbleBlastFire", BubbleBlastFire, _item);
                    break;
                case "BubbleBlastRectangle":
                    LoadGameObject("BubbleBlastRectangle", BubbleBlastRectangle , _item);
                    break;
                case "BubbleBlastRectangleIceCube":
                    LoadGameObject("BubbleBlastRectangleIceCube", BubbleBlastRectangleIceCube , _item);
                    break;
                case "BubbleBlastRectanglePirate":
                    LoadGameObject("BubbleBlastRectanglePirate", BubbleBlastRectanglePirate , _item);
                    break;
                case "BubbleBlastSquare":
                    LoadGameObject("BubbleBlastSquare", BubbleBlastSquare , _item);
                    break;
                case "BubbleBlastSquareIceCube":
                    LoadGameObject("BubbleBlastSquareIceCube", BubbleBlastSquareIceCube , _item);
                    break;
                case "BubbleBlastSquarePirate":
                    LoadGameObject("BubbleBlastSquarePirate", BubbleBlastSquarePirate , _item);
                    break;
                case "BubbleBlastTriangle1x1x1":
                    LoadGameObject("BubbleBlastTriangle1x1x1", BubbleBlastTriangle1x1x1 , _item);
                    break;
                case "BubbleBlastTriangle2x2x1":
                    LoadGameObject("BubbleBlastTriangle2x2x1", BubbleBlastTriangle2x2x1 , _item);
                    break;
                case "BubbleBlastTriangle2x2x2":
                    LoadGameObject("BubbleBlastTriangle2x2x2", BubbleBlastTriangle2x2x2 , _item);
                    break;
                case "CageWithBB":
                    LoadGameObject("CageWithBB", CageWithBB , _item);
                    break;
                case "Crate001-1x1":
                    LoadGameObject("Crate001-1x1", Crate001_1x1, _item);
                    break;
                case "Crate002-1x1":
                    LoadGameObject("Crate002-1x1", Crate002_1x1, _item);
                    break;
                case "Crate003-1x1":
                    LoadGameObject("Crate003-1x1", Crate003_1x1, _item);
                    break;
                // World cases also set GameManager's day cycle and world type; for example,
                // Monde002IceNight gives Night and Ice. If there are several world records, the
                // last one built decides both. With DontLoadMonde true they are skipped, which
                // leaves the kept world and GameManager's settings unchanged.
                case "Monde001Day":
                    if (DontLoadMonde == false) { 
                        LoadGameObject("Monde001Day", Monde001Day , _item);
                        GameManager.Instance.worldDayCycleType=GlobalEnums.enumWorldDayCycle.Day;
                        GameManager.Instance.worldtype = GlobalEnums.enumWorldType.Normal;
                    }
                    break;
                case "Monde001Night":
                    if (DontLoadMonde == false)
                    {
                        LoadGameObject("Monde001Night", Monde001Night, _item);
                        GameManager.Instance.worldDayCycleType = GlobalEnums.enumWorldDayCycle.Night;
                        GameManager.Instance.worldtype = GlobalEnums.enumWorldType.Normal;
                    }
                    break;
                case "Monde002IceDay":
                    if(DontLoadMonde == false) {
                        LoadGameObject("Monde002IceDay", Monde002IceDay , _item);
                        GameManager.Instance.worldDayCycleType = GlobalEnums.enumWorldDayCycle.Day;
                        GameManager.Instance.worldtype = GlobalEnums.enumWorldType.Ice;
                    }
                    break;
                case "Monde002IceNight":
                    if(DontLoadMonde == false) {
                        LoadGameObject("Monde002IceNight", Monde002IceNight , _item);
                        GameManager.Instance.worldDayCycleType = GlobalEnums.enumWorldDayCycle.Night;
                        GameManager.Instance.worldtype = GlobalEnums.enumWorldType.Ice;
                    }
                    break;
                case "Monde003BoatDay":
                    if(DontLoadMonde == false) {
                        LoadGameObject("Monde003BoatDay", Monde003BoatDay , _item);
                        GameManager.Instance.worldDayCycleType = GlobalEnums.enumWorldDayCycle.Day;
                        GameManager.Instance.worldtype = GlobalEnums.enumWorldType.Boat;
                    }
                    break;
                case "Monde003BoatNight":
                    if(DontLoadMonde == false) {
                        LoadGameObject("Monde003BoatNight", Monde003BoatNight , _item);
                        GameManager.Instance.worldDayCycleType = GlobalEnums.enumWorldDayCycle.Night;
                        GameManager.Instance.worldtype = GlobalEnums.enumWorldType.Boat;
                    }
                    break;
                case "Barrel":
                    LoadGameObject("Barrel", Barrel , _item);
                    break;
                case "RockBlack1x1Heavy":
                    LoadGameObject("RockBlack1x1Heavy", RockBlack1x1Heavy , _item);
                    break;
                case "RockBlack2x1Heavy":
                    LoadGameObject("RockBlack2x1Heavy", RockBlack2x1Heavy , _item);
                    break;
                case "RockGray1x1":
                    LoadGameObject("RockGray1x1", RockGray1x1 , _item);
                    break;
                case "RockGray2x1":
                    LoadGameObject("RockGray2x1", RockGray2x1 , _item);
                    break;
                case "PlankRock2x2":
                    LoadGameObject("PlankRock2x2", PlankRock2x2 , _item);
                    break;
                case "PlankRock4x2":
                    LoadGameObject("PlankRock4x2", PlankRock4x2 , _item);
                    break;
                case "PlankRockHeavy2x2":
                    LoadGameObject("PlankRockHeavy2x2", PlankRockHeavy2x2 , _item);
                    break;
                case "PlankRockHeavy4x2":
                    LoadGameObject("PlankRockHeavy4x2", PlankRockHeavy4x2 , _item);
                    break;
                case "PlankWood2x2":
                    LoadGameObject("PlankWood2x2", PlankWood2x2 , _item);
                    break;
                case "PlankWood4x2":
                    LoadGameObject("PlankWood4x2", PlankWood4x2 , _item);
                    break;
                case "GiftBoxBlue":
                    LoadGameObject("GiftBoxBlue", GiftBoxBlue , _item);
                    break;
                case "GiftBoxGreen":
                    LoadGameObject("GiftBoxGreen", GiftBoxGreen , _item);
                    break;
                case "GiftBoxPurple":
                    LoadGameObject("GiftBoxPurple", GiftBoxPurple , _item);
                    break;
                case "GiftBoxWhite":
                    LoadGameObject("GiftBoxWhite", GiftBoxWhite , _item);
                    break;
                case "BubbleBoat":
                    LoadGameObject("BubbleBoat", BubbleBoat , _item);
                    break;
                case "GoodJobGameObject":
                    LoadGameObject("GoodJobGameObject", GoodJobGameObject, _item);
                    break;
            }
        }
    }

    /// <summary>
    /// Each line holds a name followed by ten numbers: position x,y,z, rotation x,y,z,w and scale
    /// x,y,z, e.g. "Barrel,1.5,0,0,0,0,0,1,1,1,1". Numbers are parsed with the invariant culture,
    /// so '.' is always the decimal separator. Blank lines, such as the one after a final newline,
    /// are skipped; any other line with fewer than eleven fields throws and leaves the list partly
    /// filled.
    /// </summary>
    private void LoadXML(String levelFileName)
    {
        if(_GameItems==null)
        {
            _GameItems = new List<SaveStructure.GameItems>();
        }            
        _GameItems.Clear();
        // Resources.Load takes a path under a Resources folder without the file extension. A
        // missing asset leaves textAsset null, so the next line throws after the list has already
        // been cleared.
        string filePath = "Levels/" + levelFileName;
        TextAsset textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));        
        // Splitting on '\n' alone leaves a trailing '\r' on each line of a CRLF file. The
        // blank-line check trims it, and Single.Parse accepts it as trailing white space, so such
        // files still load.
        string[] lineArray = textAsset.text.Split("\n"[0]);
        int i = 0;
        for (int j = 0; j < lineArray.Length; j++)
        {
            if (string.IsNullOrEmpty(lineArray[j].Trim()))
                continue;
            // Fields after the eleventh are ignored. The name is not trimmed, so a space around it
            // stops it matching any case in GameItem2Scene.
            string[] fields = lineArray[j].Split(","[0]);
            var gamei = new SaveStructure.GameItems();
            // i counts only non-blank lines, so IDs follow file order; for example, the third item
            // line, named Barrel, gets Barrel_2.
            gamei.ID = fields[0] + "_" + i.ToString();
            gamei.Name = fields[0];
            gamei.posx = Single.Parse(fields[1], System.Globalization.CultureInfo.InvariantCulture);
            gamei.posy = Single.Parse(fields[2], System.Globalization.CultureInfo.InvariantCulture);
            gamei.posz = Single.Parse(fields[3], System.Globalization.CultureInfo.InvariantCulture);
            gamei.rotx = Single.Parse(fields[4], System.Globalization.CultureInfo.InvariantCulture);
            gamei.roty = Single.Parse(fields[5], System.Globalization.CultureInfo.InvariantCulture);
            gamei.rotz = Single.Parse(fields[6], System.Globalization.CultureInfo.InvariantCulture);
            gamei.rotw = Single.Parse(fields[7], System.Globalization.CultureInfo.InvariantCulture);
            gamei.scalex = Single.Parse(fields[8], System.Globalization.CultureInfo.InvariantCulture);
            gamei.scaley = Single.Parse(fields[9], System.Globalization.CultureInfo.InvariantCulture);
            gamei.scalez = Single.Parse(fields[10], System.Globalization.CultureInfo.InvariantCulture);
            _GameItems.Add(gamei);
            i++;
            
        }

    }

    string UTF8ByteArrayToString(byte[] characters)
    {
        // Decodes the whole array. With this constructor, invalid byte sequences become
        // replacement characters instead of throwing.
        UTF8Encoding encoding = new UTF8Encoding();
        String
        constructedString = encoding.GetString(characters, 0, characters.Length);
        return (constructedString);
    }

    byte[] StringToUTF8ByteArray(string pXmlString)
    {
        // GetBytes never writes a byte order mark, so the array holds only the encoded text.
        UTF8Encoding encoding = new UTF8Encoding();
        byte[]
        byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }

    public void reloadLevel()
    {
        // isSaving is true only for the duration of this call.
        isSaving = true;
        // Keeps the world and managers, then rebuilds from the records _GameItems last held. World
        // records are skipped so the kept world is not doubled. Whatever last filled the list
        // decides the result: a level load, forceBuildingScene, or a capture.
        clearScene(true);
        GameItem2Scene(true);
        // The camera is reset after the rebuild, so it moves within the rebuilt level.
        GameManager.Instance.CameraMoveToInitPosition(Camera.main);
        isSaving = false;

    }
}
