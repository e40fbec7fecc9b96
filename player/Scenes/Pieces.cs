using System.Collections.Generic;
using System.Reflection;
using GlobalEnums;
using UnityEngine;

// The level's pieces: blank placeholder templates for the BaseMonde / BubbleItem GameObject fields, with the
// names, tags, children, bodies and scripts the game's scripts look up. Every object of a piece is on layer
// PieceLayer, the layer the level's pause controller freezes.
public static partial class Scenes
{
	public const int PieceLayer = 8;
	static readonly Dictionary<string, GameObject> pieces = new Dictionary<string, GameObject>();

	// The template for a piece field (e.g. "CageWithBB", "Crate001_1x1"), made once; null for a field that is no piece.
	public static GameObject Piece(string field)
	{
		GameObject go;
		if (pieces.TryGetValue(field, out go) && go)
			return go;
		go = MakePiece(field);
		if (go != null)
		{
			SetLayer(go.transform);
			go.AddComponent<RefuseCollision>(); // the editor drops a piece's preview by it
			pieces[field] = go;
		}
		return go;
	}

	static void SetLayer(Transform t)
	{
		if (t.gameObject.layer == 0 && t.tag != "MainCamera")
			t.gameObject.layer = PieceLayer;
		foreach (Transform child in t)
			SetLayer(child);
	}

	// Sets each public GameObject field of a BaseMonde or BubbleItem that names a piece. The editor's sets get
	// their own world backdrops: its test play ("GameItem") has the sea that also takes the piece off the
	// editor's list (SeaUnder); the editor itself ("BuildItem") has a bare backdrop, without the level's camera.
	public static void FillPieces(object holder)
	{
		string set = holder is BubbleItem item ? item.name : "";
		foreach (FieldInfo f in holder.GetType().GetFields())
		{
			GameObject piece = f.FieldType != typeof(GameObject) ? null : f.Name.StartsWith("Monde") && set != "" ? EditorWorld(f.Name, set) : Piece(f.Name);
			if (piece != null)
				f.SetValue(holder, piece);
		}
	}

	static GameObject MakePiece(string name)
	{
		GameObject root, body;
		if (name.StartsWith("BubbleBlastSquare") || name.StartsWith("BubbleBlastRectangle") || name.StartsWith("BubbleBlastTriangle"))
		{
			// A bad bubble: its body carries the enemy tag, the kind and the eyes with their brows; a glass one breaks.
			bool ice = name.EndsWith("IceCube");
			root = Host.Prefab(name);
			body = PieceBody(root, ice ? "CubeBodyIce" : "CubeBody", "BBEnemyBody", 5f);
			body.AddComponent<BBCubeScript>().bbBadType = ice ? enumBBBadType.SquareGlass : name.EndsWith("Pirate") ? enumBBBadType.SquarePirate
				: name.StartsWith("BubbleBlastTriangle") ? enumBBBadType.Triangle : enumBBBadType.Square;
			foreach (string eye in new[] { "BBEyeLeft", "BBEyeRight" })
				Host.Child(Host.Child(body, eye), "BBSourcil");
			if (ice)
			{
				var glass = body.AddComponent<FractureNix>();
				glass.instantiateOnBreak = Piece("IceExplosion");
				glass.isRectangle = name.StartsWith("BubbleBlastRectangle");
			}
			return root;
		}
		switch (name)
		{
		case "IceExplosion": // what a glass bubble breaks into: six pieces thrown apart
			root = Host.Prefab(name);
			var ice = root.AddComponent<IceExplosion>();
			for (int i = 1; i <= 6; i++)
				typeof(IceExplosion).GetField("Cube" + i).SetValue(ice, PieceBody(root, "CubeBreaked", "Untagged", 1f));
			return root;
		case "BubbleBlastBomb":
			root = Host.Prefab(name);
			body = PieceBody(root, "BBBodyBomb", "Untagged", 1f, true);
			var bomb = body.AddComponent<BBBomb>();
			bomb.explosion = Host.Prefab("Explosion").transform;
			bomb.explosionSound = Clip("explosionSound", 1f);
			Host.Child(body, "BBEyeLeft");
			Host.Child(body, "BBEyeRight");
			return root;
		case "BubbleBlast": // a caged friend set free
			root = Host.Prefab(name);
			body = PieceBody(root, "BBBody", "Untagged", 1f, true);
			body.AddComponent<BBScript>();
			PieceBody(body, "BBPoids", "Untagged", 1f, true);
			return root;
		case "BubbleBlastFire": // the bubble a tap fires (not hit by the tap's own ray)
			root = Host.Prefab(name);
			body = PieceBody(root, "BBBody", "Untagged", 1f, true);
			body.layer = 2;
			FillClips(body.AddComponent<BBScriptFire>());
			return root;
		case "CageWithBB":
			root = Host.Prefab(name);
			body = PieceBody(root, "BoxCage", "BoxCage", 10f);
			var cage = body.AddComponent<CageExplosion>();
			cage.BubbleBlast = Piece("BubbleBlast");
			cage.BouncyEffect = new PhysicMaterial { name = "Bouncy" };
			cage.Sparkles = Host.Prefab("Sparkles");
			Host.Child(body, "BubbleBlastInCage").tag = "BubbleBlastInCage";
			Host.Child(body, "CageCollider").tag = "CageCollider";
			foreach (string part in new[] { "CageBarreau", "CageHaut", "CageBas" })
				Host.Child(body, part);
			return root;
		case "BubbleBoat": // floats on the sea; a bubble landing in it bounces
			root = Host.Prefab(name);
			body = PieceBody(root, "Boat", "Untagged", 20f);
			var floater = body.AddComponent<Floater>();
			floater.waterLevel = -5.5f; // the top of the world's sea
			floater.floatHeight = 2f;
			floater.bounceDamp = 0.05f;
			body.AddComponent<BBInBoat>().soundBoing = Clip("soundBoing", 1f);
			return root;
		}
		if (name.StartsWith("Crate")) return PieceBlock(name.Replace('_', '-'), "Crate", "Crate"); // named as in levels: Crate001-1x1
		if (name == "Barrel") return PieceBlock(name, "Barrel", "Barrel");
		if (name.StartsWith("Rock")) return PieceBlock(name, "Rock", "Rock");
		if (name.StartsWith("Plank")) return PieceBlock(name, name, "Plank");
		if (name.StartsWith("GiftBox")) return PieceBlock(name, "GiftBox", "Gift");
		if (name.StartsWith("Monde"))
			return World(name, false);
		return null;
	}

