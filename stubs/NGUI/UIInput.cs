// Stand-in for NGUI's UIInput (a UI asset for Unity): a text field that sends its text when submitted.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	// Host-facing: what NGUI does when the player confirms the field.
	public void Submit()
	{
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		target.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
	}
}
