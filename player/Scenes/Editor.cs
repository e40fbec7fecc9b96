/*
 * Builds, for the three level-editor scenes, the GameObjects, components and field links that
 * their scripts look up by name or reference. MondeSelection makes a selection camera and a UI
 * root whose panels are all registered on SelectionManager; the choice panel and the dialog stay
 * active, while the others are deactivated once built. Editeur sets up the editing camera with its
 * placement and island colliders, the move handles, and a UI root on layer 12 whose panels are
 * wired to EditorManager. SceneTestEditor builds on LevelScene(true) and adds the save managers
 * and the HUD buttons. The Ed helpers share the repeated parts: tweens created disabled, labels,
 * buttons of each kind, textures known by name, and the dialog that the menu and the editor both
 * use.
 */
using UnityEngine;
using GlobalEnums;

// The level editor's scenes: its menu (MondeSelection), the editor (editeur) and the test of a level (SceneTestEditor).
public static partial class Scenes
{
	// Menu camera: island row from x = 50 (separate 200, six islands), first island's skybox on.
	static void MondeSelection()
	{
		// A PrefManager sits next to the shared managers here, as in Editeur.
		Managers();
		new GameObject("PrefManager").AddComponent<PrefManager>();
		var cam = new GameObject("CameraSelection") { tag = "MainCamera" };
		cam.transform.position = new Vector3(50f, 30f, -60f);
		cam.transform.rotation = Quaternion.Euler(37f, 0.6f, 0f);
		cam.AddComponent<Camera>();
		// Both camera tweens are added disabled, with no finish callback.
		EdTween<TweenPosition>(cam);
		EdTween<TweenRotation>(cam);
		var camera = cam.AddComponent<CameraSelection>();
		// The same spacing of 200 is given to panelSelection.separate further down.
		camera.separate = 200;
		// The skybox is a bare object with no components.
		camera.skybox = new GameObject("Skybox");

		var manager = new GameObject("SelectionManager").AddComponent<SelectionManager>();
		var root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();

		GameObject choice = Host.Child(root, "PanelChoice");
		manager.PanelChoice = choice.AddComponent<UIPanel>();
		var panelChoice = choice.AddComponent<PanelChoice>();
		GameObject buttons = Host.Child(choice, "Buttons");
		EdSelector(buttons, "BtnNewLevel", enumButton.NewLevel);
		// The load and play-my-levels selectors are kept as btnEdit and btnPlay, each with a
		// sprite.
		panelChoice.btnEdit = EdSelector(buttons, "BtnLoadLevel", enumButton.LoadLevel).gameObject;
		panelChoice.btnEdit.AddComponent<UISprite>();
		panelChoice.btnPlay = EdSelector(buttons, "BtnPlayMyLevels", enumButton.PlayMyLevel).gameObject;
		panelChoice.btnPlay.AddComponent<UISprite>();
		EdSelector(buttons, "BtnCommunity", enumButton.Community);
		EdSelector(buttons, "BtnBack", enumButton.Back);
		panelChoice.msgNoFile = Host.Child(choice, "MsgNoFile");
		panelChoice.msgNoFile.AddComponent<NoFileScript>();
		// The no-file message scales up from zero over 0.3 s, calls afterTween on itself when
		// done, and starts inactive.
		TweenScale pop = EdTween<TweenScale>(panelChoice.msgNoFile, "afterTween", 0.3f);
		pop.from = Vector3.zero;
		panelChoice.msgNoFile.SetActive(false);

		GameObject island = Host.Child(root, "PanelSelectIsland");
		manager.PanelSelectIsland = island.AddComponent<UIPanel>();
		var islands = island.AddComponent<panelSelection>();
		islands.separate = 200;
		islands.nbIsland = 6;
		buttons = Host.Child(island, "Buttons");
		// The right and left arrows are kept as their textures; select and back are plain
		// selectors.
		islands.droite = EdArrow(buttons, "BtnRight", enumButtonDirection.droite);
		islands.gauche = EdArrow(buttons, "BtnLeft", enumButtonDirection.gauche);
		EdSelector(buttons, "BtnSelect", enumButton.Selectionner);
		EdSelector(buttons, "BtnBack", enumButton.Back);
		island.SetActive(false);

		GameObject select = Host.Child(root, "PanelSelectLevel");
		manager.PanelSelectLevel = select.AddComponent<UIPanel>();
		select.AddComponent<PanelSelectLevel>().title = EdLabel(select, "Title");
		EdSelector(select, "BtnBack", enumButton.Back);
		GameObject grid = Host.Child(select, "Grid");
		grid.AddComponent<UIGrid>();
		// The level item is a prefab template holding its label and a Delete selector whose
		// texture is kept as the cross; the grid's GenerateItem receives it.
		GameObject item = Host.Prefab("Item");
		item.AddComponent<UIPanel>();
		var itemScript = item.AddComponent<ItemScript>();
		itemScript.label1 = EdLabel(item, "Label");
		itemScript.cross = EdSelector(item, "Delete", enumButton.DeleteLevel).gameObject.AddComponent<UITexture>();
		grid.AddComponent<GenerateItem>().Item = item;
		select.SetActive(false);

		// The community: its tabs (the admin one hidden by the panel), the list (a grid with its clipping panel)
		// of items made from the template, and the loading, nothing and check-internet notes.
		GameObject community = Host.Child(root, "PanelCommunity");
		manager.PanelCommunity = community.AddComponent<UIPanel>();
		var panelCommunity = community.AddComponent<PanelCommunity>();
		GameObject tabs = Host.Child(community, "Tabs");
		panelCommunity.ongletLast = EdTab(tabs, "TabLast", enumBtnCommunity.Last);
		panelCommunity.ongletfavor = EdTab(tabs, "TabFavorites", enumBtnCommunity.Favor);
		panelCommunity.ongletpopular = EdTab(tabs, "TabPopular", enumBtnCommunity.Popular);
		panelCommunity.ongletAdmin = EdTab(tabs, "TabAdmin", enumBtnCommunity.Admin);
		EdSelector(community, "BtnBack", enumButton.Back);
		panelCommunity.grid = Host.Child(Host.Child(community, "List"), "Grid").AddComponent<UIGrid>();
		panelCommunity.grid.gameObject.AddComponent<UIPanel>();
		GameObject level = panelCommunity.PrefabItemCommunity = Host.Prefab("ItemCommunity");
		level.AddComponent<UIPanel>();
		var itemCommunity = level.AddComponent<ItemCommunity>();
		itemCommunity.labelLvlName = EdLabel(level, "LabelName");
		itemCommunity.labelUserName = EdLabel(level, "LabelUser");
		itemCommunity.texture = Host.Child(level, "Icon").AddComponent<UITexture>();
		// The three icons are 1x1 textures told apart only by name.
		itemCommunity.fav = EdTexture("IconFavorite");
		itemCommunity.last = EdTexture("IconLast");
		itemCommunity.popular = EdTexture("IconPopular");
		itemCommunity.cross = EdSelector(level, "Delete", enumButton.Del_fav).gameObject.AddComponent<UITexture>();
		panelCommunity.loading = Host.Child(community, "Loading");
		panelCommunity.nothing = Host.Child(community, "Nothing");
		panelCommunity.checkInternet = Host.Child(community, "CheckInternet");
		community.SetActive(false);

		GameObject sure = Host.Child(root, "PanelAreYouSure");
		manager.PanelAreYouSure = sure.AddComponent<PanelAreYouSure>();
		EdTween<TweenScale>(sure);
		manager.PanelAreYouSure.label = EdLabel(sure, "Label");
		// Yes and no both carry enumButton.None; the buttons themselves are kept on the panel.
		manager.PanelAreYouSure.btn_yes = EdSelector(sure, "BtnYes", enumButton.None);
		manager.PanelAreYouSure.btn_no = EdSelector(sure, "BtnNo", enumButton.None);
		sure.SetActive(false);

		manager.PanelDialog = EdDialog(root);
	}

