/*
 * Records the finger index and position, then notifies C# subscribers before sending the
 * OnLongPress message; RaiseLongPress always returns true.
 */
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/LongPress")]
public class TBLongPress : TBComponent
{
    public Message message = new Message("OnLongPress");

    public event EventHandler<TBLongPress> OnLongPress;

    public bool RaiseLongPress(int fingerIndex, Vector2 fingerPos)
    {
        this.FingerIndex = fingerIndex;
        this.FingerPos = fingerPos;

        if (OnLongPress != null) OnLongPress(this);
        Send(message);
        return true;
    }
}
