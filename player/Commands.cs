// The player's commands: what the engine does for a user (input, contacts, messages) and what it shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Drops everything from '#' on, splits on any whitespace, echoes the cleaned command and runs
	/// it; a blank or comment-only line does nothing. Any exception, such as a missing argument or
	/// a number that fails to parse, is printed after "!" so later lines still run. Example: "tap
	/// 10 20  # hi" echoes "&gt; tap 10 20".
	/// </summary>
	public static void Run(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0)
			line = line.Substring(0, hash);
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;
		Console.WriteLine("> " + string.Join(" ", a));
		try
		{
			Execute(a);
		}
		catch (Exception e)
		{
			Console.WriteLine("! " + e.Message);
		}
	}

	static void Execute(string[] a)
	{
		// Arguments are read by position, so too few words throw and Run reports the error.
		// Commands that act step at least one frame afterwards, so scene scripts react before the
		// next line.
		switch (a[0])
		{
		case "load":
			Application.LoadLevel(a[1]);
			Host.Frames(2);
			break;
		case "wait":
			Host.Run(float.Parse(a[1], Inv));
			break;
		case "frames":
			Host.Frames(int.Parse(a[1], Inv));
			break;
		case "click":
			Active(a[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Host.Frame();
			break;
		case "send":
			if (a.Length > 2 && (a[2] == "transactionOk" || a[2] == "transactionNok"))
			{
				Console.WriteLine("! purchase answers come only from the billing service");
				break;
			}
			GameObject target = Find(a[1]);
			// Words after the method name are joined into one argument typed by Arg; with no such
			// words, the message is sent without a parameter.
			if (a.Length > 3)
				target.SendMessage(a[2], Arg(string.Join(" ", a.Skip(3))));
			else
				target.SendMessage(a[2]);
			Host.Frame();
			break;
		case "collide":
			Collide(Active(a[1]), a[2], a.Length > 3 ? float.Parse(a[3], Inv) : 10f);
			break;
		case "tap":
			Vector2 p = Point(a, 1);
			// Began sets Fire1 down and Ended releases it; still frames pass null and leave it
			// down. The hold count is ceil(seconds / FrameTime - 0.001); the small subtraction
			// keeps a quotient a hair above a whole number, say 3.0000001, from adding a fourth
			// frame.
			Touch(p, TouchPhase.Began, true);
			// With seconds, the finger stays down (a still touch each frame) that long before it is lifted.
			for (int i = a.Length > 3 ? (int)Math.Ceiling(float.Parse(a[3], Inv) / Host.FrameTime - 1e-3) : 0; i > 0; i--)
				Touch(p, TouchPhase.Stationary, null);
			Touch(p, TouchPhase.Ended, false);
			break;
		case "drag":
			Vector2 from = Point(a, 1), to = Point(a, 3);
			Touch(from, TouchPhase.Began, true);
			// Ten Moved frames at even steps: from (0,0) to (100,50) they go (10,5), (20,10) …
			// (100,50), and Ended repeats the end point.
			for (int i = 1; i <= 10; i++)
				Touch(new Vector2(from.x + (to.x - from.x) * i / 10f, from.y + (to.y - from.y) * i / 10f), TouchPhase.Moved, null);
			Touch(to, TouchPhase.Ended, false);
			break;
		case "key":
			// Key names are matched case-insensitively; the key is held for one frame and released
			// on the next.
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
			Host.Key(key, true);
			Host.Frame();
			Host.Key(key, false);
			Host.Frame();
			break;
		case "type":
			UIInput input = Active(a[1]).GetComponent<UIInput>();
			input.text = string.Join(" ", a.Skip(2));
			input.Submit();
			Host.Frame();
			break;
		case "show":
			Show(Find(a[1]));
			break;
		case "tags":
			Console.WriteLine(a[1] + ": " + GameObject.FindGameObjectsWithTag(a[1]).Length);
			break;
		case "prefs":
			foreach (var entry in Host.Prefs())
				Console.WriteLine(entry.Key + " = " + entry.Value);
			break;
		case "scene":
			Console.WriteLine("scene " + Application.loadedLevelName);
			// Only root objects are listed, and inactive ones are marked.
			foreach (GameObject go in Host.SceneObjects().Where(o => o.transform.parent == null))
				Console.WriteLine("  " + go.name + (go.activeSelf ? "" : " (inactive)"));
			break;
		default:
			Console.WriteLine("! unknown command " + a[0]);
			break;
		}
	}

	static Vector2 Point(string[] a, int i)
	{
		return new Vector2(float.Parse(a[i], Inv), float.Parse(a[i + 1], Inv));
	}

	/// <summary>
	/// Tries int before float, so "3" stays an int while "3.5" becomes a float, both in invariant
	/// culture; then true or false in any case; anything else is passed as the string.
	/// </summary>
	static object Arg(string s)
	{
		int i;
		float f;
		bool b;
		if (int.TryParse(s, NumberStyles.Integer, Inv, out i))
			return i;
		if (float.TryParse(s, NumberStyles.Float, Inv, out f))
			return f;
		if (bool.TryParse(s, out b))
			return b;
		return s;
	}

	// One frame of touch (finger 0), mouse position and Fire1 at a screen point.
	static void Touch(Vector2 p, TouchPhase phase, bool? fire1)
	{
		Host.Touch(0, p, phase);
		Host.MousePosition = new Vector3(p.x, p.y, 0f);
		if (fire1.HasValue)
			Host.Button("Fire1", fire1.Value);
		Host.Frame();
	}

	/// <summary>
	/// Uses the first active object matching the path. If there is none, a temporary object with a
	/// Rigidbody and a SphereCollider is made at a's position and destroyed afterwards. If either
	/// collider is a trigger, the contact goes through Host.Trigger; otherwise it goes through
	/// Host.Collide with the speed, 10 by default.
	/// </summary>
	static void Collide(GameObject a, string other, float speed)
	{
		GameObject b = Host.SceneObjects().FirstOrDefault(o => Matches(o, other) && o.activeInHierarchy);
		bool passing = b == null;
		if (passing)
		{
			b = new GameObject(other);
			b.transform.position = a.transform.position;
			b.AddComponent<Rigidbody>();
			b.AddComponent<SphereCollider>();
		}
		Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
		bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
		if (!(trigger ? Host.Trigger(a, b) : Host.Collide(a, b, speed)))
			Console.WriteLine("no contact: a collider is disabled or its object inactive");
		if (passing)
			UnityEngine.Object.Destroy(b);
		Host.Frame();
	}

	/// <summary>
	/// Builds one line from the path, activity and position, and appends fields only for the
	/// components present; a non-zero local rotation comes last.
	/// </summary>
	static void Show(GameObject go)
	{
		string s = Path(go) + " active=" + go.activeInHierarchy + " pos=" + go.transform.position;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null)
			s += " text=\"" + label.text + "\"";
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
			s += " color=" + widget.color;
		UITexture texture = go.GetComponent<UITexture>();
		if (texture != null && texture.mainTexture != null)
			s += " texture=" + texture.mainTexture.name;
		CCText cc = go.GetComponent<CCText>();
		if (cc != null)
			s += " text=\"" + cc.Text + "\"";
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null)
			s += " material=" + renderer.material.name + (renderer.enabled ? "" : " hidden");
		if (go.transform.localEulerAngles != Vector3.zero)
			s += " rot=" + go.transform.localEulerAngles;
		Console.WriteLine(s);
	}

	static GameObject Active(string path)
	{
		// Find prefers active matches, so this throws only when every match is inactive.
		GameObject go = Find(path);
		if (!go.activeInHierarchy)
			throw new InvalidOperationException(path + " is not active");
		return go;
	}

	// A name or a path A/B/C (A/B/.. is B's parent); active objects first.
	static GameObject Find(string path)
	{
		// A trailing "/.." resolves the rest first and then steps to its parent, so "A/B/.." gives
		// B's parent. A root object has no parent, and the resulting exception reaches Run.
		if (path.EndsWith("/..", StringComparison.Ordinal))
			return Find(path.Substring(0, path.Length - 3)).transform.parent.gameObject;
		// OrderBy is stable, so among objects with equal activity the first one SceneObjects
		// yields wins.
		GameObject go = Host.SceneObjects().Where(o => Matches(o, path)).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (go == null)
			throw new InvalidOperationException("no object " + path);
		return go;
	}

	/// <summary>
	/// Compares segments from the last one upward through the parents, so the path only has to
	/// match the end of the hierarchy. "B/C" matches A/B/C, while "X/B/C" fails, and a path longer
	/// than the chain fails on a null parent.
	/// </summary>
	static bool Matches(GameObject go, string path)
	{
		Transform t = go.transform;
		string[] names = path.Split('/');
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != names[i])
				return false;
		return true;
	}

	static string Path(GameObject go)
	{
		// Joins names from the root down with '/', the form that Find and Matches accept.
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}
}