	// Editor: camera in front of the island ("face"), the placement plane ColliderSelect (layer 11) behind it,
	// the island collider (layer 13) with its top at y = 0; the UI (layer 12) far above, out of the camera's rays.
	static void Editeur()
	{
		Managers();
		new GameObject("PrefManager").AddComponent<PrefManager>();
		var editor = new GameObject("EditorManager").AddComponent<EditorManager>();
		var save = new GameObject("SaveManager").AddComponent<SaveManager>();
		// GameItem and BuildItem are separate BubbleItem prefabs, both filled by FillPieces.
		save.GameItem = Host.Prefab("GameItem").AddComponent<BubbleItem>();
		save.BuildItem = Host.Prefab("BuildItem").AddComponent<BubbleItem>();
		FillPieces(save.GameItem);
		FillPieces(save.BuildItem);

		var cam = new GameObject("MainGameCamera") { tag = "MainCamera" };
		// The camera sits 35 units in front of the plane z = 0; CubePointer shares its x and y at
		// z = -7, the island's centre depth.
		cam.transform.position = new Vector3(2.2f, 7f, -35f);
		cam.AddComponent<Camera>();
		var main = cam.AddComponent<MainGameCamera>();
		main.CubePointer = new GameObject("CubePointer");
		main.CubePointer.transform.position = new Vector3(2.2f, 7f, -7f);
		main.TheCollider = new GameObject("ColliderSelect") { layer = 11 };
		main.TheCollider.AddComponent<BoxCollider>();
		// ColliderSelect is a 15 x 12 box centred at (2, 7.2, 0), so it covers x from -5.5 to 9.5
		// and y from 1.2 to 13.2.
		main.TheCollider.transform.position = new Vector3(2f, 7.2f, 0f);
		main.TheCollider.transform.localScale = new Vector3(15f, 12f, 1f);
		main.BottomCollider = new GameObject("BottomCollider");
		// BottomCollider is only a position, nine units nearer the camera than the island centre.
		main.BottomCollider.transform.position = new Vector3(2f, 0f, -16f);
		new GameObject("SolCube").transform.position = new Vector3(2.2f, 0f, -7f); // the backdrop's clouds turn round it
		var island = new GameObject("IslandCollider") { layer = 13 }.AddComponent<BoxCollider>();
		// A centre y of -1 with a height of 2 puts the top face at y = 0; the box spans x from
		// -5.8 to 10.2 and z from -15 to 1.
		island.center = new Vector3(2.2f, -1f, -7f);
		island.size = new Vector3(16f, 2f, 16f);

		editor.MaterialForObject = new Material { name = "Selected" };
		editor.btnSelection = new Texture2D[4];
		string[] modes = { "RotationOff", "RotationOn", "TranslationOff", "TranslationOn" };
		// The texture order is fixed: 0 RotationOff, 1 RotationOn, 2 TranslationOff, 3
		// TranslationOn.
		for (int i = 0; i < 4; i++)
			editor.btnSelection[i] = EdTexture(modes[i]);
		editor.MoveSelection = new GameObject("MoveSelection");
		// The handles sit 1.5 apart along MoveSelection's local x axis: delete at -1.5, rotation
		// at 0 and translation at 1.5. Only the last two are kept on the editor, and the whole
		// group starts inactive.
		EdHandle(editor.MoveSelection, "delete", -1.5f);
		editor.rotation = EdHandle(editor.MoveSelection, "rotation", 0f);
		editor.translation = EdHandle(editor.MoveSelection, "translation", 1.5f);
		editor.MoveSelection.SetActive(false);

		var root = new GameObject("UI Root") { layer = 12 };
		root.AddComponent<UIRoot>();
		root.transform.position = new Vector3(0f, 5000f, 0f);
		// Buttons added straight onto the root also go through EdUi, so they share its layer 12.
		EdButton(root, "BtnBack", enumButton.Back);
		EdButton(root, "BtnSaveFile", enumButton.SaveBtn);
		EdButton(root, "BtnPlay", enumButton.Play);
		EdButton(root, "BtnTools", enumButton.showTools);

		GameObject tools = EdUi(root, "PanelTools");
		// The tools panel starts 100 units below the root and gets a disabled position tween.
		tools.transform.localPosition = new Vector3(0f, -100f, 0f);
		editor.PanelTools = tools.AddComponent<UIPanel>();
		EdTween<TweenPosition>(tools);
		var toolbar = tools.AddComponent<toolsScript>();
		toolbar.arrow = EdUi(tools, "Arrow").AddComponent<UITexture>();
		EdUi(tools, "Grid").AddComponent<UIGrid>();
		// The toolbar's case template is a prefab carrying caseBuild.
		toolbar.casePrefab = Host.Prefab("Case");
		toolbar.casePrefab.AddComponent<caseBuild>();

		GameObject selected = EdUi(root, "PanelItemSelected");
		editor.PanelItemSelected = selected.AddComponent<UIPanel>();
		EdUi(selected, "Item");
		GameObject cross = EdButton(selected, "Delete", enumButton.DeleteItemSelect);
		// The delete cross is kept as a texture on PanelItemSelected and starts inactive.
		selected.AddComponent<PanelItemSelected>().delete = cross.AddComponent<UITexture>();
		cross.SetActive(false);

		GameObject file = EdUi(root, "PanelFile");
		// The file panel, the ask panel and the dialog all start 800 units below the root; the
		// dialog's z is -200, and the other two use -100.
		file.transform.localPosition = new Vector3(0f, -800f, -100f);
		EdTween<TweenPosition>(file);
		var panelFile = editor.PanelFile = file.AddComponent<PanelFile>();
		panelFile.yesBtn = EdButton(file, "BtnYes", enumButton.Save_Yes).AddComponent<UIButton>();
		panelFile.noBtn = EdButton(file, "BtnNo", enumButton.Save_No).AddComponent<UIButton>();
		panelFile.inputFile = EdInput(file, "InputFile", "OnSubmitFile");
		panelFile.inputName = EdInput(file, "InputName", "OnSubmitUser");
		panelFile.labelLevelName = EdUi(file, "LabelLevelName").AddComponent<UILabel>();
		panelFile.labelCreatedBy = EdUi(file, "LabelCreatedBy").AddComponent<UILabel>();
		panelFile.saveBtn = EdButton(file, "BtnSave", enumButton.Save).AddComponent<UIButton>();
		panelFile.saveAsBtn = EdButton(file, "BtnSaveAs", enumButton.SaveAs).AddComponent<UIButton>();
		// Only the save-as button gets a Background sprite child.
		EdUi(panelFile.saveAsBtn.gameObject, "Background").AddComponent<UISprite>();
		EdButton(file, "BtnClose", enumButton.CloseFile);

		GameObject ask = EdUi(root, "PanelAsk");
		ask.transform.localPosition = new Vector3(0f, -800f, -100f);
		EdTween<TweenPosition>(ask);
		var panelAsk = editor.PanelAsk = ask.AddComponent<PanelAsk>();
		panelAsk.label = EdUi(ask, "Label").AddComponent<UILabel>();
		// Both answer buttons carry enumButton.None.
		panelAsk.btnLeft = EdButton(ask, "BtnLeft", enumButton.None).AddComponent<UIButton>();
		panelAsk.btnRight = EdButton(ask, "BtnRight", enumButton.None).AddComponent<UIButton>();
		editor.PanelDialog = EdDialog(root);

		GameObject directions = EdUi(root, "PanelDirectionalTouch");
		editor.PanelDirectionalTouch = directions.AddComponent<UIPanel>();
		// There are four arrows, each a BtnDirection whose texture is kept on
		// PanelDirectionalTouch as haut, droite, bas and gauche.
		var touch = directions.AddComponent<PanelDirectionalTouch>();
		GameObject arrows = EdUi(directions, "Buttons");
		touch.haut = EdDirection(arrows, "Haut", enumButtonDirection.haut);
		touch.droite = EdDirection(arrows, "Droite", enumButtonDirection.droite);
		touch.bas = EdDirection(arrows, "Bas", enumButtonDirection.bas);
		touch.gauche = EdDirection(arrows, "Gauche", enumButtonDirection.gauche);
	}

