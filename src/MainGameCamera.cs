/*
 * Drives an editor camera that orbits a pivot object between four fixed side views and a matching
 * top view, and turns finger presses, taps and drags into selecting, moving, rotating, deleting
 * and placing scene objects. RotateTo starts an animated turn, and Update steps it each frame
 * around CubePointer. When the accumulated angle reaches the target, Update changes position or
 * isUp and then snaps the camera and the two helper colliders to that view's fixed pose. The
 * gesture handlers are subscribed in OnEnable and removed in OnDisable and OnDestroy. They read
 * and write the shared selection state on EditorManager.Instance, and every placement and gizmo
 * offset depends on the current position and isUp.
 */
using UnityEngine;

public class MainGameCamera : MonoBehaviour {
    /// <summary>
    /// Pivot for every RotateAround call. Only its position is read, so animated turns and free
    /// drags orbit that point.
    /// </summary>
    public GameObject CubePointer;
    /// <summary>
    /// Moved and rescaled by both collider methods, and re-rotated at the end of each animated turn
    /// to copy the camera's pitch or yaw. In side views ColliderReplace can slide it to a selected
    /// object's depth.
    /// </summary>
    public GameObject TheCollider;
    /// <summary>
    /// Always given TheCollider's rotation at the end of a turn. Its position comes only from the
    /// per-view table in colliderReplace.
    /// </summary>
    public GameObject BottomCollider;
    /// <summary>
    /// Which of the four side views the camera is in. Only nextPosition changes it, after a
    /// horizontal turn completes, and every per-view switch reads it. A value outside the four
    /// listed cases makes those switches do nothing.
    /// </summary>
    public GlobalEnums.enumCameraPosition position;
    /// <summary>
    /// True when the camera looks straight down (pitch 90 in ReplaceCamera). It is set when a
    /// vertical turn finishes, and every method uses it to choose between its top-view and
    /// side-view tables.
    /// </summary>
    public bool isUp;
    /// <summary>
    /// Set by RotateTo and cleared by Update once the target angle is reached. While it is set,
    /// RotateTo drops new requests.
    /// </summary>
    private bool isRotating;
    /// <summary>
    /// Signed target of the current turn in degrees. Update reads its sign to choose the turn
    /// direction; for example, a horizontal -90 orbits the negative way and then advances position
    /// with aDroite true.
    /// </summary>
    private int angleToMove;
    /// <summary>
    /// True selects the vertical tilt branch of Update; false selects the horizontal orbit branch.
    /// </summary>
    private bool goToUp;
    /// <summary>
    /// Degrees turned so far in the current animation, reset to 0 by RotateTo. The starting -1 is
    /// never read, because isRotating starts false.
    /// </summary>
    private float factor=-1;
    /// <summary>
    /// Turn speed in degrees per second. At 60 frames per second each frame adds about 3.33
    /// degrees, so a 90-degree turn ends after about 27 frames.
    /// </summary>
    private int vitesseAnimRot=200;
    /// <summary>
    /// Index of the finger that began the current drag, or -1 when there is none. Drag moves from
    /// any other finger are ignored.
    /// </summary>
    private int dragFingerIndex=-1;

	/// <summary>
	/// FingerGestures exposes these as static events, so the subscriptions stay in place until they
	/// are removed. OnDisable and OnDestroy remove them.
	/// </summary>
	void OnEnable () {
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
	}

