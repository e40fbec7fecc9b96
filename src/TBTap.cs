/*
 * Records the finger index and position, then raises the OnTap event before sending its message;
 * RaiseTap does not read tapMode and always returns true.
 */
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent
{
    public enum TapMode { SingleTap, DoubleTap };
    public TapMode tapMode = TapMode.SingleTap;


    public Message message = new Message("OnTap");

    public event EventHandler<TBTap> OnTap;

    public bool RaiseTap(int fingerIndex, Vector2 fingerPos)
    {
        this.FingerIndex = fingerIndex;
        this.FingerPos = fingerPos;

        if (OnTap != null) OnTap(this);
        Send(message);
        return true;
    }
}
