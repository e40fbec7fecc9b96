/*
 * Checks the level editor in two ways. Player scripts run through PlayerSession, against a local
 * Server or Server.NoServer, and cover the MondeSelection menu, the editeur scene and the testing
 * of a level. In-process tests build GameObjects directly and call SaveManager, PrefManager and
 * MainGameCamera. Saved seeds the prefs file with created levels, and Cages and GoodLevel give
 * level text that CommunityTests reuses. At and OnPlane convert between world points and screen
 * pixels for the editor's front camera, so taps and drags hit pieces and expected positions can be
 * computed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static PlayerSession;

// The level editor: its menu (MondeSelection), the editor (editeur) and the test of a level.
public class EditorTests
{
	// ---- the jobs, driven from the player ----

	// Saved levels in the prefs file: the "lvlCreated" list and each level's text under its id.
	internal static PlayerSession Saved(params (string name, string id, string text)[] levels)
	{
		// Writes one lvlCreated line per level as name, id, device and user separated by tabs;
		// every level gets the device dev and the user Ann.
		string list = string.Concat(levels.Select(l => l.name + "\t" + l.id + "\tdev\tAnn\n"));
		// Each level's text is stored under its own id as the key.
		return new PlayerSession(Pref("lvlCreated", list) + string.Concat(levels.Select(l => Pref(l.id, l.text))));
	}

	// A level that passes the check: backdrop, three cages, three bad bubbles and a barrel.
	internal const string Cages = "Monde001Day,a,0,0,0,1,0,0,0,1,1,1\nCageWithBB,b,0,2,-10,1,0,0,0,1,1,1\nCageWithBB,c,2,2,-10,1,0,0,0,1,1,1\n"
		+ "CageWithBB,d,4,2,-10,1,0,0,0,1,1,1\nBubbleBlastSquare,e,-2,1,-4,1,0,0,0,1,1,1\nBubbleBlastSquare,f,2,1,-4,1,0,0,0,1,1,1\n"
		+ "BubbleBlastTriangle1x1x1,g,6,1,-4,1,0,0,0,1,1,1\n";
	/// <summary>
	/// Each line is name, id, position x y z, rotation w x y z and scale x y z, so every piece here
	/// is unrotated at scale 1, and the barrel stands at (8, 1, -10). Saving rewrites the short ids
	/// as the piece name, an underscore and its instance id.
	/// </summary>
	internal const string GoodLevel = Cages + "Barrel,h,8,1,-10,1,0,0,0,1,1,1\n";


	/// <summary>
	/// Grey marks the load button when nothing is saved, Dim an arrow that can go no further, and
	/// Lit one that can.
	/// </summary>
	const string Grey = "RGBA(0.500, 0.500, 0.500, 1.000)", Dim = "RGBA(1.000, 1.000, 1.000, 0.500)", Lit = "RGBA(1.000, 1.000, 1.000, 1.000)";

	[Fact]
	public void TheMenuChoosesAnIslandListsSavedLevelsAndGoesBack()
	{
		var s = new PlayerSession();
		// Walks the whole menu: the empty load and play buttons, the island chooser with its
		// arrows, swipes and Escape, the editor, and Back to the main menu. Each arrow step or
		// swipe moves the selection camera 200 along x. Five steps from 50 reach 1050, where Right
		// goes dim and neither another click nor a swipe moves the camera.
		string output = s.Run("load MondeSelection\nshow BtnLoadLevel\nclick BtnLoadLevel\nwait 0.5\nshow MsgNoFile\nwait 2.5\nshow MsgNoFile\n"
			+ "click BtnPlayMyLevels\nwait 0.5\nshow MsgNoFile\nshow PanelChoice\n"
			+ "click BtnNewLevel\nwait 1.2\nshow PanelChoice\nshow BtnLeft\nshow BtnRight\nshow Skybox\n"
			+ "click BtnLeft\nwait 0.5\nshow CameraSelection\n"
			+ "drag 900 360 300 360\nwait 0.5\nshow Skybox\nshow BtnLeft\n"
			+ "click BtnRight\nwait 0.5\nshow Skybox\nclick BtnRight\nwait 0.5\nclick BtnRight\nwait 0.5\nclick BtnRight\nwait 0.5\n"
			+ "show BtnRight\nshow CameraSelection\nclick BtnRight\nwait 0.5\ndrag 900 360 300 360\nwait 0.5\nshow CameraSelection\n"
			+ "key Escape\nwait 1.2\nshow PanelChoice\nclick BtnNewLevel\nwait 1.2\ndrag 300 360 900 360\nwait 0.5\nshow Skybox\n"
			+ "click BtnSelect\nframes 2\nscene\nkey Escape\nframes 2\nscene\nshow PanelChoice\nclick BtnBack\nframes 2\nscene\n");
		Assert.Contains("color=" + Grey, After(output, "show BtnLoadLevel"));
		// With no saved level the load button only flashes MsgNoFile: it is shown at 0.5 s and
		// gone 2.5 s later.
		Assert.Contains("active=True", After(output, "show MsgNoFile", 0));
		Assert.Contains("active=False", After(output, "show MsgNoFile", 1));
		Assert.Contains("active=True", After(output, "show MsgNoFile", 2));
		Assert.Contains("active=True", After(output, "show PanelChoice", 0));
		Assert.Contains("active=False", After(output, "show PanelChoice", 1));
		Assert.Contains("color=" + Dim, After(output, "show BtnLeft", 0));
		Assert.Contains("color=" + Lit, After(output, "show BtnRight", 0));
		Assert.Contains("active=True", After(output, "show Skybox", 0));
		Assert.Contains("pos=(50.0, 30.0, -20.0)", After(output, "show CameraSelection", 0));
		// A swipe to the left shows the next island, a night one: no skybox.
		Assert.Contains("active=False", After(output, "show Skybox", 1));
		Assert.Contains("color=" + Lit, After(output, "show BtnLeft", 1));
		Assert.Contains("active=True", After(output, "show Skybox", 2));
		Assert.Contains("color=" + Dim, After(output, "show BtnRight", 1));
		Assert.Contains("pos=(1050.0, 30.0, -20.0)", After(output, "show CameraSelection", 1));
		// Neither another Right click nor a further left swipe passes the last island.
		Assert.Contains("pos=(1050.0, 30.0, -20.0)", After(output, "show CameraSelection", 2));
		Assert.Contains("active=True", After(output, "show PanelChoice", 2));
		// The chooser reopens on the island left; a swipe to the right shows the one before, a day one.
		Assert.Contains("active=True", After(output, "show Skybox", 3));
		// The chooser reopened on the last island and the swipe right went back one, which opens
		// as Monde003BoatDay in the editor.
		Assert.Contains("scene editeur", After(output, "scene", 0));
		Assert.Contains("  Monde003BoatDay", After(output, "scene", 0));
		Assert.Contains("scene MondeSelection", After(output, "scene", 1));
		Assert.Contains("active=True", After(output, "show PanelChoice", 3));
		// Escape from the editor returned to the menu's choice panel, and its Back button leaves
		// for MenuScene.
		Assert.Contains("scene MenuScene", After(output, "scene", 2));

		// With a saved level: the list, and coming back from the editor reopens it; Back goes up to the choice.
		output = Saved(("Mine", "101", GoodLevel)).Run("load MondeSelection\nshow BtnPlayMyLevels\nclick BtnPlayMyLevels\nwait 1.2\nshow Title\n"
			+ "key Escape\nwait 1.2\nclick BtnLoadLevel\nwait 1.2\nshow Title\nshow Item(Clone)/Label\nclick Item(Clone)\nframes 2\nscene\n"
			+ "click BtnBack\nframes 2\nwait 1.2\nshow PanelSelectLevel\nshow PanelChoice\nclick PanelSelectLevel/BtnBack\nwait 1.2\nshow PanelChoice\n");
		// With a level saved, the play button takes this colour instead of grey.
		Assert.Contains("color=RGBA(0.000, 0.745, 1.000, 1.000)", After(output, "show BtnPlayMyLevels"));
		Assert.Contains("text=\"Play My Own Levels\"", After(output, "show Title", 0));
		// The load button opens the same list under the title Edit, and picking Mine opens its
		// pieces in the editor.
		Assert.Contains("text=\"Edit\"", After(output, "show Title", 1));
		Assert.Contains("text=\"Mine\"", After(output, "show Item(Clone)/Label"));
		Assert.Contains("scene editeur", After(output, "scene"));
		Assert.Contains("  BubbleBlastTriangle1x1x1", After(output, "scene"));
		// The editor's Back button returns to the menu with the level list open, not the choice
		// panel.
		Assert.Contains("active=True", After(output, "show PanelSelectLevel"));
		Assert.Contains("active=False", After(output, "show PanelChoice", 0));
		Assert.Contains("active=True", After(output, "show PanelChoice", 1));
	}

	[Fact]
	public void ASavedLevelIsDeletedOnlyWhenConfirmed()
	{
		// With two saved levels, the first entry's Delete is clicked twice: refused with No, then
		// confirmed with Yes.
		string output = Saved(("First", "101", GoodLevel), ("Second", "102", GoodLevel)).Run("load MondeSelection\nclick BtnLoadLevel\nwait 1.2\n"
			+ "click Item(Clone)/Delete\nwait 0.5\nshow PanelAreYouSure/Label\nclick BtnNo\nshow PanelAreYouSure\nshow Item(Clone)/Label\n"
			+ "click Item(Clone)/Delete\nwait 0.5\nclick BtnYes\nwait 0.5\nshow PanelAreYouSure\nshow Item(Clone)/Label\nprefs\n");
		Assert.Contains("text=\"Delete this level ?\"", After(output, "show PanelAreYouSure/Label"));
		Assert.Contains("active=False", After(output, "show PanelAreYouSure", 0));
		Assert.Contains("text=\"First\"", After(output, "show Item(Clone)/Label", 0));
		Assert.Contains("active=False", After(output, "show PanelAreYouSure", 1));
		Assert.Contains("text=\"Second\"", After(output, "show Item(Clone)/Label", 1));
		// Only Second is left in lvlCreated; First's text under key 101 is gone while the text
		// under 102 stays.
		string prefs = After(output, "prefs");
		Assert.Contains("lvlCreated = Second\t102\tdev\tAnn\n", prefs);
		Assert.DoesNotContain("\n101 = ", prefs);
		Assert.Contains("102 = Monde001Day", prefs);
	}

	// The editor's camera ("face"): at (2.2, 7, -35) looking along +z, a 60° view on a 1280x720 screen.
	static readonly Vector3 Eye = new Vector3(2.2f, 7f, -35f);
	/// <summary>
	/// TanHalf is tan 30°, half the 60° vertical view, and Aspect is 1280/720. With the pixel
	/// centre at 640, 360, these give the camera's perspective.
	/// </summary>
	static readonly float TanHalf = MathF.Tan(MathF.PI / 6f), Aspect = 1280f / 720f;

	// The screen point where a world point shows, as "x y" for tap and drag.
	static string At(float x, float y, float z)
	{
		// Projects a world point for a camera looking straight along +z, so only the offset from
		// Eye matters; screen y grows upwards.
		Vector3 l = new Vector3(x, y, z) - Eye;
		// For (0, 2, -10) the offset is (-2.2, -5, 25), giving sx = (-2.2 / (25 × 0.5774 × 1.7778)
		// + 1) × 640 ≈ 585.1 and sy = (-5 / (25 × 0.5774) + 1) × 360 ≈ 235.3.
		float sx = (l.x / (l.z * TanHalf * Aspect) + 1f) * 640f, sy = (l.y / (l.z * TanHalf) + 1f) * 360f;
		// Invariant formatting writes a point as the decimal mark whatever the test machine's
		// culture.
		return FormattableString.Invariant($"{sx:F1} {sy:F1}");
	}

	// Where the ray through a screen point meets the plane at depth z.
	static Vector3 OnPlane(float sx, float sy, float z)
	{
		// The inverse of At: the ray's direction is scaled to z = 1, so multiplying it by the
		// depth from Eye lands on the plane.
		Vector3 d = new Vector3((sx / 640f - 1f) * TanHalf * Aspect, (sy / 360f - 1f) * TanHalf, 1f);
		// OnPlane(700, 300, -10.5) gives d = (0.0962, -0.0962, 1) at depth 24.5, so the point is
		// about (4.56, 4.64, -10.5), where a cage dragged to pixel 700, 300 ends up.
		return Eye + d * (z - Eye.z);
	}


	[Fact]
	public void ANewLevelGetsItsIslandCagesAndThePiecesPickedFromTheTools()
	{
		// Screen point of (8, 0, -5) on the island, where the picked piece is expected to land.
		string island = At(8f, 0f, -5f);
		// The right arrow picks the second island, which opens as Monde001Night, and the first
		// Case holds the bomb.
		string output = new PlayerSession().Run("load MondeSelection\nclick BtnNewLevel\nwait 1.2\nclick BtnRight\nwait 0.5\nclick BtnSelect\nframes 2\nscene\n"
			+ "show PanelTools\nclick BtnTools\nwait 0.6\nshow PanelTools\nshow Case(Clone)/GiftBoxWhite(Clone)\nshow Case(Clone)/Crate003-1x1(Clone)\nshow Case(Clone)/CageWithBB(Clone)\n"
			+ "click Case(Clone)\nwait 0.6\nshow PanelItemSelected/Item/BubbleBlastBomb\nshow PanelItemSelected/Delete\nshow PanelTools\n"
			+ "click PanelItemSelected/Delete\nframes 1\nshow PanelItemSelected/Item/BubbleBlastBomb\ntap " + island + "\nscene\n"
			+ "click BtnTools\nwait 0.6\nclick Case(Clone)\nwait 0.6\ntap " + island + "\nframes 1\nshow BubbleBlastBomb\nshow PanelItemSelected/Item/BubbleBlastBomb\nshow PanelItemSelected/Delete\n",
			"--api", Server.NoServer);
		string scene = After(output, "scene", 0);
		Assert.Contains("scene editeur", scene);
		// A new level starts with its island and three cages already placed.
		Assert.Contains("  Monde001Night", scene.Split('\n'));
		Assert.Equal(3, scene.Split('\n').Count(l => l == "  CageWithBB"));
		// The tools panel sits at y 4900 when closed and 5000 when open, and picking a case closes
		// it again.
		Assert.Contains("pos=(0.0, 4900.0, 0.0)", After(output, "show PanelTools", 0));
		Assert.Contains("pos=(0.0, 5000.0, 0.0)", After(output, "show PanelTools", 1));
		Assert.Contains("active=True", After(output, "show Case(Clone)/GiftBoxWhite(Clone)"));
		Assert.Contains("active=True", After(output, "show Case(Clone)/Crate003-1x1(Clone)"));
		// Cages are not offered among the tools.
		Assert.Contains("! no object", After(output, "show Case(Clone)/CageWithBB(Clone)"));
		Assert.Contains("active=True", After(output, "show PanelItemSelected/Item/BubbleBlastBomb", 0));
		Assert.Contains("active=True", After(output, "show PanelItemSelected/Delete", 0));
		Assert.Contains("pos=(0.0, 4900.0, 0.0)", After(output, "show PanelTools", 2));
		// The cross drops the pick: a press on the island then places nothing.
		Assert.Contains("! no object", After(output, "show PanelItemSelected/Item/BubbleBlastBomb", 1));
		Assert.DoesNotContain("BubbleBlastBomb", After(output, "scene", 1));
		// With the pick held, the tap puts the bomb exactly on the island point; the pick is then
		// used up and its cross hidden.
		Assert.Contains("BubbleBlastBomb active=True pos=(8.0, 0.0, -5.0)", After(output, "show BubbleBlastBomb"));
		Assert.Contains("! no object", After(output, "show PanelItemSelected/Item/BubbleBlastBomb", 2));
		Assert.Contains("active=False", After(output, "show PanelItemSelected/Delete", 1));
		Assert.DoesNotContain("[error]", output);
	}

	[Fact]
	public void PiecesAreSelectedMovedTurnedAndDeletedAndTheCameraTurns()
	{
		// Where the cage should land after a drag to pixel 700, 300, on the plane at depth -10.5.
		Vector3 moved = OnPlane(700f, 300f, -10.5f);
		// Selects the first cage and drags it, then taps the gizmo above it and drags 100 pixels
		// sideways to turn it. A tap on empty sky drops the selection. A bomb is placed and
		// deleted by a tap 1.5 left of its gizmo. The camera turns right, up and back down, and a
		// save as Turned puts the turned cage in the prefs.
		string output = new PlayerSession().Run("load editeur\n"
			+ "tap " + At(0f, 2f, -10f) + "\nshow CageWithBB/BoxCage\nshow MoveSelection\nshow MoveSelection/delete\nshow MoveSelection/rotation\n"
			+ "drag " + At(0f, 2f, -10f) + " 700 300\nshow CageWithBB\nshow MoveSelection\n"
			+ "tap " + At(moved.x, moved.y + 3f, moved.z - 3f) + "\ndrag 100 600 200 600\ntap 100 600\nshow CageWithBB/BoxCage\nshow MoveSelection\n"
			+ "click BtnTools\nwait 0.6\nclick Case(Clone)\nwait 0.6\ntap " + At(8f, 0f, -5f) + "\nshow MoveSelection/delete\n"
			+ "tap " + At(6.5f, 3f, -8f) + "\nframes 1\nscene\n"
			+ "click Droite\nwait 0.6\nshow MainGameCamera\nclick Haut\nwait 0.6\nshow MainGameCamera\nshow Haut\n"
			+ "click Haut\nwait 0.6\nshow MainGameCamera\nclick Bas\nwait 0.6\nshow MainGameCamera\nshow Haut\nshow Bas\n"
			+ "click BtnSaveFile\nwait 0.6\ntype InputFile Turned\nclick PanelFile/BtnYes\nwait 0.6\nprefs\n", "--api", Server.NoServer);
		Assert.Contains("material=Selected", After(output, "show CageWithBB/BoxCage", 0));
		// The gizmo sits 3 above the piece and 3 nearer the camera, so (0, 2, -10) gives (0, 5,
		// -13). A cage's gizmo has rotation but no delete.
		Assert.Contains("MoveSelection active=True pos=(0.0, 5.0, -13.0)", After(output, "show MoveSelection", 0));
		Assert.Contains("active=False", After(output, "show MoveSelection/delete", 0));
		Assert.Contains("active=True", After(output, "show MoveSelection/rotation"));
		// The cage follows the drag onto OnPlane's point, and the gizmo keeps its (0, 3, -3)
		// offset.
		Assert.Contains("pos=" + moved, After(output, "show CageWithBB"));
		Assert.Contains("pos=" + (moved + new Vector3(0f, 3f, -3f)), After(output, "show MoveSelection", 1));
		// A tap on nothing drops the selection and gives the piece its own look back.
		Assert.Contains("material=BoxCage", After(output, "show CageWithBB/BoxCage", 1));
		Assert.Contains("active=False", After(output, "show MoveSelection", 2));
		// A placed bomb's gizmo has the delete part that a cage's lacks, and the tap at (6.5, 3,
		// -8) removes the bomb.
		Assert.Contains("active=True", After(output, "show MoveSelection/delete", 1));
		Assert.DoesNotContain("BubbleBlastBomb", After(output, "scene"));
		// Droite moves the camera to (31, 7, -7). Haut lifts it to (1.1, 30, -6.5) and dims
		// itself, so a second Haut changes nothing. Bas brings it back and dims itself instead.
		Assert.Contains("pos=(31.0, 7.0, -7.0)", After(output, "show MainGameCamera", 0));
		Assert.Contains("pos=(1.1, 30.0, -6.5)", After(output, "show MainGameCamera", 1));
		Assert.Contains("color=" + Dim, After(output, "show Haut", 0));
		Assert.Contains("pos=(1.1, 30.0, -6.5)", After(output, "show MainGameCamera", 2));
		Assert.Contains("pos=(31.0, 7.0, -7.0)", After(output, "show MainGameCamera", 3));
		Assert.Contains("color=" + Lit, After(output, "show Haut", 1));
		Assert.Contains("color=" + Dim, After(output, "show Bas"));
		// The drag of 100 pixels turned the cage by -18° about y (the first 10 pixels only start the drag).
		string line = After(output, "prefs").Split('\n').First(l => l.StartsWith("CageWithBB,") && l.Contains(",-10.5,"));
		// With name and id skipped, f[0..2] hold the position, f[3..6] the rotation w, x, y, z,
		// and the rest the scale.
		float[] f = line.Split(',').Skip(2).Select(float.Parse).ToArray();
		// For a turn about y alone the quaternion is (cos θ/2, 0, sin θ/2, 0), so 2·atan2(y, w) is
		// θ. Adding 720 and taking modulo 360 turns -18° into 342.
		Assert.Equal(342f, MathF.Round((2f * MathF.Atan2(f[5], f[3]) * 180f / MathF.PI + 720f) % 360f));
		// A zero x component shows the sideways drag did not tilt the cage.
		Assert.Equal(0f, f[4]);
		Assert.DoesNotContain("[error]", output);
	}


	[Fact]
	public void SavingNamesANewLevelOverwritesTheLoadedOneAndSendsIt()
	{
		using (var server = new Server())
		{
			var s = new PlayerSession();
			// Starts a new level, where Save is hidden because the level was never saved. The name
			// '!?' is refused, then Island with an empty user name is saved. After the share
			// question is declined, the cage is moved and saved with Save. Save As then tries the
			// taken name Island with user Bob, and then Copy.
			string output = s.Run("load editeur\nclick BtnSaveFile\nwait 0.6\nclick BtnSaveFile\nwait 0.6\nshow BtnSave\ntype InputFile !?\nclick PanelFile/BtnYes\nwait 0.6\nshow PanelDialog/Label2\n"
				+ "click PanelDialog\nwait 0.6\ntype InputFile Island\ntype InputName\nclick PanelFile/BtnYes\nwait 0.6\nshow PanelDialog/Label2\nshow PanelFile\nprefs\n"
				+ "click PanelDialog\nwait 1.2\nshow PanelAsk/Label\nclick PanelAsk/BtnRight\nwait 0.6\n"
				+ "drag " + At(0f, 2f, -10f) + " 700 300\nclick BtnSaveFile\nwait 0.6\nshow InputFile\nclick BtnSave\nwait 0.6\nshow PanelDialog/Label2\nprefs\n"
				+ "click PanelDialog\nwait 1.2\nclick BtnSaveFile\nwait 0.6\nclick BtnSaveAs\n"
				+ "type InputFile Island\ntype InputName Bob\nclick PanelFile/BtnYes\nwait 0.6\nshow PanelDialog/Label1\nshow PanelDialog/Label2\n"
				+ "click PanelDialog\nwait 0.6\ntype InputFile Copy\nclick PanelFile/BtnYes\nwait 0.6\nshow PanelDialog/Label2\nprefs\n"
				+ "click PanelDialog\nwait 1.2\nclick PanelAsk/BtnRight\nwait 0.6\nshow PanelAsk\n", "--api", server.Api);
			Assert.Contains("active=False", After(output, "show BtnSave"));
			Assert.Contains("text=\"Wrong Level name\"", After(output, "show PanelDialog/Label2", 0));
			Assert.Contains("text=\"Level Saved !\"", After(output, "show PanelDialog/Label2", 1));
			Assert.Contains("pos=(0.0, 4200.0, -100.0)", After(output, "show PanelFile"));
			string prefs = After(output, "prefs", 0);
			// The new id is today's date as yyyyMMdd followed by nine digits, and the empty user
			// name is saved as Anonymous. The device field must equal the gi pref.
			Match saved = Regex.Match(prefs, "lvlCreated = Island\t(" + DateTime.Now.ToString("yyyyMMdd") + "[0-9]{9})\t([0-9]+)\tAnonymous\n\n");
			Assert.True(saved.Success, prefs);
			string id = saved.Groups[1].Value;
			Assert.Equal(saved.Groups[2].Value, Regex.Match(prefs, "\ngi = ([0-9]+)").Groups[1].Value);
			// A new level's text starts with the first island, Monde001Day.
			Assert.Contains("\n" + id + " = Monde001Day,", prefs);
			Assert.Contains("text=\"Would you like to share this level to the community ?\"", After(output, "show PanelAsk/Label"));

			// Save: the loaded level's text is overwritten, with the cage moved.
			Assert.Contains("active=False", After(output, "show InputFile"));
			// Save on a loaded level asks for no name: InputFile is hidden and the text under the
			// same id is overwritten.
			Assert.Contains("text=\"Level Saved !\"", After(output, "show PanelDialog/Label2", 2));
			prefs = After(output, "prefs", 1);
			Assert.Contains("lvlCreated = Island\t" + id + "\t", prefs);
			// Only the level's own text, from its key onward, is searched for the moved cage's
			// -10.5 depth.
			Assert.Contains(",-10.5,", prefs.Substring(prefs.IndexOf("\n" + id + " = ")));

			// Save as: a new name, refused when taken.
			Assert.Contains("text=\"Wrong Level name\"", After(output, "show PanelDialog/Label1"));
			Assert.Contains("text=\"Level name already exist\"", After(output, "show PanelDialog/Label2", 3));
			Assert.Contains("text=\"Level Saved !\"", After(output, "show PanelDialog/Label2", 4));
			// Save As keeps Island's entry and adds Copy with a fresh 17-digit id and the user
			// name Bob typed before the refused attempt.
			Assert.Matches("lvlCreated = Island\t" + id + "\t[0-9]+\tAnonymous\nCopy\t[0-9]{17}\t[0-9]+\tBob\n", After(output, "prefs", 2));
			// The share question, left open meanwhile, is asked again and then answered.
			Assert.Contains("pos=(0.0, 4200.0, -100.0)", After(output, "show PanelAsk"));
			// Each of the three successful saves is submitted to the server.
			Assert.Equal(3, Count(server.Log, "POST /api?type=submitLevel -> 200"));
		}

		// The lite edition keeps three saved levels.
		string full = Saved(("A", "1", GoodLevel), ("B", "2", GoodLevel), ("C", "3", GoodLevel))
			.Run("load editeur\nclick BtnSaveFile\nwait 0.6\nshow PanelDialog/Label2\nshow PanelFile\n"
				+ "click BtnSaveFile\nwait 0.6\nclick PanelDialog\nwait 0.6\nshow PanelDialog\n", "--api", Server.NoServer);
		// With three levels saved, the lite edition refuses another: the file panel stays closed
		// at y 4200, and the dialog hides again when clicked.
		Assert.Contains("text=\"This feature is available only with full version\"", After(full, "show PanelDialog/Label2"));
		Assert.Contains("pos=(0.0, 4200.0, -100.0)", After(full, "show PanelFile"));
		Assert.Contains("pos=(0.0, 4200.0, -200.0)", After(full, "show PanelDialog"));

		// A device that writes decimals with a comma reopens the level as it saved it.
		string french = new PlayerSession { Language = "fr_FR.UTF-8" }.Run("load editeur\ndrag " + At(0f, 2f, -10f) + " 700 300\nclick BtnSaveFile\nwait 0.6\n"
			+ "type InputFile Island\nclick PanelFile/BtnYes\nwait 0.6\nload MondeSelection\nclick BtnLoadLevel\nwait 1.2\nclick Item(Clone)\nframes 2\nshow CageWithBB\n", "--api", Server.NoServer);
		// The dragged cage was at about (4.56, 4.64, -10.5). Under the French locale it prints
		// with decimal commas after being saved and reopened, so text written there reads back to
		// the same position.
		Assert.Contains("pos=(4,6, 4,6, -10,5)", After(french, "show CageWithBB"));
	}

	// From the menu, a saved level opened in the editor, saved again, then the share question answered.
	static string ShareSaved(string level, string answer, string api, string then = "")
	{
		// Opens saved level 101 from the menu, saves it over itself, closes the saved dialog and
		// answers the share question. BtnLeft shares and BtnRight declines. The script then reads
		// both panels and the dialog's labels, and runs whatever is appended.
		return Saved(("Good", "101", level)).Run("load MondeSelection\nclick BtnLoadLevel\nwait 1.2\nclick Item(Clone)\nframes 2\n"
			+ "click BtnSaveFile\nwait 0.6\nclick BtnSave\nwait 0.6\nclick PanelDialog\nwait 1.2\nclick PanelAsk/" + answer + "\nwait 0.6\n"
			+ "show PanelAsk\nshow PanelDialog\nshow PanelDialog/Label1\nshow PanelDialog/Label2\n" + then, "--api", api);
	}

	// The dialog of a refused share, once closed, gives the editor its input back.
	[Fact]
	public void AfterARefusedShareBackLeavesTheEditor()
	{
		// Swapping the third cage for a barrel leaves two cages, so the share is refused with a
		// dialog; once it is closed, Escape must reach the editor and leave it.
		string output = ShareSaved(GoodLevel.Replace("CageWithBB,d", "Barrel,d"), "BtnLeft", Server.NoServer, "click PanelDialog\nwait 1.2\nkey Escape\nframes 2\nscene\n");
		Assert.Contains("scene MondeSelection", After(output, "scene"));
	}

	[Fact]
	public void SharingChecksTheLevelAndSendsIt()
	{
		// A hidden panel sits at y 4200; PanelAsk and PanelDialog differ only in z.
		const string Hidden = "pos=(0.0, 4200.0, ";
		using (var server = new Server())
		{
			// Declining hides both panels and posts no level, as the single levelsave count after
			// both runs shows.
			string no = ShareSaved(GoodLevel, "BtnRight", server.Api);
			Assert.Contains(Hidden, After(no, "show PanelAsk"));
			Assert.Contains(Hidden, After(no, "show PanelDialog"));
			string yes = ShareSaved(GoodLevel, "BtnLeft", server.Api);
			Assert.Contains(Hidden, After(yes, "show PanelAsk"));
			// Sharing leaves the dialog up at y 5000 with the confirmation text.
			Assert.Contains("pos=(0.0, 5000.0, -200.0)", After(yes, "show PanelDialog"));
			Assert.Contains("text=\"Your level will be share to the community\"", After(yes, "show PanelDialog/Label2"));
			Assert.Equal(1, Count(server.Log, "POST /api?type=levelsave -> 200"));
			string listed = server.Get("getValidationList");
			// The entry is user;name;id;text, with the ids rewritten as name_instance id and each
			// newline turned into '@'. Eight pieces give eight '@', three of them before a cage.
			Assert.StartsWith("Ann;Good;101;Monde001Day,Monde001Day_", listed);
			Assert.Equal(3, Count(listed, "@CageWithBB,CageWithBB_"));
			Assert.Equal(8, Count(listed, "@"));
		}
		// With no server, the share ends in the connection message.
		string offline = ShareSaved(GoodLevel, "BtnLeft", Server.NoServer);
		Assert.Contains("text=\"Check your internet connection\"", After(offline, "show PanelDialog/Label2"));
		string wrong = ShareSaved(GoodLevel.Replace("CageWithBB,d", "Barrel,d"), "BtnLeft", Server.NoServer);
		Assert.Contains("text=\"Wrong Level\"", After(wrong, "show PanelDialog/Label1"));
		Assert.Contains("text=\"You must have at least 3 enemies and 2 objects in game\"", After(wrong, "show PanelDialog/Label2"));
	}

	[Fact]
	public void ALevelIsTestedFromTheEditorOrTheMenuAndGoesBack()
	{
		Vector3 moved = OnPlane(700f, 300f, -10.5f);
		PlayerSession s = Saved(("Good", "101", GoodLevel));
		// Edits level 101, drags the first cage and tests the level. It pushes a bad bubble into
		// the sea and goes back with Escape, then tests again and goes back with the right button.
		string output = s.Run("load MondeSelection\nclick BtnLoadLevel\nwait 1.2\nclick Item(Clone)\nframes 2\ndrag " + At(0f, 2f, -10f) + " 700 300\n"
			+ "click BtnPlay\nwait 0.3\nscene\nshow CageWithBB\ntags BBEnemyBody\nshow ButtonPause\nwait 6\nshow ButtonPause\nshow SwitchButtonRight\n"
			+ "collide BubbleBlastSquare/CubeBody Sea\nwait 1\ntags BBEnemyBody\nkey Escape\nframes 2\nscene\nshow CageWithBB\n"
			+ "click BtnPlay\nwait 6\nclick ButtonRight\nframes 2\nscene\n", "--api", Server.NoServer);
		string test = After(output, "scene", 0);
		Assert.Contains("scene SceneTestEditor", test);
		// The test scene's roots after UIRootGUI are the level's pieces in the order of
		// GoodLevel's lines.
		Assert.Equal(new[] { "Monde001Day", "CageWithBB", "CageWithBB", "CageWithBB", "BubbleBlastSquare", "BubbleBlastSquare", "BubbleBlastTriangle1x1x1", "Barrel" },
			test.Split('\n').SkipWhile(l => l != "  UIRootGUI").Skip(1).Select(l => l.Trim()).Where(l => l != ""));
		// The test plays the cage at its edited, unsaved position.
		Assert.Contains("pos=" + moved, After(output, "show CageWithBB", 0));
		Assert.Contains("BBEnemyBody: 3", After(output, "tags BBEnemyBody", 0));
		// After the intro the level is played: its buttons are up and a bad bubble in the sea is one less.
		Assert.Contains("active=False", After(output, "show ButtonPause", 0));
		Assert.Contains("active=True", After(output, "show ButtonPause", 1));
		Assert.Contains("texture=Edit", After(output, "show SwitchButtonRight"));
		// Three enemies before the collision, two after.
		Assert.Contains("BBEnemyBody: 2", After(output, "tags BBEnemyBody", 1));
		Assert.Contains("scene editeur", After(output, "scene", 1));
		Assert.Contains("  BubbleBlastTriangle1x1x1", After(output, "scene", 1));
		// Escape brings back the editor with the moved cage still where it was dragged.
		Assert.Contains("pos=" + moved, After(output, "show CageWithBB", 1));
		Assert.Contains("scene editeur", After(output, "scene", 2));

		// Playing a saved level from the menu: back goes to the level list.
		output = s.Run("load MondeSelection\nclick BtnPlayMyLevels\nwait 1.2\nclick Item(Clone)\nframes 2\nscene\nwait 6\nshow SwitchButtonRight\n"
			+ "key Escape\nframes 2\nscene\nwait 1.2\nshow Title\nclick Item(Clone)\nwait 6\nclick ButtonRight\nframes 2\nscene\n", "--api", Server.NoServer);
		// From the menu's play list the right button reads Back instead of Edit, and both Escape
		// and Back return to MondeSelection with the list reopened.
		Assert.Contains("scene SceneTestEditor", After(output, "scene", 0));
		Assert.Contains("  BubbleBlastTriangle1x1x1", After(output, "scene", 0));
		Assert.Contains("texture=Back", After(output, "show SwitchButtonRight"));
		Assert.Contains("scene MondeSelection", After(output, "scene", 1));
		Assert.Contains("text=\"Play My Own Levels\"", After(output, "show Title"));
		Assert.Contains("scene MondeSelection", After(output, "scene", 2));
		Assert.DoesNotContain("[error]", output);
	}

	// ---- the rules the jobs rest on (in-process) ----

	static void Pieces(params string[] names)
	{
		// Creates bare root objects with the given names; the check below sees only these names.
		foreach (string n in names)
			new GameObject(n);
	}

	/// <summary>
	/// With two others, three cages and three bad bubbles pass. One cage more or less, one bubble
	/// less, or one other piece less fails. More bubbles and more others still pass.
	/// </summary>
	[Theory]
	[InlineData(3, 3, 2, true)]
	[InlineData(3, 5, 4, true)]
	[InlineData(2, 3, 2, false)]
	[InlineData(4, 3, 2, false)]
	[InlineData(3, 2, 2, false)]
	[InlineData(3, 3, 1, false)]
	public void ALevelNeedsThreeCagesThreeBadBubblesAndTwoOtherPieces(int cages, int bubbles, int others, bool correct)
	{
		Fresh();
		var save = new GameObject("SaveManager").AddComponent<SaveManager>();
		string[] bad = { "BubbleBlastSquare", "BubbleBlastTriangle2x2x1", "BubbleBlastRectanglePirate", "BubbleBlastSquareIceCube", "BubbleBlastRectangle" };
		string[] other = { "Monde002IceDay", "BubbleBlastBomb", "Barrel", "GiftBoxBlue" };
		// Takes the first cages, bubbles and others from the lists. The (3, 2, 2) case, whose
		// others include the bomb, still fails, so the bomb is not counted as a bad bubble.
		Pieces(Enumerable.Repeat("CageWithBB", cages).Concat(bad.Take(bubbles)).Concat(other.Take(others)).ToArray());
		// IslandCollider and the BubbleBlastSquare child are present in every case. (3, 3, 1) and
		// (3, 2, 2) still fail, so neither counts as an other piece or a bad bubble.
		new GameObject("IslandCollider");
		Host.Child(new GameObject("Holder"), "BubbleBlastSquare");
		Assert.Equal(correct, save.isLevelCreatedCorrect());
	}

	[Fact]
	public void ALevelTextRoundTripsWithTheRotationWrittenWFirst()
	{
		Fresh();
		var save = new GameObject("SaveManager").AddComponent<SaveManager>();
		// textToLevel builds pieces from BuildItem, so each of its GameObject fields is filled
		// with a template named after the field.
		save.BuildItem = Host.Prefab("BuildItem").AddComponent<BubbleItem>();
		foreach (FieldInfo f in typeof(BubbleItem).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(save.BuildItem, Host.Prefab(f.Name));
		GameObject crate = new GameObject("Crate001-1x1");
		crate.transform.position = new Vector3(1.5f, 2f, -3.25f);
		// A unit quaternion (0.01 + 0.04 + 0.09 + 0.9273618² ≈ 1), so the rotation comes back out
		// as given.
		crate.transform.rotation = new Quaternion(0.1f, 0.2f, 0.3f, 0.9273618f);
		crate.transform.localScale = new Vector3(1f, 2f, 0.5f);
		// With the island and a cage the scene holds three pieces, so the text has three lines and
		// a final empty entry after the last newline.
		Pieces("Monde003BoatNight", "CageWithBB");

		string text = save.levelToText();
		string[] lines = text.Split('\n');
		Assert.Equal(4, lines.Length);
		Assert.Equal("", lines[3]);
		string[] f1 = lines.First(l => l.StartsWith("Crate")).Split(',');
		// The id is the object's name, an underscore and its instance id.
		Assert.Equal(("Crate001-1x1", "Crate001-1x1_" + crate.GetInstanceID()), (f1[0], f1[1]));
		float[] v = f1.Skip(2).Select(float.Parse).ToArray();
		// Position, then rotation with w first, then scale, rounded to three places so floats
		// compare.
		Assert.Equal(new[] { 1.5f, 2f, -3.25f, 0.927f, 0.1f, 0.2f, 0.3f, 1f, 2f, 0.5f }, v.Select(x => MathF.Round(x, 3)));

		// Loading with true clears the pieces already there, which is why the old crate reads as
		// destroyed.
		save.textToLevel(text, true);
		Assert.False(crate);
		string again = save.levelToText();
		// Drops the id field, which changes with the new instances, and sorts the lines, so only
		// names and values are compared.
		string Strip(string t) => string.Join("\n", t.Split('\n').Select(l => l.Split(',')).Select(p => p.Length < 2 ? "" : p[0] + "," + string.Join(",", p.Skip(2))).OrderBy(l => l));
		Assert.Equal(Strip(text), Strip(again));
	}

	[Fact]
	public void PrefManagerKeepsFilesAndFavouritesAndTheirTexts()
	{
		Fresh();
		PrefManager prefs = new GameObject("PrefManager").AddComponent<PrefManager>();
		LevelNfo Level(string name, string id) { return new LevelNfo { levelName = name, idLvl = id, idDevice = "dev", userName = "Ann", leveltxt = "text " + id }; }
		// With nothing saved, haveFile is false and getFiles returns null rather than an empty
		// array.
		Assert.False(prefs.haveFile());
		Assert.Null(prefs.getFiles());
		// saveNewFile stores each level's text under its id, which is where getFiles reads it back
		// from.
		prefs.saveNewFile(Level("One", "1"));
		prefs.saveNewFile(Level("Two", "2"));
		Assert.True(prefs.haveFile());
		Assert.Equal(2, prefs.nbFiles());
		Assert.True(prefs.fileExist("Two"));
		Assert.False(prefs.fileExist("Three"));
		Assert.Equal(new[] { "One/1/text 1", "Two/2/text 2" }, prefs.getFiles().Select(l => l.levelName + "/" + l.idLvl + "/" + l.leveltxt));

		prefs.saveFavorite(Level("Two", "2"));
		prefs.saveFavorite(Level("Shared", "9"));
		// Saving the same favourite twice keeps one entry.
		prefs.saveFavorite(Level("Shared", "9"));
		Assert.Equal(new[] { "Two", "Shared" }, prefs.getFavorites().Select(l => l.levelName));
		// favoriteExist looks a favourite up by id, whereas deleteFavorite goes by name.
		Assert.True(prefs.favoriteExist("9"));
		Assert.False(prefs.favoriteExist("Shared"));

		// A favourite's text stays while a saved file of that name exists, and goes with the favourite otherwise.
		prefs.deleteFavorite("Two");
		// File Two still exists, so its text under key 2 is kept.
		Assert.Equal("text 2", PlayerPrefs.GetString("2"));
		prefs.deleteFavorite("Shared");
		Assert.False(PlayerPrefs.HasKey("9"));
		Assert.False(prefs.haveFavorite());

		prefs.saveFavorite(Level("One", "1"));
		// Deleting a file removes its text and the favourite with its id, and rewrites lvlCreated
		// without the file.
		prefs.deleteFile("One");
		Assert.False(PlayerPrefs.HasKey("1"));
		Assert.False(prefs.favoriteExist("1"));
		Assert.Equal(1, prefs.nbFiles());
		Assert.Equal("Two\t2\tdev\tAnn\n", PlayerPrefs.GetString("lvlCreated"));
	}

	[Fact]
	public void TheEditorCameraTurnsRoundTheIslandAndRefusesToPassTheTopOrTheSide()
	{
		Fresh();
		// A template's script is never woken, so it listens to no touch.
		MainGameCamera cam = Host.Prefab("MainGameCamera").AddComponent<MainGameCamera>();
		// nextPosition is private, so it is reached through reflection.
		MethodInfo next = typeof(MainGameCamera).GetMethod("nextPosition", BindingFlags.Instance | BindingFlags.NonPublic);
		string Cycle(bool right)
		{
			string s = "";
			// Four steps from the front come back to face: rightwards through droite, leftwards
			// through gauche.
			for (int i = 0; i < 4; i++)
			{
				next.Invoke(cam, new object[] { right });
				s += cam.position + " ";
			}
			return s.Trim();
		}
		Assert.Equal("droite derriere gauche face", Cycle(true));
		Assert.Equal("gauche derriere droite face", Cycle(false));

		FieldInfo rotating = typeof(MainGameCamera).GetField("isRotating", BindingFlags.Instance | BindingFlags.NonPublic);
		bool Turns(bool isUp, bool up, int angle)
		{
			// Each case starts idle, so a refused turn leaves isRotating false.
			rotating.SetValue(cam, false);
			cam.isUp = isUp;
			cam.RotateTo(up, angle);
			return (bool)rotating.GetValue(cam);
		}
		// With up true, a 90 turn is refused when isUp is already set, and a -90 turn when it is
		// not; with up false, both signs start a turn.
		Assert.False(Turns(true, true, 90));
		Assert.False(Turns(false, true, -90));
		Assert.True(Turns(true, true, -90));
		Assert.True(Turns(false, true, 90));
		Assert.True(Turns(true, false, 90));
		Assert.True(Turns(false, false, -90));
		cam.RotateTo(false, 90); // dropped while a turn runs
		// The last accepted case asked for -90, and the dropped call left angleToMove unchanged.
		Assert.Equal(-90, (int)typeof(MainGameCamera).GetField("angleToMove", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cam));
	}
}
