/*
 * Builds and animates the level-selection panel for one world. Start clones a template cube into
 * rows of ten, one row in the lite version and five otherwise, reads each level's saved record to
 * show stars and lock state, and sums the stars; the total is saved and may unlock the next world.
 * The panel starts 50 units above its resting place and Update slides it down, and only then are
 * the cubes' colliders enabled. Level numbers depend on CurrentWorld, which only setWorldNumber
 * assigns, so that call has to come before Start.
 */
using UnityEngine;

public class LevelSelectionScript : MonoBehaviour
{
    public UILabel txtWorldLocked;
    public UILabel txtWorld;
    public UILabel txtStarsCount;
    public UIRoot uiRootSelection;

    public GameObject StarsCountImg;
    public GameObject ButtonHome;

    private Vector3 initialPosition;

    private int CurrentWorld = -1;
    private int StarsCount;

    // Use this for initialization
    private void Awake()
    {
        StarsCount = 0;
    }

    private void Start()
    {
        GameObject[] goTxts = GameObject.FindGameObjectsWithTag("txtFullVersion");
        for (int i = 0; i < goTxts.Length; i++)// use of for instead of foreach to avoid to call iterator
        {
            goTxts[i].GetComponent<CCText>().Text = "Click here now to unlock the remaining 280 exclusive additional levels !";
        }

        StarsCount = 0;
        initialPosition = transform.position;
        transform.position = new Vector3(transform.position.x, transform.position.y + 50, transform.position.z);

        // The scene's single template cube is renamed, used as the source for every clone, and
        // destroyed once the grid is built, so only the clones remain.
        GameObject Prefab = GameObject.Find("BubbleBlastSquareLevel");
        Prefab.name = "CubeLevel1";
        var cubeBody = Prefab.transform.FindChild("CubeBody");

        // Row 0 holds levels 1 to 10 of the world, column i taking level i + 1; the next rows
        // continue with 11 to 20 and so on.
        for (int i = 0; i < 10; i++)
            setLevelBox(buildCubeLevel(Prefab, cubeBody, i + 1, i, 0), i + 1);

        if (!MyInApp.Instance.isLiteVersion())
        {
            for (int i = 0; i < 10; i++)
                setLevelBox(buildCubeLevel(Prefab, cubeBody, i + 11, i, 1), i + 11);
            for (int i = 0; i < 10; i++)
                setLevelBox(buildCubeLevel(Prefab, cubeBody, i + 21, i, 2), i + 21);
            for (int i = 0; i < 10; i++)
                setLevelBox(buildCubeLevel(Prefab, cubeBody, i + 31, i, 3), i + 31);
            for (int i = 0; i < 10; i++)
                setLevelBox(buildCubeLevel(Prefab, cubeBody, i + 41, i, 4), i + 41);
        }
        else
        {
            txtWorldLocked.text = "World Locked\nYou need at least\n27 Stars in previous World";
        }

        Destroy(Prefab);

        txtStarsCount.text = "" + StarsCount + "/" + GlobalVariable.Instance.StarsCountMaxPerWorld();

        //SetBarreOut
        if (transform.FindChild("WorldPrevious"))
            transform.FindChild("WorldPrevious").GetComponent<Rigidbody>().Sleep();

        if (transform.FindChild("WorldNext"))
            transform.FindChild("WorldNext").GetComponent<Rigidbody>().Sleep();

        // compute stars world
        PrefsManager.Instance.setWorldStarsCount(CurrentWorld, StarsCount, true);
        // The star total was accumulated by setLevelBox over every cube built above, so the unlock
        // check sees all of them.
        if (StarsCount >= GlobalVariable.Instance.StarsToUnlockNextWorld())
            PrefsManager.Instance.unlockWorld(CurrentWorld + 1, true);

        //VerifyWorldNextUnlocked
        while (CurrentWorld < GlobalVariable.Instance.WorldCountMax(false))
        {
            if (!PrefsManager.Instance.getWorldPref(CurrentWorld + 1).Unlocked)
            {
                Destroy(transform.FindChild("WorldNext").FindChild("WorldNextSparks").gameObject);
            }
            break;
        }

        // remove button more level if not lite version, because all level are available
        if (!MyInApp.Instance.isLiteVersion())
        {
            Destroy(transform.FindChild("BubbleBlastRectangleGetMoreLevels").gameObject);
        }
    }

