/*
 * Caches downloaded images in the persistent data folder. Each URL is stored under a file name
 * made from its letters and digits. getImage loads from that file when present, and otherwise
 * downloads the image with WWW, shows it and writes it as PNG. For app-of-the-day images, the
 * target is messaged once the image is set.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections;

public class ZALRIVIAImgCacheManager : MonoBehaviour
{
		public GameObject target;
		public string callback;
		
		private static ZALRIVIAImgCacheManager instance = null;
	
	public static ZALRIVIAImgCacheManager Instance
	{
		get
		{
			return instance;	
		}
	}
	
	void Awake()
	{

		// A second instance removes both itself and its object, so only the first one stays.
		if(instance != null && instance != this){
			Destroy(this);
			Destroy(gameObject);
			return;
		}

		instance = this;
	}
		

		
		public string getFilename (string url)
		{
				return Txt2Alphanumeric (url);
		}
		
	public bool isUrlInCache (string url)
	{

			string fileName = getFilename (url);
	
		// A URL with no letters or digits has no cache file.
		if(fileName == string.Empty){ return false; }

				return File.Exists (Application.persistentDataPath + "/" + fileName);
	}
	
	public void getImage (string url, UITexture icon)
	{
			getImage (url, icon, false);
	}
		
		public void getImage (string url, UITexture icon, bool appOfDay)
		{
		if(string.IsNullOrEmpty(url)){
			return;
		}

				// LoadImage resizes the texture to the stored image, so 72x72 is only the starting
				// size.
				Texture2D texture = new Texture2D (72, 72, TextureFormat.ARGB32, false);
				
				if (isUrlInCache (url)) {
						string fileName = getFilename (url);
						
						if(fileName == string.Empty){ return; }
 						FileStream fs = File.OpenRead (Application.persistentDataPath + "/"+ fileName);
						byte[] bytes = ReadFully (fs);
						fs.Close ();

						texture.LoadImage (bytes);
						icon.mainTexture = texture;
						
						// From the cache, the callback needs an active target. After a download,
						// only a non-null target is required.
						if (appOfDay && target != null && target.activeSelf) {
								target.SendMessage (callback, SendMessageOptions.DontRequireReceiver);
						}
				} else {
						StartCoroutine (loadIcon (url, icon, appOfDay));
				}
				

		}
	
		public static byte[] ReadFully (Stream input)
		{
				// Reads in 16 KB chunks until Read returns 0, so the whole stream ends up in
				// memory.
				byte[] buffer = new byte[16 * 1024];
				using (MemoryStream ms = new MemoryStream()) {
						int read;

			while ((read = input.Read(buffer, 0, buffer.Length))> 0) {
								ms.Write (buffer, 0, read);
						}

						return ms.ToArray ();
				}
		}
		
		public static void WriteFully (string path, byte[] bytes)
		{

				// FileMode.Create replaces any existing file at the path.
				using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read)) {
						stream.Write (bytes, 0, bytes.Length);
				}

		}
		
		public IEnumerator loadIcon (string url, UITexture icon, bool appOfDay)
		{
		
		if(string.IsNullOrEmpty(url)){
				yield return 0;
		}



			
			WWW www = new WWW (url);
				yield return www;
				
				// On success the icon shows the downloaded texture and a PNG copy is cached. On
				// failure the icon object is hidden.
				if (www.error == null) {

						if(icon != null){	
								icon.mainTexture = www.texture;

								WriteFully (Application.persistentDataPath+ "/"+ getFilename (url), www.texture.EncodeToPNG ());
	
								if (appOfDay && target != null) {
										target.SendMessage (callback, SendMessageOptions.DontRequireReceiver);
								}
						}

				} else{
						if(icon != null) icon.gameObject.SetActive(false); 
				}
		}

		public static string Txt2Alphanumeric (string Text)
		{
				if (Text == null) {
						return string.Empty;
				}
				
				StringBuilder oSb;
				string sTxt;
				oSb = new StringBuilder ();
				sTxt = null;
				
				sTxt = Text.Trim ().ToLower ();
				
				char c;
				for (int i = 0; i <= sTxt.Length - 1; i++) {
						c = sTxt [i];
						if ("abcdefghijklmnopqrstuvwxyz1234567890".Contains (c.ToString ())) {
								oSb.Append (c);
						}
				}
				
				return oSb.ToString ();
		}
	

		
}
