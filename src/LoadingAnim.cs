/*
 * Spins the object through alternating half turns by reconfiguring a TweenRotation on the same
 * GameObject each time ContinueRot runs.
 */
using UnityEngine;

public class LoadingAnim : MonoBehaviour
{
    public LoadingAnim()
    {
    }

    private void ContinueRot()
    {
        // The first call plays 180 to 360, the next 0 to 180, and so on alternately.
        if (this.first)
        {
            this.tr.from = new Vector3(0f, 0f, 180f);
            this.tr.to = new Vector3(0f, 0f, 360f);
        }
        else
        {
            this.tr.from = new Vector3(0f, 0f, 0f);
            this.tr.to = new Vector3(0f, 0f, 180f);
        }
        this.first = !this.first;
        this.tr.Reset();
        this.tr.enabled = true;
    }

    private void Start()
    {
        // ContinueRot uses tr without a null check, so this must run first.
        this.tr = base.GetComponent<TweenRotation>();
    }

    private void Update()
    {
    }

    private TweenRotation tr;
    private bool first = true;
}
