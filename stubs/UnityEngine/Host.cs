// Not part of Unity: the host side of the engine stand-in (frame loop, scenes, templates, input, reset, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>
		/// Every frame advances time by exactly this step, scaled by Time.timeScale, unlike Unity,
		/// whose deltaTime follows the real time each frame took.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static readonly string BaseDir = Path.GetDirectoryName(typeof(Host).Assembly.Location);

		internal static readonly List<GameObject> objects = new List<GameObject>();          // creation order
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // creation order
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static bool building;
		static List<Component> built;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static string loadName;
		static int loadFrame; // the frame at whose end the queued load happens
		static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
		static int frameCount;
		static double fixedAccum;

		static readonly List<UnityEngine.Touch> inTouches = new List<UnityEngine.Touch>();
		static readonly HashSet<string> inButtonsDown = new HashSet<string>(), inButtonsUp = new HashSet<string>();
		static readonly HashSet<KeyCode> inKeysDown = new HashSet<KeyCode>(), inKeysUp = new HashSet<KeyCode>();
		public static event Action InputUpdated;
		public static Vector3 MousePosition { get; set; }
		public static void Touch(int fingerId, Vector2 position, TouchPhase phase) { inTouches.Add(new UnityEngine.Touch(fingerId, position, phase)); }
		public static void Button(string name, bool down) { (down ? inButtonsDown : inButtonsUp).Add(name); }
		public static void Key(KeyCode key, bool down) { (down ? inKeysDown : inKeysUp).Add(key); }
		public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }

		public static void RegisterScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i < 0) scenes.Add((name, build)); else scenes[i] = (name, build);
		}
		public static void LoadScene(string name) { Application.LoadLevel(name); }

		internal static AsyncOperation QueueLoad(string name, bool async)
		{
			if (!scenes.Any(s => s.name == name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			loadName = name;
			loadFrame = frameCount + (async ? 1 : 0); // an async load takes one more frame, as loading does
			var op = new AsyncOperation();
			loadOps.Add(op);
			return op;
		}

		// A template root: outside the scene (never woken, updated, found or unloaded).
		public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }
		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.Attach(parent.transform);
			return go;
		}

		// For the player's `scene` and `prefs` commands: live scene objects (inactive too, no templates), and every pref.
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.template).ToList(); }
		public static List<KeyValuePair<string, object>> Prefs() { return PlayerPrefs.P.OrderBy(kv => kv.Key, StringComparer.Ordinal).ToList(); }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Run(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-3)); }

		public static void Frame()
		{
			frameCount++;
			Input.touchList = inTouches.ToArray(); inTouches.Clear();
			Input.buttonsDown = new HashSet<string>(inButtonsDown); inButtonsDown.Clear();
			Input.buttonsUp = new HashSet<string>(inButtonsUp); inButtonsUp.Clear();
			Input.keysDown = new HashSet<KeyCode>(inKeysDown); inKeysDown.Clear();
			Input.keysUp = new HashSet<KeyCode>(inKeysUp); inKeysUp.Clear();
			Input.mousePosition = MousePosition;
			try { InputUpdated?.Invoke(); } catch (Exception e) { LogException(e); }

			Time.unscaledNow += FrameTime;
			Time.delta = FrameTime * Time.timeScale;
			Time.now += Time.delta;

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour m = behaviours[i];
				if (!m.started && m.Running) { m.started = true; Call(m, "Start"); }
			}
			int count = behaviours.Count;
			Time.inFixed = true;
			for (fixedAccum += Time.delta; fixedAccum >= Time.fixedDeltaTime - 1e-7; fixedAccum -= Time.fixedDeltaTime)
				Each(count, "FixedUpdate");
			Time.inFixed = false;
			Each(count, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && c.frame != frameCount && Ready(c)) Step(c);
			Each(count, "LateUpdate");

			DestroyDue();
			if (loadName != null && frameCount >= loadFrame) { LoadNow(); DestroyDue(); }
			behaviours.RemoveAll(m => m.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		static void DestroyDue()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				var due = destroys.Where(d => d.at <= Time.now + 1e-6).ToList();
				if (due.Count == 0) return;
				destroys.RemoveAll(d => d.at <= Time.now + 1e-6);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}

		static void Each(int count, string message)
		{
			for (int i = 0; i < count; i++)
				if (behaviours[i].started && behaviours[i].Running) Call(behaviours[i], message);
		}

		static void LoadNow()
		{
			string name = loadName;
			loadName = null;
			var ops = loadOps.ToList();
			loadOps.Clear();
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.transform.parent == null && !g.kept && !g.isPrefab) DestroyNow(g);
			Application.loadedLevelName = name;
			int index = scenes.FindIndex(s => s.name == name);
			Build(scenes[index].build);
			foreach (MonoBehaviour m in behaviours.ToList())
				if (m.Running) Call(m, "OnLevelWasLoaded", index);
			foreach (AsyncOperation op in ops) op.isDone = true;
		}

		// Runs a scene builder; what it made is woken afterwards, as Unity does after deserialising a scene.
		static void Build(Action build)
		{
			building = true;
			built = new List<Component>();
			try { build(); }
			finally { building = false; }
			List<Component> made = built;
			built = null;
			Adopt(made, true);
		}

		// New components: null serialized containers set to empty, then Awake/OnEnable (deferred while building).
		internal static void Adopt(List<Component> made, bool fill)
		{
			if (building) { built.AddRange(made); return; }
			if (fill) foreach (Component c in made) if (IsGameScript(c.GetType())) FillNulls(c);
			foreach (Component c in made)
				if (c is MonoBehaviour m && !m.awoken && !m.destroyed && !m.go.template && m.go.activeInHierarchy) Wake(m);
		}

		internal static void Wake(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake");
			if (m.Running) Call(m, "OnEnable");
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroys.Clear(); scenes.Clear(); loadOps.Clear();
			loadName = null; building = false; built = null;
			inTouches.Clear(); inButtonsDown.Clear(); inButtonsUp.Clear(); inKeysDown.Clear(); inKeysUp.Clear();
			MousePosition = Vector3.zero;
			Input.touchList = new UnityEngine.Touch[0];
			Input.buttonsDown.Clear(); Input.buttonsUp.Clear(); Input.keysDown.Clear(); Input.keysUp.Clear();
			Input.mousePosition = Vector3.zero;
			Time.now = Time.unscaledNow = 0; Time.delta = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
			fixedAccum = 0; frameCount = 0;
			Application.loadedLevelName = "";
			SetScreen(1280, 720, 160f);
			PlayerPrefs.Unload();
			ResetSystems();
		}
		static partial void ResetSystems();

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject go = o as GameObject ?? (o as Component)?.go;
			if (go == null) { o.destroyed = true; return; }
			if (go.template) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + go.name + "'."); return; }
			var comps = o is Component one ? new List<Component> { one } : go.transform.Subtree().SelectMany(t => t.gameObject.comps).ToList();
			var scripts = comps.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour m in scripts) if (m.Running) Call(m, "OnDisable");
			foreach (MonoBehaviour m in scripts) if (m.awoken && !m.destroyed) Call(m, "OnDestroy");
			if (o is Component c) { c.go.comps.RemoveAll(x => (object)x == c); c.destroyed = true; }
			else
			{
				go.transform.Attach(null);
				foreach (Component x in comps) { x.destroyed = true; x.go.destroyed = true; }
			}
			StopCoroutines(r => r.owner.destroyed);
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
		}

		// ---- coroutines ----

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.now >= c.until - 1e-6;
				case AsyncOperation op: return op.isDone;
				case Coroutine other: return other.done;
				// Any other yield value, null included, resumes after Update on the next frame.
				// Unity instead resumes WaitForFixedUpdate after the fixed step and
				// WaitForEndOfFrame at the end of the frame.
				default: return true;
			}
		}

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested to its end first.
		internal static void Step(Coroutine c)
		{
			c.frame = frameCount;
			try
			{
				while (true)
				{
					IEnumerator top = c.stack.Peek();
					if (!top.MoveNext())
					{
						c.stack.Pop();
						if (c.stack.Count > 0) continue;
						StopCoroutines(x => x == c);
						c.done = true;
						return;
					}
					c.wait = top.Current;
					if (c.wait is IEnumerator nested) { c.stack.Push(nested); continue; }
					if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				LogException(e);
				StopCoroutines(x => x == c);
				c.done = true;
			}
		}

		// ---- messages (reflection, any access, 0 or 1 parameter) ----

		// Per script type and name: the methods found, with their one parameter's type (null for none).
		static readonly Dictionary<(Type, string), (MethodInfo m, Type arg)[]> methods = new Dictionary<(Type, string), (MethodInfo, Type)[]>();

		// Calls a message on one script if it has it; an IEnumerator result runs as a coroutine. Exceptions are logged.
		internal static bool Call(MonoBehaviour m, string name, object arg = null)
		{
			Type type = m.GetType();
			if (!methods.TryGetValue((type, name), out var found))
			{
				var list = new List<(MethodInfo, Type)>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1)
							list.Add((mi, mi.GetParameters().FirstOrDefault()?.ParameterType));
				methods[(type, name)] = found = list.ToArray();
			}
			var call = found.FirstOrDefault(f => f.arg != null && f.arg.IsInstanceOfType(arg));
			if (call.m == null) call = found.FirstOrDefault(f => f.arg == null);
			if (call.m == null) return false;
			try
			{
				object r = call.m.Invoke(m, BindingFlags.DoNotWrapExceptions, null, call.arg == null ? null : new[] { arg }, null);
				if (r is IEnumerator e) m.StartCoroutine(e);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}

		// As Unity: the exception is logged (without the engine's own frames) and the frame goes on.
		static void LogException(Exception e)
		{
			Debug.LogError(string.Join("\n", e.ToString().Split('\n').TakeWhile(l => !l.Contains("InvokeStub_") && !l.Contains("System.Reflection.") && !l.Contains("UnityEngine.Host."))));
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (MonoBehaviour m in go.comps.OfType<MonoBehaviour>().ToList())
						if (!m.destroyed && Call(m, name, arg)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- Unity's serializer rules, used by Instantiate and scene building ----

		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		internal static bool IsGameScript(Type t) { return t.Assembly != typeof(Object).Assembly; }

		// Instance fields declared below Component/Behaviour/MonoBehaviour (or on a plain class).
		internal static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] f)) return f;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fields[type] = list.ToArray();
		}

		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			// Nested containers pass here, such as int[][] or List<List<int>>, while Unity's
			// serializer skips arrays or lists whose elements are themselves arrays or lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly) || CustomSerializable(t);
		}

		// A [Serializable] class or struct of the game's (or the engine's) own.
		internal static bool CustomSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !t.IsEnum;
		}

		static void FillNulls(Component c)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (!Serialized(f) || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				// Only strings, arrays and lists are filled. A null field of a [Serializable]
				// class type stays null here, whereas Unity's serializer gives such a field a new
				// instance.
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}
	}
}
