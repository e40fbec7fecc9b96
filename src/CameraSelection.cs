/*
 * Moves the selection-screen camera with one position tween and one rotation tween. It travels
 * between the choice panel, the island selector and the level selector, and slides sideways
 * between islands. Each move hides the current panel and restarts the tweens. When the tweens
 * finish, a callback shows the next panel and clears the moving flag, which every public move
 * checks first.
 */
using UnityEngine;

public class CameraSelection : MonoBehaviour
{
    private TweenPosition tp;
    private TweenRotation tr;

    /// <summary>
    /// Set by each public move and cleared only by the finishing callbacks; if a tween never
    /// completes, every later move stays blocked.
    /// </summary>
    public bool moving;
    /// <summary>
    /// Sideways distance between islands, covered in two equal half steps: 10 gives two moves of 5,
    /// and 7 gives 3.5 each because of the float division.
    /// </summary>
    public int separate;
    public GameObject skybox;

    private void Awake()
    {
        this.tp = this.GetComponent<TweenPosition>();
        this.tr = this.GetComponent<TweenRotation>();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void RefreshSkybox(int index)
    {
        // Even world indices show the skybox and odd ones hide it, so index 2 shows it and 3 hides
        // it.
        if (index % 2 == 0)
            skybox.SetActive(true);
        else
            skybox.SetActive(false);
    }

    public void goToChooseIsland(bool back)
    {
        if (this.moving)
            return;

        this.moving = true;

        // Forward pushes the camera 40 along z and tilts it to 7 degrees; going back undoes the
        // push but tilts to 37.
        if (!back)
        {
            SelectionManager.Instance.showPanelChoice(false);
            tp.from = transform.position;
            tp.to = transform.position + new Vector3(0, 0, 40f);
            // The tween invokes the named method on this object when it ends, so the private
            // callbacks below must keep these exact names.
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "showPanelSelectIsland";
            tp.duration = 1.0f;

            tr.from = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            tr.to = new Vector3(7.0f, 0.6f, 0);
            tr.duration = 1.0f;

            // Reset rewinds each tween so it replays from its new from value; only the position
            // tween reports completion, so both share a 1 second duration.
            tp.Reset();
            tp.enabled = true;
            tr.Reset();
            tr.enabled = true;
        }
        else
        {
            SelectionManager.Instance.showPanelSelectIsland(false);

            tp.from = transform.position;
            tp.to = transform.position + new Vector3(0, 0, -40f);
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "showPanelChoice";
            tp.duration = 1.0f;

            tr.from = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            tr.to = new Vector3(37.0f, 0.6f, 0);
            tr.duration = 1.0f;

            tp.Reset();
            tp.enabled = true;
            tr.Reset();
            tr.enabled = true;
        }
    }

    public void goToChooseLevelCreated(bool back)
    {
        if (this.moving)
            return;

        this.moving = true;

        if (!back)
        {
            SelectionManager.Instance.showPanelChoice(false);
            tp.from = transform.position;
            // The level view lies 40 up and 70 ahead; the return trip ends at 35 degrees rather
            // than the 37 used by the island route.
            tp.to = transform.position + new Vector3(0, 40f, 70f);
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "showPanelSelectLevel";
            tp.duration = 1.0f;

            tr.from = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            tr.to = new Vector3(-0.0f, 0.0f, 0);
            tr.duration = 1.0f;

            tp.Reset();
            tp.enabled = true;
            tr.Reset();
            tr.enabled = true;

        }
        else
        {
            SelectionManager.Instance.showPanelSelectLevel(false);

            tp.from = transform.position;
            tp.to = transform.position + new Vector3(0, -40f, -70f);
            tp.eventReceiver = this.gameObject;
            tp.callWhenFinished = "showPanelChoice";
            tp.duration = 1.0f;

            tr.from = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            tr.to = new Vector3(35.0f, 0.6f, 0);
            tr.duration = 1.0f;

            tp.Reset();
            tp.enabled = true;
            tr.Reset();
            tr.enabled = true;
        }
    }


    private void showPanelSelectIsland()
    {
        SelectionManager.Instance.showPanelSelectIsland(true);
        this.moving = false;
    }

    private void showPanelChoice()
    {
        SelectionManager.Instance.showPanelChoice(true);
        this.moving = false;
    }

    private void showPanelSelectLevel()
    {
        SelectionManager.Instance.showPanelSelectLevel(true);
        this.moving = false;
    }

    public void goToRight()
    {
        if (this.moving)
            return;

        this.moving = true;
        // The step runs as two 0.2 second halves so the skybox can switch at the midpoint.
        this.goToRight1();
    }

    private void goToRight1()
    {
        tp.from = transform.position;
        tp.to = transform.position + new Vector3(separate / 2f, 0f, 0);

        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "goToRight2";
        tp.duration = 0.2f;

        tp.Reset();

        tp.enabled = true;
    }

    private void goToRight2()
    {
        // Reads the world index from the island panel at the midpoint; the panel itself is
        // refreshed only once the second half ends.
        RefreshSkybox(SelectionManager.Instance.PanelSelectIsland.GetComponent<panelSelection>().indexWorld);

        tp.from = transform.position;
        tp.to = transform.position + new Vector3(separate / 2f, 0f, 0);

        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "dontMove";
        tp.duration = 0.2f;

        tp.Reset();

        tp.enabled = true;
    }

    public void goToLeft()
    {
        if (this.moving)
            return;

        this.moving = true;
        // Mirrors goToRight, subtracting each half step instead.
        this.goToLeft1();
    }

    private void goToLeft1()
    {
        tp.from = transform.position;
        tp.to = transform.position - new Vector3(separate / 2f, 0f, 0);

        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "goToLeft2";
        tp.duration = 0.2f;

        tp.Reset();

        tp.enabled = true;
    }

    private void goToLeft2()
    {
        RefreshSkybox(SelectionManager.Instance.PanelSelectIsland.GetComponent<panelSelection>().indexWorld);

        tp.from = transform.position;
        tp.to = transform.position - new Vector3(separate / 2f, 0f, 0);

        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "dontMove";
        tp.duration = 0.2f;

        tp.Reset();

        tp.enabled = true;
    }

    private void dontMove()
    {
        // Shared final callback for both side moves: refreshes the island panel, then unlocks
        // further moves.
        SelectionManager.Instance.PanelSelectIsland.GetComponent<panelSelection>().Refresh();
        this.moving = false;
    }
}
