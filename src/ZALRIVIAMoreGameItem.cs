using UnityEngine;

/// <summary>
/// Entry in the more-games list; a click passes this item to zalrivia to download.
/// </summary>
public class ZALRIVIAMoreGameItem : MonoBehaviour
{
	public UILabel title;
	public UILabel descr;
	public UILabel date;
	
	public UITexture icone;
	
	[HideInInspector]
	public int id;
	
	[HideInInspector]
	public string url;
	
	[HideInInspector]
	public string pname; //package name

	

	void OnClick(){
	
			zalrivia.Instance.moreGamesDownload(this);
	}
}