    /// <summary>
    /// Every handler OnEnable adds is removed, so a disabled component receives no presses.
    /// </summary>
    void OnDisable()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;

    }

    void Start ()
    {
        
        //gestion des Tap, 1 doigt uniquement integrale
        var gesturesTap=FingerGestures.Defaults.Tap;
        // Configures the shared default tap recognizer before any gesture is handled: one finger
        // only, complete reset, and a movement tolerance of 10.
        gesturesTap.RequiredFingerCount=1;
        gesturesTap.ResetMode=GestureRecognizer.GestureResetMode.COMPLETELY;
        gesturesTap.MoveTolerance=10;
        gesturesTap.MaxDuration=0;

        //gestion des Drag, 1 doigt uniquement integrale
        var gesturesDrag=FingerGestures.Defaults.Drag;
        // The drag recognizer also takes a single finger, but it is given the larger movement
        // tolerance of 15.
        gesturesDrag.RequiredFingerCount = 1;
        gesturesDrag.MoveTolerance = 15;
        gesturesDrag.ResetMode = GestureRecognizer.GestureResetMode.COMPLETELY;





    }

    void OnDestroy ()
    {
        
        // Removes the same five handlers again. In C#, removing a delegate that is not subscribed
        // has no effect, so running after OnDisable changes nothing.
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }
    // Update is called once per frame
    void Update () {
        // While an object is selected, its move gizmo is re-placed every frame, so it follows the
        // object as drags move it and as the camera turns.
        if (EditorManager.Instance.ObjetSelected != null)
        {
            MoveSelectionReplace();
        }
        // Animated turn: each frame rotates the camera by vitesseAnimRot * deltaTime around
        // CubePointer and moves factor by the same amount, until factor passes the target.
        // ReplaceCamera then snaps the pose, so any overshoot from the last step is discarded.
        if (isRotating)
        {

            if (goToUp)
            {
                // On a vertical turn, a negative angle tilts back down to the side view, and zero
                // or positive goes to the top view. The axis is world right for derriere and the
                // fallback case, and world back for gauche and droite.
                if (angleToMove < 0)
                {
                    if (position == GlobalEnums.enumCameraPosition.derriere)
                    {
                        // Here factor grows while angleToMove is negative, so the stop test
                        // compares against its negation. With -90, the loop stops once factor
                        // reaches 90.
                        factor += vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.right, vitesseAnimRot * Time.deltaTime);
                        if (factor >= -angleToMove)
                        {
                            isRotating = false;
                            
                            // isUp is cleared before colliderReplace and ReplaceCamera run, so
                            // both pick their side-view tables.
                            isUp = false;
                            colliderReplace();
                            // As in the upward branches, ReplaceCamera runs before the collider
                            // copies the pitch, so it takes the snapped angle, not the overshoot.
                            ReplaceCamera();
                            // Copies only the camera's local pitch onto TheCollider and keeps the
                            // collider's own yaw and roll.
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                        }
                    }
                    else if (position == GlobalEnums.enumCameraPosition.gauche)
                    {
                        // For gauche, factor decreases and the step about world back is negative,
                        // so the stop test is the plain factor <= angleToMove.
                        factor -= vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.back, -vitesseAnimRot * Time.deltaTime);
                        if (factor <= angleToMove)
                        {
                            isRotating = false;
                            
                            isUp = false;
                            colliderReplace();
                            ReplaceCamera();
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                        }
                    }
                    else if (position == GlobalEnums.enumCameraPosition.droite)
                    {
                        // Mirror of gauche: factor counts up, and the step about world back is
                        // positive.
                        factor += vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.back, vitesseAnimRot * Time.deltaTime);
                        if (factor >= -angleToMove)
                        {
                            isRotating = false;
                            
                            isUp = false;
                            colliderReplace();
                            ReplaceCamera();
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                        }
                    }
                    else
                    {
                        // Fallback branch, reached for face and any unlisted value. It turns about
                        // world right in the opposite direction to derriere.
                        factor -= vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.right, -vitesseAnimRot * Time.deltaTime);
                        if (factor <= angleToMove)
                        {
                            isRotating = false;
                            
                            isUp = false;
                            colliderReplace();
                            ReplaceCamera();
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                        }
                    }
                }
                else
                {
                    // Upward tilt: angleToMove is zero or positive here. An angle of 0 meets its
                    // stop test on the first frame and still sets isUp.
                    if (position == GlobalEnums.enumCameraPosition.derriere)
                    {
                        factor -= vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.right, -vitesseAnimRot * Time.deltaTime);
                        // With angleToMove at 90, factor runs down from 0 and stops at -90 or
                        // below.
                        if (factor <= -angleToMove)
                        {
                            isRotating = false;
                            // Set before ReplaceCamera and colliderReplace, so both use their
                            // top-view tables.
                            isUp = true;
                            ReplaceCamera();
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                            colliderReplace();
                        }
                    }
                    else if (position == GlobalEnums.enumCameraPosition.gauche)
                    {
                        // For gauche the upward turn reverses the downward one: factor counts up
                        // and the step about world back is positive.
                        factor += vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.back, vitesseAnimRot * Time.deltaTime);
                        if (factor >= angleToMove)
                        {
                            isRotating = false;
                            isUp = true;
                            ReplaceCamera();
                            
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                            colliderReplace();
                        }
                    }
                    else if (position == GlobalEnums.enumCameraPosition.droite)
                    {
                        factor -= vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.back, -vitesseAnimRot * Time.deltaTime);
                        if (factor <= -angleToMove)
                        {
                            isRotating = false;
                            isUp = true;
                            ReplaceCamera();
                            
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                            colliderReplace();

                        }
                    }
                    else
                    {
                        factor += vitesseAnimRot * Time.deltaTime;
                        transform.RotateAround(CubePointer.transform.position, Vector3.right, vitesseAnimRot * Time.deltaTime);
                        if (factor >= angleToMove)
                        {
                            isRotating = false;
                            isUp = true;
                            ReplaceCamera();
                            
                            TheCollider.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles.x, TheCollider.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                            BottomCollider.transform.rotation = TheCollider.transform.rotation;
                            colliderReplace();
                        }
                    }
                }
            }
            else
            {
                // Horizontal orbit about world up. The sign of angleToMove sets the direction and,
                // on completion, which neighbouring view nextPosition moves to.
                if (angleToMove < 0)
                {
                    factor -= vitesseAnimRot * Time.deltaTime;
                    transform.RotateAround(CubePointer.transform.position, Vector3.up, -vitesseAnimRot * Time.deltaTime);
                    if (factor <= angleToMove)
                    {
                        isRotating = false;
                        // position must change before ReplaceCamera so the snap uses the new view.
                        // For example, a negative turn from face ends in droite.
                        nextPosition(true);
                        ReplaceCamera();
                        // Copies the camera's yaw onto TheCollider and keeps the collider's pitch
                        // and roll.
                        TheCollider.transform.rotation = Quaternion.Euler(TheCollider.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                        BottomCollider.transform.rotation = TheCollider.transform.rotation;
                        colliderReplace();
                    }
                }
                else
                {
                    factor += vitesseAnimRot * Time.deltaTime;
                    transform.RotateAround(CubePointer.transform.position, Vector3.up, vitesseAnimRot * Time.deltaTime);
                    // An angle of 0 also lands in this branch. It finishes on the first frame and
                    // still moves position one step with aDroite false, for example from face to
                    // gauche.
                    if (factor >= angleToMove)
                    {
                        isRotating = false;
                        nextPosition(false);
                        ReplaceCamera();
                        TheCollider.transform.rotation = Quaternion.Euler(TheCollider.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, TheCollider.transform.localEulerAngles.z);
                        BottomCollider.transform.rotation = TheCollider.transform.rotation;
                        colliderReplace();
                    }

                }
            }
        }
    }
    private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        // Records which finger owns the drag, so that only its moves are applied.
        dragFingerIndex = fingerIndex;

    }

    // Here the actual drag handling takes place
    private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // If a ray from Input.mousePosition meets anything on layer 12 (mask 1 << 12), the move is
        // cancelled. The tap and press handlers apply the same check.
        if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, 1 << 12))
            return;
        // Only the Editeur panel accepts edits or camera drags.
        if (EditorManager.Instance.currentPanel != GlobalEnums.enumPanel.Editeur)
            return;
		// Moves from a finger other than the one recorded at drag begin, or moves after the drag
		// has ended, are ignored.
		if (dragFingerIndex!=fingerIndex)
		        return;
        //move in build mode
        if (EditorManager.Instance.BuiltMode)
        {
            // In build mode, a drag with no movement mode chosen or no object selected does
            // nothing. It does not fall through to the camera orbit below.
            if (EditorManager.Instance.movement == GlobalEnums.enumMovement.None)
                return;
            if (EditorManager.Instance.ObjetSelected != null)
            {
                //translation
                Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                RaycastHit RH;
                // Translation follows the point where the pointer ray meets layer 11 (mask 1 <<
                // 11). If that ray misses, nothing moves.
                if (Physics.Raycast(ray, out RH, Mathf.Infinity, 1 << 11) && EditorManager.Instance.movement==GlobalEnums.enumMovement.Translation)
                {
                    if (!isUp)
                    {
                        // Side view: the object jumps to the hit point on all three axes.
                        EditorManager.Instance.ObjetSelected.transform.position = new Vector3(RH.point.x, RH.point.y, RH.point.z);
                    }
                    else
                    {
                        // Top view: only x and z follow the hit point, so the object keeps its
                        // height.
                        EditorManager.Instance.ObjetSelected.transform.position = new Vector3(RH.point.x, EditorManager.Instance.ObjetSelected.transform.position.y, RH.point.z);
                    }

                }
                //rotation
                if (EditorManager.Instance.movement == GlobalEnums.enumMovement.Rotation)
                {
                    // Each drag pixel turns the object by a fifth of a degree, so a delta of 10
                    // gives 2 degrees. Only the larger component of delta is used, and ties go to
                    // x.
                    var selected = EditorManager.Instance.ObjetSelected;
                    if (!isUp)
                    {
                        if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
                        {
                            // Side view, mostly horizontal drag: always a yaw about y, whatever
                            // the position.
                            EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y - delta.x / 5, selected.transform.localEulerAngles.z);
                        }
                        else
                        {
                            // Side view, mostly vertical drag: the axis is z for droite and gauche
                            // and x for derriere and face, with the sign chosen per position.
                            if (position == GlobalEnums.enumCameraPosition.droite)
                            {
                                EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z + delta.y / 5);
                            }
                            else
                            {
                                if (position == GlobalEnums.enumCameraPosition.gauche)
                                {
                                    EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z - delta.y / 5);
                                }
                                else
                                {
                                    if (position == GlobalEnums.enumCameraPosition.derriere)
                                    {
                                        EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x - delta.y / 5, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z);
                                    }
                                    else
                                    {
                                        // Reached for face and any unlisted position.
                                        EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x + delta.y / 5, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
                        {
                            // Top view, mostly horizontal drag: the axis is x for droite and
                            // gauche and z for derriere and face, with the sign chosen per
                            // position.
                            if (position == GlobalEnums.enumCameraPosition.droite)
                            {
                                EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x + delta.x / 5, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z);
                            }
                            else
                            {
                                if (position == GlobalEnums.enumCameraPosition.gauche)
                                {
                                    EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x - delta.x / 5, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z);
                                }
                                else
                                {
                                    if (position == GlobalEnums.enumCameraPosition.derriere)
                                    {
                                        EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z + delta.x / 5);

                                    }
                                    else
                                    {
                                        EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z - delta.x / 5);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Top view, mostly vertical drag: uses the same axes and signs as the
                            // side view's vertical case.
                            if (position == GlobalEnums.enumCameraPosition.droite)
                            {
                                EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z + delta.y / 5);
                            }
                            else
                            {
                                if (position == GlobalEnums.enumCameraPosition.gauche)
                                {
                                    EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z - delta.y / 5);
                                }
                                else
                                {
                                    if (position == GlobalEnums.enumCameraPosition.derriere)
                                    {
                                        EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x - delta.y / 5, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z);

                                    }
                                    else
                                    {
                                        EditorManager.Instance.ObjetSelected.transform.rotation = Quaternion.Euler(selected.transform.localEulerAngles.x + delta.y / 5, selected.transform.localEulerAngles.y, selected.transform.localEulerAngles.z);
                                    }
                                }
                            }

                        }

                    }
                }
            }

        }

        else
        {
            // Outside build mode, a drag orbits the camera freely about world up by delta.x * 10 *
            // deltaTime degrees; 5 pixels at 0.02 s gives 1 degree. position is not updated, so a
            // later ReplaceCamera call snaps back to the stored view's fixed pose.
            transform.RotateAround(CubePointer.transform.position, Vector3.up, delta.x * 10 * Time.deltaTime);
		     }
    }

    /// <summary>
    /// Starts an animated turn that Update carries out: up true tilts between the side and top
    /// views, and up false orbits to a neighbouring side view. Requests made while a turn runs are
    /// dropped, not queued. A tilt of 90 while already on top is also dropped, as is a tilt of -90
    /// while already at the side; no other angle is checked.
    /// </summary>
    public void RotateTo(bool up, int angle)
    {
        if (isRotating)
            return;
        if (isUp && up && angle == 90)
            return;
        if (!isUp && angle == -90 && up)
            return;
        goToUp = up;
        angleToMove = angle;
        // factor restarts at 0, so the stop tests in Update measure only this turn.
        factor = 0;
        isRotating = true;

    }
    /// changement de la position de camera (quand on tourne sur l'axe Y
    private void nextPosition(bool aDroite)
    {
        // aDroite true walks face, droite, derriere, gauche and back to face. False walks the same
        // ring the other way, so two calls with opposite flags cancel out.
        switch (position)
        {
            case GlobalEnums.enumCameraPosition.face:
                if (aDroite)
                {
                    position = GlobalEnums.enumCameraPosition.droite;
                }
                else
                {
                    position = GlobalEnums.enumCameraPosition.gauche;
                }
                break;
            case GlobalEnums.enumCameraPosition.droite:
                if (aDroite)
                {
                    position = GlobalEnums.enumCameraPosition.derriere;

                }
                else
                {
                    position = GlobalEnums.enumCameraPosition.face;
                }
                break;

            case GlobalEnums.enumCameraPosition.gauche:
                if (aDroite)
                {
                    position = GlobalEnums.enumCameraPosition.face;
                }
                else
                {
                    position = GlobalEnums.enumCameraPosition.derriere;
                }
                break;
            case GlobalEnums.enumCameraPosition.derriere:
                if (aDroite)
                {
                    position = GlobalEnums.enumCameraPosition.gauche;
                }
                else
                {
                    position = GlobalEnums.enumCameraPosition.droite;
                }
                break;
            // Any value outside the four views is left unchanged.
            default:
                break;
        }
    }



    /// colliderReplace permet de savoir ou placer le collider en mode pose
    public void colliderReplace()
    {
        // Places both helper colliders from fixed per-view tables. In the top view, TheCollider
        // gets one fixed spot and a 15 x 15 scale for every position. In a side view it is 15 x 12
        // and its spot depends on position. This call undoes any slide made by ColliderReplace for
        // a selected object.
        if (isUp == true)
        {
            TheCollider.transform.localScale = new Vector3(15, 15, 1);
            TheCollider.transform.position = new Vector3(2.2f, 2, -6.8f);
            switch (position)
            {
                case GlobalEnums.enumCameraPosition.face:
                    BottomCollider.transform.position = new Vector3(2f, 5, -14);
                    break;
                case GlobalEnums.enumCameraPosition.droite:
                    BottomCollider.transform.position = new Vector3(10, 5, -7);
                    break;
                case GlobalEnums.enumCameraPosition.gauche:
                    BottomCollider.transform.position = new Vector3(-4, 5, -7);
                    break;
                case GlobalEnums.enumCameraPosition.derriere:
                    BottomCollider.transform.position = new Vector3(2, 5, 0);
                    break;
            }
        }
        else
        {
            TheCollider.transform.localScale = new Vector3(15, 12, 1);
            switch (position)
            {
                case GlobalEnums.enumCameraPosition.face:
                    TheCollider.transform.position = new Vector3(2f, 7.2f, 0);
                    BottomCollider.transform.position = new Vector3(2, 0, -16);
                    break;
                case GlobalEnums.enumCameraPosition.droite:
                    TheCollider.transform.position = new Vector3(-6, 7.2f, -7f);
                    BottomCollider.transform.position = new Vector3(12, 0, -7);
                    break;
                case GlobalEnums.enumCameraPosition.gauche:
                    TheCollider.transform.position = new Vector3(10f, 7.2f, -7f);
                    BottomCollider.transform.position = new Vector3(-8, 0, -7);
                    break;
                case GlobalEnums.enumCameraPosition.derriere:
                    TheCollider.transform.position = new Vector3(2f, 7.2f, -15);
                    BottomCollider.transform.position = new Vector3(2, 0, 3);
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// ColliderReplace permet de placer le collider de sol en fonction de la position de la camera
    /// </summary>
    /// <param name="o"></param>
    private void ColliderReplace(GameObject o)
    {
        // Differs from colliderReplace only in the case of its name. In the top view it leaves
        // TheCollider alone.
        if (isUp == true)
        {
            return;
        }
        // Moves TheCollider along the axis the camera looks down, to the object's coordinate on
        // that axis, and keeps the other two. From the yaws in ReplaceCamera, that axis is z for
        // face and derriere and x for droite and gauche; a face-view object at z -4 moves the
        // collider to z -4.
        switch (position)
        {
            case GlobalEnums.enumCameraPosition.face:
                TheCollider.transform.position = new Vector3(TheCollider.transform.position.x, TheCollider.transform.position.y, o.transform.position.z);
                break;
            case GlobalEnums.enumCameraPosition.droite:
                TheCollider.transform.position = new Vector3(o.transform.position.x, TheCollider.transform.position.y, TheCollider.transform.position.z);
                break;
            case GlobalEnums.enumCameraPosition.gauche:
                TheCollider.transform.position = new Vector3(o.transform.position.x, TheCollider.transform.position.y, TheCollider.transform.position.z);
                break;
            case GlobalEnums.enumCameraPosition.derriere:
                TheCollider.transform.position = new Vector3(TheCollider.transform.position.x, TheCollider.transform.position.y, o.transform.position.z);
                break;
        }
    }

    /// <summary>
    /// ReplaceCamera permet de replacer la camera en fonction de sa position et de l'axe isUp
    /// </summary>
    public void ReplaceCamera()
    {
        // Snaps the camera to one of eight absolute poses chosen by isUp and position. Top views
        // sit at height 30, pitched 90 degrees down; side views sit at height 7, level. Yaw is 0,
        // 270, 90 or 180 for face, droite, gauche and derriere. Because the poses are absolute,
        // the per-frame steps of a turn leave no drift. An unlisted position leaves the camera
        // where it is.
        if (isUp)
        {
            switch (position)
            {
                case GlobalEnums.enumCameraPosition.face:
                    gameObject.transform.position = new Vector3(2.2f, 30, -7f);
                    gameObject.transform.rotation = Quaternion.Euler(90, 0, 0);
                    break;
                case GlobalEnums.enumCameraPosition.droite:
                    gameObject.transform.position = new Vector3(1.1f, 30, -6.5f);
                    gameObject.transform.rotation = Quaternion.Euler(90, 270, 0);
                    break;
                case GlobalEnums.enumCameraPosition.gauche:
                    gameObject.transform.position = new Vector3(3.5f, 30, -6.5f);
                    gameObject.transform.rotation = Quaternion.Euler(90, 90, 0);
                    break;
                case GlobalEnums.enumCameraPosition.derriere:
                    gameObject.transform.position = new Vector3(2.2f, 30, -9f);
                    gameObject.transform.rotation = Quaternion.Euler(90, 180, 0);
                    break;
            }
        }
        else
        {
            switch (position)
            {
                case GlobalEnums.enumCameraPosition.face:
                    gameObject.transform.position = new Vector3(2.2f, 7, -35f);
                    gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                    break;
                case GlobalEnums.enumCameraPosition.droite:
                    gameObject.transform.position = new Vector3(31f, 7, -7f);
                    gameObject.transform.rotation = Quaternion.Euler(0, 270, 0);
                    break;
                case GlobalEnums.enumCameraPosition.gauche:
                    gameObject.transform.position = new Vector3(-26, 7, -6.75f);
                    gameObject.transform.rotation = Quaternion.Euler(0, 90, 0);
                    break;
                case GlobalEnums.enumCameraPosition.derriere:
                    gameObject.transform.position = new Vector3(2.2f, 7, 22);
                    gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);
                    break;
            }
        }
    }
    public void MoveSelectionReplace()
    {
        // selected is read in every listed case, so a selection must exist. Update calls this only
        // when one does, and the handlers call it right after assigning one.
        GameObject selected = EditorManager.Instance.ObjetSelected;
        // The gizmo takes the camera's local angles, so it is turned the same way as the view.
        EditorManager.Instance.MoveSelection.transform.rotation = Quaternion.Euler(gameObject.transform.localEulerAngles);
        // The gizmo sits 3 units above the object. In the top view it is offset 2 units toward the
        // top of the screen (+z at yaw 0). In a side view it is offset 3 units toward the camera;
        // a face-view object at (1, 0, 5) puts the gizmo at (1, 3, 2).
        if (isUp)
        {
            switch (position)
            {
                case GlobalEnums.enumCameraPosition.face:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(0, 3, 2);
                    break;
                case GlobalEnums.enumCameraPosition.droite:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(-2, 3, 0);
                    break;
                case GlobalEnums.enumCameraPosition.gauche:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(2, 3, 0);
                    break;
                case GlobalEnums.enumCameraPosition.derriere:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(0, 3, -2);
                    break;
            }
        }
        else
        {
            switch (position)
            {
                case GlobalEnums.enumCameraPosition.face:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(0, 3, -3);
                    break;
                case GlobalEnums.enumCameraPosition.droite:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(3, 3, 0);
                    break;
                case GlobalEnums.enumCameraPosition.gauche:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(-3, 3, 0);
                    break;
                case GlobalEnums.enumCameraPosition.derriere:
                    EditorManager.Instance.MoveSelection.transform.position = selected.transform.position + new Vector3(0, 3, 3);
                    break;
            }
        }
    }
    // Invoked when a finger has finished dragging the object (i.e dragging ended or finger was lifted)
    private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
		// Returns to the no-drag value the field starts with, so DragMove ignores every finger
		// until the next DragBegin.
		dragFingerIndex=-1;
	}


    /// <summary>
    /// Tap handler. In build mode it acts on gizmo parts named delete, rotation and translation,
    /// and otherwise selects or deselects by the tapped object's root. Tapping empty space in any
    /// mode clears the selection and resets the colliders; tapping an object outside build mode
    /// does nothing.
    /// </summary>
    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, 1 << 12))
            return;
        if (EditorManager.Instance.currentPanel != GlobalEnums.enumPanel.Editeur)
            return;
        RaycastHit RH;
        Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        GameObject collided = null;
        // Unlike the drag raycasts, this one uses Unity's default layer mask, so the nearest
        // collider on those layers decides the tap.
        if (Physics.Raycast(ray, out RH))
            collided = RH.collider.gameObject;


        //a l'interieur de l'objet
        if (collided != null)
        {
            //Si on est en mode Construction
            if (EditorManager.Instance.BuiltMode)
            {
                
                //suppression d'un objet
                if (collided.name == "delete")
                {
                    // Destroys the currently selected object, not the tapped gizmo part, then
                    // clears the selection, hides the gizmo and resets the move mode.
                    Destroy(EditorManager.Instance.ObjetSelected);
                    EditorManager.Instance.ObjetSelected = null;
                    EditorManager.Instance.MoveSelection.SetActive(false);
                    EditorManager.Instance.unSelectMove();
                    return;
                }
                 //rotation d'un objet
                if (collided.name == "rotation")
                {
					EditorManager.Instance.selectRotation();
					return;
				}
				  //translation d'un objet
                if (collided.name == "translation")
                {
					EditorManager.Instance.selectTranslation();
					return;
				}

				
				//on recupere l'objet parent si il y en a un
				while(collided.transform.parent)
                {
                    // Climbing to the root means a tap on any child part selects the whole object,
                    // and the name tests below use the root's name.
                    collided = collided.transform.parent.gameObject;
                }

                // Touching the selected object again changes nothing. If both the press and the
                // tap handler run for one touch, the second finds the object already selected and
                // stops here.
                if (collided == EditorManager.Instance.ObjetSelected)
                {
                    return;
                }

                //si l'objet est déplaçable alors on le sélectionne
                if(SaveManager.Instance.objectAbleToMove.containName(collided.name))
                {
                    // Before switching, the previous object gets back the material saved when it
                    // was selected. There is only one saved slot, so only one object is
                    // highlighted at a time.
                    if (EditorManager.Instance.ObjetSelected != null)
                    {
                        EditorManager.Instance.ObjetSelected.GetComponentInChildren<Renderer>().material = EditorManager.Instance.ObjectSelectedMaterial;
                        EditorManager.Instance.ObjetSelected = null;
                        EditorManager.Instance.MoveSelection.SetActive(false);
                        EditorManager.Instance.unSelectMove();
                    }
                    EditorManager.Instance.ObjetSelected = collided;
                    // In a side view, slides TheCollider to the new object's depth, so translation
                    // raycasts meet it at that depth.
                    ColliderReplace(collided);
                    // The original material must be saved before the highlight is assigned, or the
                    // later restore would put the highlight back.
                    EditorManager.Instance.ObjectSelectedMaterial = collided.GetComponentInChildren<Renderer>().material;
                    collided.GetComponentInChildren<Renderer>().material = EditorManager.Instance.MaterialForObject;

                    if (collided.name=="CageWithBB")
                    {
                        EditorManager.Instance.showMoveSelection(true,false);
                    }
                    else
                    {
                        EditorManager.Instance.showMoveSelection(true);
                    }
                    MoveSelectionReplace();
                    // A new selection always starts in translation mode.
                    EditorManager.Instance.selectTranslation();

                }
                //objet non déplaçable
                else
                {
                    if (EditorManager.Instance.ObjetSelected != null)
                    {
                        EditorManager.Instance.ObjetSelected.GetComponentInChildren<Renderer>().material = EditorManager.Instance.ObjectSelectedMaterial;
                        EditorManager.Instance.ObjetSelected = null;
                        EditorManager.Instance.MoveSelection.SetActive(false);
                        EditorManager.Instance.unSelectMove();
                    }
                    // Tapping an object that cannot move deselects and also returns the colliders
                    // to their fixed places, undoing ColliderReplace's slide.
                    colliderReplace();
                }
            }
            
        }
        else
        {
            // Tapping empty space clears any selection in the same order as a switch: restore the
            // material, clear the selection, hide the gizmo, reset the move mode.
            if (EditorManager.Instance.ObjetSelected != null)
            {
                EditorManager.Instance.ObjetSelected.GetComponentInChildren<Renderer>().material = EditorManager.Instance.ObjectSelectedMaterial;
                EditorManager.Instance.ObjetSelected = null;
                EditorManager.Instance.MoveSelection.SetActive(false);
                EditorManager.Instance.unSelectMove();
            }
            colliderReplace();
        }
    }

    /// <summary>
    /// Press handler. It applies the same selection rules as the tap handler but leaves gizmo
    /// presses to it. When a build-mode press lands on an object that cannot be selected while an
    /// object is waiting to be added, it places a new instance at the pressed point.
    /// </summary>
    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, 1 << 12))
            return;
        if (EditorManager.Instance.currentPanel != GlobalEnums.enumPanel.Editeur)
            return;
        RaycastHit RH;
        Ray ray = gameObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        GameObject collided = null;
        // Uses the default layer mask, as the tap handler does.
        if (Physics.Raycast(ray, out RH))
            collided = RH.collider.gameObject;


        //a l'interieur d'un objet
        if (collided != null)
        {
            //mode construction
            if(EditorManager.Instance.BuiltMode)
            {
                
                // Gizmo parts return without touching the selection; the tap handler performs
                // their action.
                if (collided.name == "delete")
                {
                    return;
                }

                if (collided.name == "rotation")
                {
                    return;
                }

                if (collided.name == "translation")
                {
                    return;
                }
                
                //on recupere l'objet parent si il y en a un
                while(collided.transform.parent)
                {
                    collided = collided.transform.parent.gameObject;
                }                

                if (collided == EditorManager.Instance.ObjetSelected)
                {
                    return;
                }

                // Selection steps are the same as in the tap handler, including saving the
                // material before highlighting.
                if (SaveManager.Instance.objectAbleToMove.containName(collided.name))
                {
                    if (EditorManager.Instance.ObjetSelected != null)
                    {
                        EditorManager.Instance.ObjetSelected.GetComponentInChildren<Renderer>().material = EditorManager.Instance.ObjectSelectedMaterial;
                        EditorManager.Instance.ObjetSelected = null;
                        EditorManager.Instance.MoveSelection.SetActive(false);
                        EditorManager.Instance.unSelectMove();
                    }
                    EditorManager.Instance.ObjetSelected = collided;
                    ColliderReplace(collided);
                    EditorManager.Instance.ObjectSelectedMaterial = collided.GetComponentInChildren<Renderer>().material;
                    collided.GetComponentInChildren<Renderer>().material = EditorManager.Instance.MaterialForObject;

                    if (collided.name == "CageWithBB")
                    {
                        EditorManager.Instance.showMoveSelection(true,false);
                    }
                    else
                    {
                        EditorManager.Instance.showMoveSelection(true);
                    }

                    MoveSelectionReplace();
                    EditorManager.Instance.selectTranslation();

                }
                else
                {
                    if (EditorManager.Instance.ObjetSelected != null)
                    {
                        EditorManager.Instance.ObjetSelected.GetComponentInChildren<Renderer>().material = EditorManager.Instance.ObjectSelectedMaterial;
                        EditorManager.Instance.ObjetSelected = null;
                        EditorManager.Instance.MoveSelection.SetActive(false);
                        EditorManager.Instance.unSelectMove();
                    }
                    // Placement happens only after this deselection, so placing a new object
                    // always leaves nothing selected.
                    colliderReplace();

                        //si on est en train de placer un objet mode construction
                        if (EditorManager.Instance.objectToAdd!=null &&
						    EditorManager.Instance.objectToAddPrefab!=null)
                        {
						// An object is placed only when both pending fields are set. The surface
						// is found again by layer, layer 11 first and then layer 13, and the press
						// is dropped if neither is hit. RH then holds the hit used for
						// positioning.
						collided = null;
						//test pour savoir si on est sur le sol
						if(Physics.Raycast(ray, out RH, Mathf.Infinity, 1 << 11))
                        {
							collided=RH.collider.gameObject;
						}
						else if(Physics.Raycast(ray, out RH, Mathf.Infinity, 1 << 13))
						{
							collided=RH.collider.gameObject;
						}
                        else
						{
							return;
						}
						// Only hits named ColliderSelect or IslandCollider accept a placement. Any
						// other surface on those layers drops the press and keeps the pending
						// object.
						if(collided.name!="ColliderSelect" && collided.name!="IslandCollider")
						{
							return;
						}
							
						// The pending fields are cleared right after instantiating, so each pick
						// from the panel places exactly one instance.
						GameObject tmp=Instantiate(EditorManager.Instance.objectToAddPrefab);

                        EditorManager.Instance.objectToAdd = null;
                        EditorManager.Instance.objectToAddPrefab = null;

                        // Unity names instances with the seven-character suffix (Clone). Removing
                        // it gives the instance the prefab's name, which name-based checks such as
                        // objectAbleToMove.containName and the CageWithBB test compare against.
                        tmp.name = tmp.name.Remove(tmp.name.Length - 7);
                            //suppression de la refuse collision
                            Destroy(EditorManager.Instance.PanelItemSelected.transform.GetComponentInChildren<RefuseCollision>().gameObject);
                            // Removes the RefuseCollision child from the chosen panel item and
                            // hides that item's cross.
                            EditorManager.Instance.PanelItemSelected.GetComponent<PanelItemSelected>().showCross(false);

                            //on place l'objet en milieu de collider si on construit à l'interieur d'une ile
                            if (!isUp)
                            {
							// Side view on ColliderSelect: the instance is placed 10 units from
							// the hit point toward that view's camera. For example, face subtracts
							// 10 from z, since the face camera sits at z -35.
							if(collided.name=="ColliderSelect")
							{
								switch(position)
								{
									case GlobalEnums.enumCameraPosition.face:
									tmp.transform.position=RH.point+new Vector3(0,0,-10);
									break;
									case GlobalEnums.enumCameraPosition.derriere:
									tmp.transform.position=RH.point+new Vector3(0,0,10);
									break;
									case GlobalEnums.enumCameraPosition.droite:
									tmp.transform.position=RH.point+new Vector3(10,0,0);
									break;
									case GlobalEnums.enumCameraPosition.gauche:
									tmp.transform.position=RH.point+new Vector3(-10,0,0);
									break;
								}
							}
							else if(collided.name=="IslandCollider")
							{
								// On IslandCollider, the instance is raised by half the
								// world-space bounds centre height of a collider, read before the
								// instance is moved. That collider is the first child's when that
								// child has one, otherwise the root's. A bounds centre at y 2
								// lifts the instance 1 unit above the hit point.
								if(tmp.transform.GetChildCount()>0)
								{
									if(tmp.transform.GetChild(0).GetComponent<Collider>())
									{
										tmp.transform.position=RH.point+new Vector3(0,tmp.transform.GetChild(0).GetComponent<Collider>().bounds.center.y/2,0);
									}
									else
									{
										tmp.transform.position=RH.point+new Vector3(0,tmp.GetComponent<Collider>().bounds.center.y/2,0);
									}
								}
								else
								{
									tmp.transform.position=RH.point+new Vector3(0,tmp.GetComponent<Collider>().bounds.center.y/2,0);
								}
							}
						}
						else
						{
							// Top view: every accepted surface uses the same lift as
							// IslandCollider, with no offset toward the camera.
							if(tmp.transform.GetChildCount()>0)
							{
								if(tmp.transform.GetChild(0).GetComponent<Collider>())
								{
									tmp.transform.position=RH.point+new Vector3(0,tmp.transform.GetChild(0).GetComponent<Collider>().bounds.center.y/2,0);
								}
								else
								{
									tmp.transform.position=RH.point+new Vector3(0,tmp.GetComponent<Collider>().bounds.center.y/2,0);
								}
							}
							else
							{
								tmp.transform.position=RH.point+new Vector3(0,tmp.GetComponent<Collider>().bounds.center.y/2,0);
							}

                            }

                        }
            }
            
        }
        }
    }
}
