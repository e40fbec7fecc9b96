// Stands in for part of the Unity engine: WWW and WWWForm, doing real HTTP with HttpClient on a background
// task. A coroutine that yields a WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string err;
		byte[] data;
		Task task;

		public WWW(string url) => Start(() => client.GetAsync(url));
		public WWW(string url, WWWForm form) => Start(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)));

		void Start(Func<Task<HttpResponseMessage>> send)
		{
			task = Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage r = await send();
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { err = e.Message; }
				done = true;
			});
		}

		public bool isDone => done;
		public string error => done ? err : null; // null on success
		public byte[] bytes => done ? data ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				t.LoadImage(bytes);
				return t;
			}
		}
		// The player runs frames faster than real time, so a coroutine waiting on a request waits for its answer.
		public override bool keepWaiting { get { task.Wait(); return !done; } }
	}
}