	// The level scene playing the level text the editor or the menu left; its managers sit under WorldLoader,
	// which a retry keeps. The HUD gets the right-hand button (back) and the centre one (favourite or validate).
	static void SceneTestEditor()
	{
		GameObject game = LevelScene(true);
		// LevelScene(true) must return an object with a parent, or this line throws; PrefManager
		// and SaveManager go under that parent.
		GameObject loader = game.transform.parent.gameObject;
		Host.Child(loader, "PrefManager").AddComponent<PrefManager>();
		var save = Host.Child(loader, "SaveManager").AddComponent<SaveManager>();
		// Only GameItem is set here; unlike Editeur, there is no BuildItem.
		save.GameItem = Host.Prefab("GameItem").AddComponent<BubbleItem>();
		FillPieces(save.GameItem);

		// The HUD buttons hang off GameManager's prefabUIRootGui rather than a new root.
		GameObject hud = game.GetComponent<GameManager>().prefabUIRootGui;
		GameObject right = Host.Child(hud, "ButtonRight");
		right.AddComponent<GameButtonGUI>();
		GameObject go = Host.Child(right, "SwitchButtonRight");
		go.AddComponent<UITexture>();
		var back = go.AddComponent<SwitchButtonRight>();
		// The right button's texture has three named states kept on SwitchButtonRight: edit, back
		// and refuse.
		back.edit = EdTexture("Edit");
		back.back = EdTexture("Back");
		back.refuse = EdTexture("Refuse");
		GameObject center = Host.Child(hud, "ButtonCenter");
		center.AddComponent<GameButtonGUI>();
		// MsgFavAdd is built inactive before ButtonFavScript receives it.
		GameObject added = Host.Child(hud, "MsgFavAdd");
		added.SetActive(false);
		center.AddComponent<ButtonFavScript>().MsgfavAdd = added;
		go = Host.Child(center, "SwitchButtonCenter");
		go.AddComponent<UITexture>();
		var fav = go.AddComponent<SwitchButtonCenter>();
		// The centre button's two states are favorite and validate.
		fav.favorite = EdTexture("Favorite");
		fav.validate = EdTexture("Validate");
	}

