/*
 * Awake destroys the object at once when KillMeIfAndroid is set.
 */
using UnityEngine;

public class KillMeIfNecessary : MonoBehaviour
{
		public bool KillMeIfIOS;
		public bool KillMeIfAndroid;
		public bool KillMeIfWP8;
		public bool KillMeIfWin8;
		public bool KillMeIfMacOS;
		

		void Awake ()
		{
				if(KillMeIfAndroid)
				{
						DestroyImmediate(gameObject);
				}
		}
}
