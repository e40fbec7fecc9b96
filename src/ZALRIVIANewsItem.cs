using UnityEngine;

/// <summary>
/// Entry in the news list; a click passes this item to zalrivia.
/// </summary>
public class ZALRIVIANewsItem : MonoBehaviour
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
	
			zalrivia.Instance.newsDownload(this);
	}
}