	// A world backdrop: the level's camera (it starts the intro as the level loads), the island, the sea that
	// takes what falls in, SolCube (the centre the camera turns around) and Repere (what the camera must show);
	// a palm tree, clouds turning around SolCube and a sun (or a moon at night); the boat world's turning cannon;
	// BBWorld with its swipe hint "Swipe", hidden until the intro ends.
	static GameObject World(string name, bool editorSea)
	{
		GameObject root = Host.Prefab(name);
		root.tag = "BubbleWorld";
		root.AddComponent<BBWorld>();
		Host.Child(root, "Swipe").SetActive(false);
		GameObject camera = Host.Child(root, "Camera");
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0f, 0.5f, -30f);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<CameraScript>();
		camera.AddComponent<DetectPinch>().Ball = Piece("BubbleBlastFire");
		GameObject island = Host.Child(root, "Island");
		island.transform.localPosition = new Vector3(0f, -1f, 0f);
		island.transform.localScale = new Vector3(16f, 2f, 16f);
		island.AddComponent<BoxCollider>();
		GameObject sea = Host.Child(root, "Sea");
		sea.transform.localPosition = new Vector3(0f, -6f, 0f);
		sea.transform.localScale = new Vector3(400f, 1f, 400f);
		sea.AddComponent<BoxCollider>();
		if (editorSea)
			sea.AddComponent<SeaUnder>();
		else
			sea.AddComponent<SeaUnderScript>();
		Host.Child(root, "SolCube");
		Host.Child(root, "Repere").transform.localPosition = new Vector3(40f, 0f, 0f);
		Host.Child(root, "Palm").AddComponent<BoxCollider>().transform.localPosition = new Vector3(-6f, 2f, 4f);
		Host.Child(root, "Clouds").AddComponent<MoonScript2>().transform.localPosition = new Vector3(0f, 20f, 30f);
		if (name.EndsWith("Night"))
			Host.Child(root, "Moon").AddComponent<MoonScript>();
		else
			Host.Child(root, "Sun").AddComponent<AutoRotate>().direction = new Vector3(0f, 10f, 0f);
		if (name.StartsWith("Monde003"))
		{
			GameObject cannon = PieceBody(root, "Cannon", "Untagged", 5f, true);
			cannon.transform.localPosition = new Vector3(6f, 1f, -4f);
			cannon.AddComponent<BBCannon>();
			cannon.AddComponent<BBCannonRotation>();
		}
		return root;
	}

	static GameObject EditorWorld(string name, string set)
	{
		GameObject go;
		if (!pieces.TryGetValue(set + name, out go) || !go)
		{
			go = set == "BuildItem" ? Host.Prefab(name) : World(name, true);
			go.tag = "BubbleWorld";
			SetLayer(go.transform);
			pieces[set + name] = go;
		}
		return go;
	}

	// A block: one body under the piece's root.
	static GameObject PieceBlock(string name, string body, string tag)
	{
		GameObject root = Host.Prefab(name);
		PieceBody(root, body, tag, 2f);
		return root;
	}

	// A child with a collider and a rigidbody (what contacts and the bomb's blast reach).
	static GameObject PieceBody(GameObject parent, string name, string tag, float mass, bool sphere = false)
	{
		GameObject go = Host.Child(parent, name);
		go.tag = tag;
		if (sphere)
			go.AddComponent<SphereCollider>();
		else
			go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().mass = mass;
		go.AddComponent<MeshRenderer>(); // the editor highlights a selected piece through it
		return go;
	}
}