    // build Cube Level According to row and col level
    private GameObject buildCubeLevel(GameObject Prefab, Transform cubeBody, int LevelNum, int col, int row)
    {
        // Cubes are spaced by their collider size plus 10 percent: with a collider 2 units wide,
        // column 3 sits 6.6 units right of the template, and each row drops by 1.1 collider
        // heights.
        var newPrefabPosition = new Vector3(Prefab.transform.position.x + (cubeBody.GetComponent<Collider>().bounds.size.x + cubeBody.GetComponent<Collider>().bounds.size.x * 0.1f) * col,
            Prefab.transform.position.y - (cubeBody.GetComponent<Collider>().bounds.size.y + cubeBody.GetComponent<Collider>().bounds.size.y * 0.1f) * row,
            Prefab.transform.position.z);

        GameObject newPrefab = (GameObject)Instantiate(Prefab, newPrefabPosition, Quaternion.identity);

        newPrefab.transform.FindChild("CubeBody").FindChild("TxtLevelNumWhite").GetComponent<UILabel>().text = "" + LevelNum;
        // Converts the in-world number to a global level: with LevelPerWorld(false) returning 10,
        // world 3 level 4 becomes level 24.
        newPrefab.transform.FindChild("CubeBody").SendMessage("setLevelNumber", LevelNum + (CurrentWorld - 1) * GlobalVariable.Instance.LevelPerWorld(false), SendMessageOptions.DontRequireReceiver);

        newPrefab.name = "CubeLevel" + LevelNum;
        newPrefab.transform.parent = transform;

        // The world size is fixed at 10 here: in the lite version any global level above 20, such
        // as world 3 level 1, gets the video-reward button.
        if (MyInApp.Instance.isLiteVersion() && LevelNum + 10 * (CurrentWorld - 1) > 20)
        {
            newPrefab.transform.FindChild("CubeBody").SendMessage("setVideoRewardButton", SendMessageOptions.DontRequireReceiver);
        }

        return newPrefab;
    }

    //initStarsLevel and count
    private void setLevelBox(GameObject go, int LevelNum)
    {
        // for the beginning, the number of level can be less then level show
        if (go == null)
            return;

        int CurrentLevel = LevelNum + (CurrentWorld - 1) * GlobalVariable.Instance.LevelPerWorld(false);

        var levelInfo = PrefsManager.Instance.getLevelPref(CurrentLevel);
        // Stored star counts above 3 are clamped and written back, so the display and the world
        // total use at most 3 per level.
        if (levelInfo.Stars > 3)
        {
            levelInfo.Stars = 3;
            PrefsManager.Instance.setLevelPref(levelInfo, true);
            PrefsManager.save();
        }
        StarsCount += levelInfo.Stars;
        go.transform.FindChild("CubeBody").SendMessage("setStar", levelInfo.Stars, SendMessageOptions.DontRequireReceiver);

        // && binds tighter than ||, so the button is disabled when the level is locked and is not
        // level 1, or when the world is locked and is not world 1.
        if ((levelInfo.Unlocked == false) && CurrentLevel != 1 || (PrefsManager.Instance.getWorldPref(CurrentWorld).Unlocked == false) && CurrentWorld != 1)
        {
            go.transform.FindChild("CubeBody").SendMessage("setDesactivateButton", SendMessageOptions.DontRequireReceiver);
        }

        // enable after configuration
        go.transform.FindChild("CubeBody").GetComponent<Collider>().enabled = false;
        // Colliders stay off and bodies asleep while the panel slides in; Update turns the
        // colliders back on when it lands.
        go.transform.FindChild("CubeBody").GetComponent<Rigidbody>().Sleep();
    }

    // Update is called once per frame
    private void Update()
    {
        if (transform.position != initialPosition)
        {
            if (transform.position.y > initialPosition.y)
                transform.Translate(Vector3.up * -50f * Time.deltaTime);
            else if (transform.position.y < 4.772716)
            {
                transform.position = initialPosition;
                // Once the panel snaps home, colliders are enabled only on cubes whose grandparent
                // is this panel, leaving other panels' cubes untouched.
                GameObject[] goBoxs = GameObject.FindGameObjectsWithTag("CubeSelectLevel");

                for (int i = 0; i < goBoxs.Length; i++)// use of for instead of foreach to avoid to call iterator
                {
                    if (goBoxs[i].transform.parent.parent.gameObject == gameObject && goBoxs[i].GetComponent<Collider>() != null)
                        goBoxs[i].GetComponent<Collider>().enabled = true;
                }
            }
        }
    }

    private void setWorldNumber(int world)
    {
        CurrentWorld = world;
        if (CurrentWorld == 1)
            Destroy(transform.FindChild("WorldPrevious").gameObject);

        if (CurrentWorld >= GlobalVariable.Instance.WorldCountMax(false))
            Destroy(transform.FindChild("WorldNext").gameObject);

        txtWorld.text = string.Format(TextManager.GetText("World {0}"), CurrentWorld + "/" + GlobalVariable.Instance.WorldCountMax(false));
        PrefsManager.Instance.computeWorldStar(CurrentWorld);

        if (CurrentWorld == 1)
            Destroy(txtWorldLocked.gameObject);
        else
        {
            if (PrefsManager.Instance.getWorldPref(CurrentWorld).Unlocked)
                Destroy(txtWorldLocked.gameObject);
        }
    }

    public void moveUIRootPosition()
    {
        // Moves the selection root to a random point with each axis from 5000 up to 9999, since
        // the integer Random.Range excludes its upper bound.
        uiRootSelection.transform.position = new Vector3(Random.Range(5000, 10000), Random.Range(5000, 10000), Random.Range(5000, 10000));
    }

    public static float lerpOvershoot(float fromVal, float toVal, float factor)
    {
        return fromVal + (toVal - fromVal) * getOvershootInterpolation(factor, 2f);
    }

    public static float getOvershootInterpolation(float input, float tension)
    {
        input -= 1;
        // Back-ease-out curve: 0 maps to 0 and 1 to 1, but with tension 2 an input of 0.5 gives
        // 0.25 * (3 * -0.5 + 2) + 1 = 1.125, so lerpOvershoot passes the target before settling.
        return (input * input * ((tension + 1) * input + tension) + 1);
    }
}