	// A tween that waits to be played (NGUI tweens placed in a scene disabled), with its finish callback on its own object.
	static T EdTween<T>(GameObject go, string callback = null, float duration = 0.5f) where T : UITweener
	{
		// Every tween starts disabled with the given duration, 0.5 s unless passed. eventReceiver
		// is the tween's own object only when a callback name is given, and null otherwise.
		// Example: EdTween<TweenScale>(msg, "afterTween", 0.3f) makes a 0.3 s scale tween that
		// calls afterTween on msg when it finishes.
		T t = go.AddComponent<T>();
		t.enabled = false;
		t.duration = duration;
		t.eventReceiver = callback == null ? null : go;
		t.callWhenFinished = callback;
		return t;
	}

	static UILabel EdLabel(GameObject parent, string name)
	{
		return Host.Child(parent, name).AddComponent<UILabel>();
	}

	static SelectorButton EdSelector(GameObject parent, string name, enumButton button)
	{
		// Returns the SelectorButton, so callers can keep it or add components to its object.
		var b = Host.Child(parent, name).AddComponent<SelectorButton>();
		b.button = button;
		return b;
	}

	// A community tab: its button, and the sprite it colours.
	static GameObject EdTab(GameObject parent, string name, enumBtnCommunity button)
	{
		// Returns the tab object; its communityBtn and Background sprite are reached through it.
		GameObject go = Host.Child(parent, name);
		go.AddComponent<communityBtn>().button = button;
		Host.Child(go, "Background").AddComponent<UISprite>();
		return go;
	}

