using UnityEngine;

/// <summary>
/// Base component for the app-of-the-day view; it holds no logic itself.
/// </summary>
public class ZALRIVIAAppOfDayBase : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
