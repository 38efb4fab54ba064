/*
 * Register hands Host a builder method for each scene index and name; Device.Boot calls it before
 * loading the first scene. Each builder starts with Cam, which makes the OT object and a tagged
 * main camera, then builds its objects with Make. Game is the largest: it hangs the managers on
 * OT, has Prefabs.Game register the shared prefabs, then wires the managers to each other and to
 * the menu pieces and prefabs it makes. The editor registers the same prefabs through a smaller
 * atlas.
 */
using UnityEngine;

// The game's scenes, built in code with the objects, components, tags, names and references that
// the scripts use (the Unity scene files are not part of the scripts).
public static class Scenes
{
	/// <summary>
	/// These indices are what Device.Boot's numeric scene argument refers to, so "0" opens the
	/// splash and "3" the editor.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene(0, "splash", Splash);
		Host.RegisterScene(1, "scene1", Game);
		Host.RegisterScene(2, "credits", Credits);
		Host.RegisterScene(3, "editor", Editor);
	}

	// Every scene has Orthello's "OT" object; in the game it carries the managers.
	static Camera Cam(float z)
	{
		// Game finds this object again with GameObject.Find and tags it mainOT.
		Make.Obj("OT");
		var go = Make.Obj("Main Camera", null, 0, 0, z);
		// Unity finds its main camera by the MainCamera tag.
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	static OTContainer Atlas(string name, params string[] frames)
	{
		var c = Make.Obj(name).AddComponent<OTContainer>();
		c.frames = frames;
		return c;
	}

	/// <summary>
	/// The loading script's xmlManager is the copyXML on the same splash object.
	/// </summary>
	static void Splash()
	{
		Cam(-1000);
		var go = Make.Obj("splash");
		var xml = go.AddComponent<copyXML>();
		Make.Script<splashScreenLoading>(go).xmlManager = xml;
	}

	/// <summary>
	/// Sets up slide-in and slide-out effects: onStart and controlVisible off, the shown position,
	/// and a half-second move to the hidden point with killAfter off; hideAfter is passed through.
	/// Game uses it for the panels and doors below.
	/// </summary>
	static T Effects<T>(T sprite, Vector3 shown, Vector2 hidden, bool hideAfter) where T : OTObject
	{
		var on = sprite.gameObject.AddComponent<effectWhenActivated>();
		on.onStart = false; on.controlVisible = false; on.position = shown;
		var off = sprite.gameObject.AddComponent<effectWhenHidden>();
		off.killAfter = false; off.hideAfter = hideAfter; off.move = true; off.moveTo = hidden; off.time = 0.5f;
		return sprite;
	}

	/// <summary>
	/// A 90 by 90 sprite at depth -20 with a solid box collider; apart from name and place, the tag
	/// is the only thing that differs from one piton to the next.
	/// </summary>
	static GameObject Piton(string name, string tag, Transform parent, float x, float y)
	{
		var s = Make.Sprite(name, parent, x, y, 90, 90, -20);
		Make.Col(s.gameObject, tag);
		return s.gameObject;
	}

	static void Game()
	{
		var cam = Cam(-1000);
		var camEffect = cam.gameObject.AddComponent<cameraEffect>();
		var ot = GameObject.Find("OT");
		ot.tag = "mainOT";
		var atlas = Atlas("atlasInterface", "lvlEmpty", "lvlOneStar", "lvlTwoStars", "lvlThreeStars", "lvlTrophy", "lvlLocked", "zone", "zone_LOCKED", "zone_p", "zone_x");
		var tokens = Atlas("atlasTokens", Prefabs.TokenFrames());
		Make.Obj("AdMob").AddComponent<AdMobController>();

		// The managers all sit on OT; Make.Script creates their empty sprite-type references as
		// children of OT.
		var pm = Make.Script<puzzleManager>(ot);
		var puzzle = Make.Script<Puzzle>(ot);
		var team = Make.Script<newTeamMode>(ot);
		var cuts = ot.AddComponent<cutsceneManager>();
		var ach = ot.AddComponent<achivementsManager>();
		var music = ot.AddComponent<musicManager>();
		var unlock = Make.Script<unlockShower>(ot);
		var xml = ot.AddComponent<copyXML>();
		var gm = Make.Script<GameManager>(ot);
		// Must run before the Resources.Load of the collectible further down, which finds the
		// prefab registered here.
		Prefabs.Game(atlas);

		// Make.Script fills only OTObject, AudioSource, ParticleSystem, Transform and Material
		// fields, so the references between managers are set here by hand.
		gm.pManager = pm; gm.tManager = team; gm.mManager = music; gm.aManager = ach; gm.cManager = cuts;
		gm.uShower = unlock; gm.xManager = xml; gm.camEffect = camEffect;
		// As a layer mask, 1 selects only layer 0, leaving out objects on layer 2 such as the
		// liquids.
		gm.mask = 1;
		gm.framepub1 = 1; gm.framepub2 = 2; gm.framepub3 = 3; gm.framepub4 = 4; gm.framepub5 = 5; gm.framepub6 = 6; gm.frameOption = 7;
		gm.t2.size = new Vector2(354, 177);
		// These sprites, which Make.Script made as children, start hidden.
		foreach (var o in new OTObject[] { gm.moveIcon, gm.circleShower, gm.circleShowerUnder, gm.curMaisonBack, gm.languetteLvl, team.equipIcon,
			team.titleText, team.descText, team.unlockText, puzzle.vilgyHand })
			o.visible = false;
		gm.textNamePub.transform.localPosition = new Vector3(0, 280, -960);
		cuts.gManager = gm;
		pm.Puzzles = puzzle;
		pm.tokenCont = tokens;

		// Vilgy and its bubble share one shown point at (-300, -200) and one hidden point 600
		// further left at x -900, where both also start.
		foreach (var v in new[] { puzzle.vilgy, puzzle.vilgyBulle }) Effects(v, new Vector3(-300, -200, -970), new Vector2(-900, -200), true);
		puzzle.vilgy.transform.localPosition = new Vector3(-900, -200, -970);
		puzzle.vilgyBulle.transform.localPosition = new Vector3(-900, -200, -970);
		puzzle.vilgySize = new Vector2(200, 200);

		// The level choice and option panel, with the options' pitons on it.
		// Hidden, it waits to the right of the farthest the pubs go, so that it covers none of them.
		var ls = Effects(Make.Sprite("levelSelect", null, 4400, 0, 1285, 1558, -500), new Vector3(480, 0, -500), new Vector2(4400, 0), false);
		gm.levelSelect = ls.gameObject;
		Make.Col(ls.gameObject, "Respawn");
		// Behind every piece of the village: a tap on it closes an open panel.
		Make.Col(Make.Obj("villageBack", null, 0, 0, 100, 4000, 3000));
		var reset = Piton("pitonReset", "PitonResetGame", ls.transform, -200, -150);
		reset.GetComponent<OTSprite>().frameIndex = 24;
		var musicBtn = Piton("btnMusic", "PitonMusic", ls.transform, -200, 150);
		var m = Make.Script<btnMusicOn>(musicBtn); m.gManager = gm;
		var soundBtn = Piton("btnSound", "PitonSound", ls.transform, -200, 0);
		var s = Make.Script<btnMusicSFXOn>(soundBtn); s.gManager = gm;
		// Each option piton shares a spot on the panel with a menu piton: music and team at (-200,
		// 150), sound and options at (-200, 0), reset and credit at (-200, -150).
		gm.optionBtns = new[] { musicBtn, soundBtn, reset, Piton("btnBackMenu", "PitonRetourMenu", ls.transform, 200, -150) };
		gm.optionMenuBtns = new[] {
			Piton("btnTeam", "PitonTeam", ls.transform, -200, 150), Piton("btnOptions", "PitonShowOption", ls.transform, -200, 0),
			Piton("btnCredit", "Credit", ls.transform, -200, -150), Piton("btnFacebook", "Facebook", ls.transform, 200, 150),
			Piton("btnTwitter", "Twitter", ls.transform, 200, 0), Piton("btnGamecenter", "gamecenter", ls.transform, 200, -150) };
		gm.layoutChiffre = Make.Sprite("layoutChiffre", ls.transform, 0, 300).gameObject;
		gm.btnCollection = Piton("btnCollectionShop", "Untagged", null, 400, 280);

		// The doors that close over a change of screen, and the loading token on them.
		var doorL = Effects(Make.Sprite("transitionPage1L", null, -1000, 0, 480, 640, -980), new Vector3(-240, 0, -980), new Vector2(-1000, 0), false);
		var doorR = Effects(Make.Sprite("transitionPage1R", null, 1000, 0, 480, 640, -980), new Vector3(240, 0, -980), new Vector2(1000, 0), false);
		gm.transitionPage1L = doorL.gameObject; gm.transitionPage1R = doorR.gameObject;
		gm.transitionPage2 = Effects(Make.Sprite("transitionPage2", null, 0, 1000, 960, 640, -985), new Vector3(0, 0, -985), new Vector2(0, 1000), false).gameObject;
		gm.transitionPage3 = Effects(Make.Sprite("transitionPage3", null, 0, -1000, 960, 640, -985), new Vector3(0, 0, -985), new Vector2(0, -1000), false).gameObject;
		var loading = Make.Thing<loadingScript>("loading", null, 1000, 0, 100, 100, -990);
		loading.otPorte = doorR; loading.otToken.spriteContainer = tokens;
		gm.scriptForLoading = loading;

		// The sliders that reset the level and go back to the menu.
		var sr = Make.Thing<btnSliderReset>("btnReset", null, -700, -250, 100, 100, -950);
		Make.Col(sr.gameObject, "btnSliderReset");
		// The two sliders mirror each other across the middle: 0.08 and 0.92 sum to 1, as do -0.2
		// and 1.2.
		sr.gManager = gm; sr.pourScreenPos = new Vector2(0.08f, 0.12f); sr.pourHiddenPos = new Vector2(-0.2f, 0.12f);
		var sm = Make.Thing<btnSliderMainmenu>("btnMainmenu", null, 700, -250, 100, 100, -950);
		Make.Col(sm.gameObject, "btnSliderMainmenu");
		sm.gManager = gm; sm.pourScreenPos = new Vector2(0.92f, 0.12f); sm.pourHiddenPos = new Vector2(1.2f, 0.12f);
		gm.btnReset = sr; gm.btnMain = sm;

		// The shots counter shown when a level starts.
		var shots = Make.Script<numShotShower>(Make.Sprite("numShotShower", null, 0, 800, 300, 80, -940).gameObject);
		shots.gManager = gm;
		// Ten shot markers 27 apart, from local x -120 to 123; sizeNumber has 11 entries, one more
		// than the markers, all zero vectors.
		shots.shotShowers = new GameObject[10];
		for (int i = 0; i < 10; i++) shots.shotShowers[i] = Make.Sprite("shot" + i, shots.transform, -120 + 27 * i, 0, 20, 40).gameObject;
		shots.sizeNumber = new Vector2[11];
		shots.pourShown = new Vector2(0.5f, 0.8f); shots.pourHidden = new Vector2(0.5f, 1.3f); shots.pourNumPar = new Vector2(0.9f, 0.9f);
		shots.pourShownLvl = new Vector2(0.5f, 0.95f); shots.pourHiddenLanguette = new Vector2(0.5f, 1.3f);
		shots.timePlace = 0.5f; shots.timeShot = 0.2f;
		pm.shotShower = shots;

		// The coaster collection (team mode) and the notice of a newly unlocked coaster.
		team.gManager = gm; team.tokenCont = tokens;
		team.sizeCoasters = new Vector2(70, 70); team.offsetRec = new Vector2(0, -203); team.DepthCoasters = -950;
		team.background = 0; team.selectedBackground = 1;
		// Make.Prefab returns the object it registers, so the scene's newIcon and the registered
		// prefab are the same object.
		team.newIcon = Make.Prefab("Prefabs/menuPub/newIcon", Make.Sprite("newIcon", null, 0, 0, 40, 40, -960).gameObject);
		// Index 2, the shower, is the entry given the tokens atlas just below, so reordering this
		// array moves that atlas onto another piece.
		team.prefabInterface = new[] {
			Interface<OTTextSprite>("titleText", -300, 250), Interface<OTTextSprite>("descText", -300, 200), Interface<OTSprite>("shower", 300, 150),
			Interface<OTTextSprite>("achText", -300, 150), Piton("btnRetour", "PitonRetour", null, -420, -280), Interface<OTSprite>("frameLeft", -450, 0),
			Interface<OTSprite>("frameRight", 450, 0), Interface<OTSprite>("tapToEquip", 0, 0) };
		team.prefabInterface[2].GetComponent<OTSprite>().spriteContainer = tokens;
		// Each is registered under its own name, for example Prefabs/teamMode/btnRetour.
		foreach (var i in team.prefabInterface) Make.Prefab("Prefabs/teamMode/" + i.name, i);
		unlock.gManager = gm; unlock.unlockedGraphic.spriteContainer = tokens;
		unlock.timeBeforeHide = 2; unlock.timeToHide = 0.5f; unlock.timeToPlace = 0.5f;
		unlock.pourPos = new Vector2(0.5f, 0.7f); unlock.pourPosNoLvl = new Vector2(0.5f, 0.5f); unlock.pourHide = new Vector2(0.5f, 1.5f); unlock.pourStart = new Vector2(0.5f, 1.5f);
		unlock.sizeToken = new Vector2(120, 120); unlock.frame.transform.localPosition = new Vector3(0, 1000, -988);

		// The level icons that OT.CreateObject makes.
		var icon = Make.Thing<levelIcon>("lvlIcon", null, 0, 0, 50, 50, -600);
		Make.Col(icon.gameObject, "lvlIcon");
		// These frame numbers 0 to 5 line up with the first six names in the interface atlas.
		icon.empty = 0; icon.oneStar = 1; icon.twoStar = 2; icon.threeStar = 3; icon.trophy = 4; icon.locked = 5;
		OT.RegisterPrototype("lvlIcon", icon.gameObject);

		// Sixteen entries: index 0 is the arena, 1 to 14 are the tutorials in this order, and 15
		// is the rater.
		pm.prefabsElement = new[] { Arena(), Tuto<tutoMove>(), Tuto<tutoShot>(), Tuto<tutoLaunch>(), Tuto<tutoCaught>(), Tuto<tutoLanguette>(),
			Tuto<tutoCancel>(), Tuto<tutoCanon>(), Tuto<tutoMover>(), Tuto<tutoRotator>(), Tuto<tutoPuncher>(), Tuto<tutoGravity>(),
			Tuto<tutoCaught2>(), Tuto<tutoBreakable>(), Tuto<tutoToggle>(), Rater() };
		pm.starPrefab = (GameObject)Resources.Load("Prefabs/collectible");
		gm.mainMenuPrefabs = Village(gm);

		// The actor action menu: a button for each action an actor can switch to.
		var menu = Make.Obj("actorMenu").AddComponent<actorMenu>();
		menu.btns = new buttons[4];
		for (int i = 0; i < 4; i++)
		{
			// The cast names each button after its btnType value; the buttons start 2000 below the
			// centre, 100 apart from x -150 to 150.
			var b = Make.Sprite("btn" + (buttons.btnType)i, menu.transform, -150 + 100 * i, -2000, 80, 80, -30);
			Make.Col(b.gameObject);
			menu.btns[i] = b.gameObject.AddComponent<buttons>();
			menu.btns[i].type = (buttons.btnType)i;
			// Each button points back to the menu, whose hide clears nowOver and hides all four.
			menu.btns[i].mainMenu = menu;
		}
	}

	/// <summary>
	/// A 120 by 40 sprite of the given kind at depth -950, with no parent.
	/// </summary>
	static GameObject Interface<T>(string name, float x, float y) where T : OTSprite
	{
		return Make.Sprite<T>(name, null, x, y, 120, 40, -950).gameObject;
	}

	/// <summary>
	/// Named after the tutorial class, so Prefabs/tutorials/tutoMove holds a tutoMove.
	/// </summary>
	static GameObject Tuto<T>() where T : MonoBehaviour
	{
		var t = Make.Thing<T>(typeof(T).Name, null, 0, 0, 120, 60, -800);
		return Make.Prefab("Prefabs/tutorials/" + typeof(T).Name, t.gameObject);
	}

	/// <summary>
	/// A 2048 by 1536 background at z 60 and a 4000 by 3000 trigger table tagged Ice at z 50; the
	/// table has no renderer, so Device.Screen leaves it out.
	/// </summary>
	static GameObject Arena()
	{
		var arena = Make.Obj("arena");
		Make.Sprite("fond", arena.transform, 0, 0, 2048, 1536, 60);
		var table = Make.Obj("table", arena.transform, 0, 0, 50, 4000, 3000);
		Make.Col(table, "Ice", true);
		var light = Make.Obj("light", arena.transform, 0, 300, 40);
		light.AddComponent<lightFlicker>().lightMat = new Material();
		return Make.Prefab("Prefabs/arena", arena);
	}

	static GameObject Rater()
	{
		// Starts 3000 to the left; its three buttons sit at local x -150, 0 and 150, all tagged
		// rater.
		var rater = Make.Sprite("rater", null, -3000, 0, 600, 400, -920);
		string[] names = { "yesRate", "noRate", "later" };
		for (int i = 0; i < 3; i++) Make.Col(Make.Sprite(names[i], rater.transform, -150 + 150 * i, -100, 120, 60).gameObject, "rater");
		return Make.Prefab("Prefabs/rater", rater.gameObject);
	}

	// The village menu: 24 pieces; GameManager reads indices 4, 11, 13, 15, 21 and 23.
	static GameObject[] Village(GameManager gm)
	{
		// The code below fills every slot from 0 to 23, and the final loop relies on that because
		// it reads each element's name.
		var v = new GameObject[24];
		string[] pubs = { "villageMainMaison1", "villageMainMaison2", "villageMainMaison3", "villageMainMaison4", "villageUsineMaison", "villageManoirMaison" };
		// Slot 4 is skipped here because it goes to PitonTeam.
		int[] slot = { 0, 1, 2, 3, 5, 6 };
		// The pubs move with the village (its offset's y is 300); at its world's level choice (GameManager's
		// goalOffsetMenu x) a pub stands at x -380, left of the panel.
		float[] levelChoiceOffset = { 1598, 1160, 660, 300, -523, -1350 };
		for (int w = 0; w < 6; w++)
		{
			// For world 1 the pub is built at x -380 - 1598 = -1978, and an offset x of 1598
			// brings it to -380. The first four stand at y -450, the last two at -250.
			var pub = Make.Thing<maisonScript>(pubs[w], null, -380 - levelChoiceOffset[w], w < 4 ? -450 : -250, 130, 130, -10);
			Make.Script<dependOffsetManager>(pub.gameObject);
			Make.Col(pub.gameObject, "PitonPuzzle");
			// World numbers are 1-based.
			pub.World = w + 1;
			pub.background.transform.localPosition = new Vector3(0, 0, 5);
			Make.Script<showName>(pub.gameObject);
			v[slot[w]] = pub.gameObject;
		}
		v[4] = Piton("PitonTeam", "PitonTeam", null, 380, -250);
		v[7] = Piton("PitonOption", "PitonOption", null, -400, -250);
		Make.Sprite("optionBack", v[7].transform, 0, 0, 100, 100, 5);
		var buoy = Make.Thing<boueeBehaviour>("bouee", null, 400, 200, 60, 60, -30);
		var bar = Make.Thing<boueeBarBehaviour>("boueeBar", null, -400, 200, 60, 60, -30);
		v[8] = buoy.gameObject; v[9] = bar.gameObject;
		var zep = Make.Thing<behaviorZeppelin>("zeppelin", null, 0, 260, 120, 60, 40);
		zep.otDepend = Make.Script<dependOffsetManager>(zep.gameObject);
		zep.goignRightStart = new Vector2(-600, 260); zep.goignLeftStart = new Vector2(600, 260);
		v[12] = zep.gameObject;
		// From slot 10, x steps 150 per slot from -1500 and factor 0.05 per slot from 0.2, so slot
		// 22 sits at x 300 with factor 0.8.
		foreach (int i in new[] { 10, 17, 18, 19, 20, 22 })
		{
			var d = Make.Thing<dependOffsetManager>("parallax" + i, null, -1500 + 150 * (i - 10), -250, 300, 150, 50);
			d.factor = 0.2f + 0.05f * (i - 10);
			v[i] = d.gameObject;
		}
		v[11] = Make.Sprite("signPubs", null, 0, 300, 200, 60, -5).gameObject;
		v[13] = Make.Sprite("roadManoir", null, 225, 0, 100, 30, 20).gameObject;
		v[15] = Make.Sprite("roadUsine", null, -75, 0, 100, 30, 20).gameObject;
		var coll = Make.Thing<btnCollection>("btnCollection", null, 300, 280, 60, 60, -20);
		coll.gMan = gm; coll.iconNew = Make.Sprite("iconNew", coll.transform, 20, 20, 20, 20).gameObject;
		v[14] = coll.gameObject;
		var logo = Make.Thing<coasterLogo>("coasterLogo", null, 0, 150, 100, 100, -20);
		logo.size = new Vector2(100, 100);
		v[16] = logo.gameObject;
		var title = Make.Thing<behaviourTapStart>("title", null, 0, 0, 500, 200, -700);
		title.otThis.alpha = 0;
		v[21] = title.gameObject;
		v[23] = Make.Sprite("fireworks", null, 0, 200, 300, 100, -40).gameObject;
		// Each piece is also registered as Prefabs/menu/ plus its name, which Make.Prefab sets to
		// that same name.
		for (int i = 0; i < v.Length; i++) Make.Prefab("Prefabs/menu/" + v[i].name, v[i]);
		return v;
	}

	// The credits: the roll scrolls up while the touch is held; at its end a tap returns to the game.
	static void Credits()
	{
		Cam(-1000);
		var f = Make.Thing<fond>("fond", null, 0, 0, 954, 512, 0);
		f.startY = 0; f.endY = -2000;
		f.atlasIpad = Atlas("atlasIpad").gameObject;
		// Only the iPhone atlas is registered as a prefab; the iPad one stays a scene object.
		f.atlasIphone = Make.Prefab("Prefabs/atlasIphone", Atlas("atlasIphone").gameObject);
		f.otClick.alpha = 0;
	}

	// The level editor, on a small arena, with every prefab its buttons make.
	static void Editor()
	{
		Cam(-500);
		var ed = Make.Obj("levelEditor").AddComponent<levelEditor>();
		var arena = Make.Obj("smallArena");
		Make.Sprite("fond", arena.transform, 0, 0, 1020, 680, 60);
		// The small arena is the editor's only element.
		ed.prefabsElement = new[] { Make.Prefab("editor/smallArena", arena) };
		ed.selection = Make.Sprite("selection", null, 0, 0, 60, 60, -50);
		// The mask holds the single bit of the canHit layer.
		ed.mask = 1 << LayerMask.NameToLayer("canHit");
		// This atlas lists only the zone frames, and Prefabs.Game needs just its "zone" frame; the
		// call registers the same paths as the game scene, the editor/tiles walls among them.
		Prefabs.Game(Atlas("atlasInterface", "zone", "zone_LOCKED", "zone_p", "zone_x"));
	}
}
