using UnityEngine;

public class GoodJobBB : MonoBehaviour {

	public int bbNumber;
	public GameObject star;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Once the animation has shrunk it to 0.01 or less and stopped, it tells its star to grow
		// and destroys itself.
		if(this.transform.localScale.x <= 0.01f && !GetComponent<Animation>().isPlaying)
		{
			star.SendMessage ("GrowNow",SendMessageOptions.DontRequireReceiver);
			Destroy (gameObject);
		}
	
	}


	public void playAnim()
	{
		GetComponent<Animation>().Play();
	}

}
