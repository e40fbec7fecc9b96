// Stand-in for CCText (a text-mesh asset for Unity): the text it shows.
using UnityEngine;

public class CCText : MonoBehaviour
{
	public string Text = "";
}