	static UITexture EdArrow(GameObject parent, string name, enumButtonDirection direction)
	{
		// The SelectionButton gets the direction; the caller keeps the texture.
		GameObject go = Host.Child(parent, name);
		go.AddComponent<SelectionButton>().button = direction;
		return go.AddComponent<UITexture>();
	}

	static Texture2D EdTexture(string name)
	{
		// A 1x1 ARGB32 texture without mipmaps; only the name tells them apart.
		return new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = name };
	}

	// A move handle: a box the camera's rays hit, with the renderer whose texture shows the mode.
	static GameObject EdHandle(GameObject parent, string name, float x)
	{
		GameObject go = Host.Child(parent, name);
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		go.AddComponent<BoxCollider>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static GameObject EdUi(GameObject parent, string name)
	{
		GameObject go = Host.Child(parent, name);
		// Layer 12 marks the editor's UI; EdButton, EdInput and EdDirection all build on this.
		go.layer = 12;
		return go;
	}

	static GameObject EdButton(GameObject parent, string name, enumButton button)
	{
		// GameButton, not SelectorButton, drives the editor's buttons.
		GameObject go = EdUi(parent, name);
		go.AddComponent<GameButton>().button = button;
		return go;
	}

	static UIInput EdInput(GameObject panel, string name, string function)
	{
		var input = EdUi(panel, name).AddComponent<UIInput>();
		// The panel receives the input's submit under the given function name, such as
		// OnSubmitFile or OnSubmitUser.
		input.eventReceiver = panel;
		input.functionName = function;
		return input;
	}

	static UITexture EdDirection(GameObject parent, string name, enumButtonDirection direction)
	{
		// Works like EdArrow, but on layer 12 and with BtnDirection.
		GameObject go = EdUi(parent, name);
		go.AddComponent<BtnDirection>().btn = direction;
		return go.AddComponent<UITexture>();
	}

	// The dialog slides in from below (both scenes have one).
	static PanelDialog EdDialog(GameObject root)
	{
		GameObject go = Host.Child(root, "PanelDialog");
		// Starts 800 units below its root with a disabled position tween and stays active; its two
		// labels are kept on PanelDialog.
		go.transform.localPosition = new Vector3(0f, -800f, -200f);
		EdTween<TweenPosition>(go);
		var dialog = go.AddComponent<PanelDialog>();
		dialog.label1 = EdLabel(go, "Label1");
		dialog.label2 = EdLabel(go, "Label2");
		return dialog;
	}
}
