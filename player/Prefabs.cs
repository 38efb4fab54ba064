/*
 * Game builds every prefab in one pass, handing each finished object to Make.Prefab, which renames
 * it after its path's last part and registers it with Host. The caller passes the interface atlas
 * so zones can point their sprites at its "zone" frame, and Scenes calls Game from both the game
 * scene and the editor, each with a different atlas. Board pieces are sized in multiples of Tile,
 * and a two-digit name gives width and height in tiles. TokenFrames reads the players XML from the
 * data folder to list the frames of the token atlas.
 */
using System.Xml;
using UnityEngine;

// The prefabs that the game's scripts load by Resources path or hold in their fields, built in code
// with the components, tags, names and references that the scripts use. Art and sound are blank.
static class Prefabs
{
	/// <summary>
	/// Width in world units of one board tile, so a zone or liquid named "32" is 3 by 2 tiles, 510
	/// by 340.
	/// </summary>
	public const float Tile = 170;

	public static void Game(OTContainer atlas)
	{
		// Each digit pair is a width and height in tiles: "z34" becomes a 510 by 680 zone; the "e"
		// paths reuse three of the sizes, but Zone gives a start name only to the "z" ones.
		foreach (string n in new[] { "22", "23", "24", "25", "32", "33", "34", "42", "43" }) Zone("Prefabs/zones/z" + n, n, atlas);
		foreach (string n in new[] { "22", "24", "32" }) Zone("Prefabs/zones/e" + n, n, atlas);
		// Each wall shape is built twice, as two separate objects: once under the game's path and
		// once under the editor's.
		foreach (string w in new[] { "T", "2GD", "3Droite", "Coin", "Plein", "+", "Diag" })
		{
			Wall("Prefabs/tiles/m" + w);
			Wall("editor/tiles/m" + w);
		}
		Make.Prefab("Prefabs/collectible", Star());
		// Toggles 2 to 5 tiles long, registered as toggle12 to toggle15.
		for (int n = 2; n <= 5; n++) Toggle(n);
		foreach (string n in new[] { "11", "21", "22", "32", "33", "41", "51", "54" })
		{
			// Subtracting '0' turns each digit character into its value, so "54" makes an 850 by
			// 680 trigger at depth 5.
			var l = Make.Sprite("liquid", null, 0, 0, (n[0] - '0') * Tile, (n[1] - '0') * Tile, 5);
			Make.Col(l.gameObject, "liquid", true);
			l.gameObject.layer = 2;	// Ignore Raycast: a tap on the table goes through it
			l.gameObject.AddComponent<liquid>();
			Make.Prefab("Prefabs/liquid/liquid" + n, l.gameObject);
		}
		for (int n = 2; n <= 3; n++)
		{
			// The animating sprite is added first, so Make.Script finds it through GetComponent
			// for any self-reference field instead of adding another.
			var r = Make.Script<rollingMat>(Make.Sprite<OTAnimatingSprite>("rollingmat", null, 0, 0, n * Tile, Tile, 5).gameObject);
			Make.Col(r.gameObject, "rollingMat", true);
			// Same layer 2 as the liquids above.
			r.gameObject.layer = 2;
			r.force = 400; r.forceStopY = 1.1f; r.maxForce = 1500;
			Make.Prefab("Prefabs/obstacles/rollingmat" + n, r.gameObject);
		}
		Obstacles();
		Make.Prefab("Prefabs/players/tPlayer", Player());

		var ripple = Make.Thing<rippleEffect>("ripple", null, 0, 0, 1, 1, -2);
		Make.Prefab("Prefabs/ripple", ripple.gameObject);

		var hint = Make.Sprite("hint1", null, 0, -250, 300, 100, -20);
		hint.gameObject.AddComponent<killWithTime>().timeToKill = 8;
		var wobble = hint.gameObject.AddComponent<waitAnimation>();
		wobble.effectRate = 0.8f; wobble.effectScale = 6;
		Make.Prefab("Prefabs/Hints/iPhone/hint1", hint.gameObject);

		// Eleven cutscene cards, cIntro1 to cIntro11; when hidden, each is moved to 1500 below the
		// centre over half a second.
		for (int i = 1; i <= 11; i++)
		{
			var cut = Make.Sprite("cIntro" + i, null, 0, 0, 800, 500, -990);
			var on = cut.gameObject.AddComponent<effectWhenActivated>();
			on.position = new Vector3(0, 0, -990); on.punchScale = 20;
			var off = cut.gameObject.AddComponent<effectWhenHidden>();
			off.move = true; off.moveTo = new Vector2(0, -1500); off.time = 0.5f;
			Make.Prefab("Prefabs/Cutscenes/cIntro" + i, cut.gameObject);
		}

		var coaster = Make.Thing<coastersInv>("CoasterInv", null, 0, 0, 70, 70, -950);
		// Make.Script had made newIcon as a child sprite object because the field was empty;
		// destroying it leaves the prefab without that extra child.
		Object.DestroyImmediate(coaster.newIcon.gameObject);	// createCoaster hands it a new coaster's icon
		Make.Col(coaster.gameObject);
		Make.Prefab("Prefabs/teamMode/CoasterInv", coaster.gameObject);
		Make.Prefab("Prefabs/menuPub/equipIcon", Make.Sprite("equipIcon", null, 0, 0, 60, 60, -960).gameObject);

		// The end screen is registered at the root of the resource paths, not under Prefabs/.
		Make.Prefab("fondFinPuzzle", EndScreen());
	}

	/// <summary>
	/// Pivot TopLeft puts the object's position at the sprite's top left corner; the trigger's
	/// centre (0.5, -0.5) is in local units scaled by the sprite's size, so the box runs right and
	/// down from that corner over the whole sprite.
	/// </summary>
	static void Zone(string path, string n, OTContainer atlas)
	{
		var z = Make.Sprite("zone", null, 0, 0, (n[0] - '0') * Tile, (n[1] - '0') * Tile, 10);
		z.pivot = OTObject.Pivot.TopLeft;
		z.spriteContainer = atlas;
		// Both atlases that Scenes passes in list a "zone" frame.
		z.frameIndex = atlas.GetFrameIndex("zone");
		Make.Col(z.gameObject, "Zones", true).center = new Vector3(0.5f, -0.5f, 0);
		var on = z.gameObject.AddComponent<effectWhenActivated>();
		on.forcePos = false; on.punchScale = 20;
		var script = Make.Script<zone>(z.gameObject);
		if (path.EndsWith("/z" + n)) script.startName = "zone";	// an end zone takes its frame's name itself
		Make.Prefab(path, z.gameObject);
	}

	/// <summary>
	/// One 170 by 170 wall with a solid collider tagged walls; only the "2GD" and "Plein" shapes
	/// get extra scripts, on both the game and editor copies.
	/// </summary>
	static void Wall(string path)
	{
		var w = Make.Sprite("wall", null, 0, 0, Tile, Tile, 0);
		Make.Col(w.gameObject, "walls");
		if (path.EndsWith("2GD"))
		{
			var g = Make.Script<graphicDependsRot>(w.gameObject);
			g.factor = 90; g.possibles = new[] { 0, 1, 2, 3 };
		}
		// forceRot is added with AddComponent rather than Make.Script, so its sprite reference has
		// to be set by hand.
		if (path.EndsWith("Plein")) w.gameObject.AddComponent<forceRot>().otThis = w;
		Make.Prefab(path, w.gameObject);
	}

	/// <summary>
	/// A 60 by 60 animating sprite at depth -5 with a trigger tagged collectible; Scenes loads it
	/// back through Resources.Load as the puzzle manager's star prefab.
	/// </summary>
	static GameObject Star()
	{
		var s = Make.Script<collectible>(Make.Sprite<OTAnimatingSprite>("collectible", null, 0, 0, 60, 60, -5).gameObject);
		Make.Col(s.gameObject, "collectible", true);
		return s.gameObject;
	}

	/// <summary>
	/// Each toggle is n tiles long and 40 high.
	/// </summary>
	static void Toggle(int n)
	{
		var t = Make.Script<switchingWall>(Make.Sprite<OTAnimatingSprite>("toggle", null, 0, 0, n * Tile, 40, 0).gameObject);
		Make.Col(t.gameObject, "toggle", true);
		Make.Prefab("Prefabs/toggle/toggle1" + n, t.gameObject);
	}

	/// <summary>
	/// Several obstacles carry child objects at local z -12 with their own trigger colliders and
	/// tags (btnRotator, outerCanon, puncher), apart from the obstacle's own collider.
	/// </summary>
	static void Obstacles()
	{
		var rot = Make.Thing<wallRotator>("rotator", null, 0, 0, 2 * Tile, 40, 0);
		Make.Col(rot.gameObject, "walls");
		Make.Col(Make.Obj("btnRotator", rot.transform, 0, 0, -12, 60, 60), "btnRotator", true);
		// Make.Thing filled otThis with the object's own sprite, so this frame index changes the
		// rotator's visible sprite.
		rot.rotSpeed = 0.5f; rot.otThis.frameIndex = 1;
		Make.Prefab("Prefabs/obstacles/rotator", rot.gameObject);

		var cog = Make.Sprite("cog", null, 0, 0, 100, 100, 0);
		Make.Col(cog.gameObject, "cog");
		Make.Prefab("Prefabs/obstacles/cog", cog.gameObject);

		var mover = Make.Thing<wallMover>("Mover", null, 0, 0, 2 * Tile, 40, 0);
		Make.Col(mover.gameObject, "wallMover");
		mover.otThis.frameIndex = 2;
		Make.Prefab("Prefabs/obstacles/Mover", mover.gameObject);

		var canon = Make.Thing<Canon>("canon", null, 0, 0, 120, 120, 0);
		Make.Col(canon.gameObject, "canon");
		canon.Entry = Make.Obj("entry", canon.transform, 0, 0, 0, 100, 100).AddComponent<triggerSwitch>();
		Make.Col(canon.Entry.gameObject, null, true);
		canon.aim = Make.Obj("aim", canon.transform, 0, 150);
		// The player position shares the aim object, placed at local y 150 on the canon.
		canon.posPlayer = canon.aim;
		Make.Col(Make.Obj("outerCanon", canon.transform, 0, 0, -12, 160, 160), "outerCanon", true);
		canon.fond = Make.Sprite("canonFond", canon.transform, 0, 0, 120, 120, 1).transform;
		canon.GetComponent<OTSprite>().frameIndex = 1;
		Make.Prefab("Prefabs/obstacles/canon", canon.gameObject);

		var dest = Make.Thing<destructible>("obstackeTest", null, 0, 0, 2 * Tile, 54, 0);
		Make.Col(dest.gameObject, "destructibles");
		Make.Prefab("Prefabs/obstacles/obstackeTest", dest.gameObject);
		// Also registered directly, without Host.MakeAsset, under a second path.
		Host.RegisterResource("Prefabs/obstackeTest", dest.gameObject);

		var inv = Make.Sprite("invisible", null, 0, 0, Tile, Tile, 0);
		Make.Col(inv.gameObject, "walls");
		inv.gameObject.AddComponent<invisible>();
		Make.Prefab("Prefabs/obstacles/invisible", inv.gameObject);

		var grav = Make.Thing<btnGrave>("btnGravite", null, 0, 0, 80, 80, 0);
		Make.Col(grav.gameObject, "btnGrav");
		grav.gravForce = 900; grav.otThis.frameIndex = 1;
		Make.Prefab("Prefabs/obstacles/btnGravite", grav.gameObject);

		var door = Make.Script<laserDoor>(Make.Sprite<OTAnimatingSprite>("laserDoor", null, 0, 0, Tile, Tile, 0).gameObject);
		Make.Col(door.gameObject, "walls");
		door.gameObject.AddComponent<dependOffsetPuzzle>();
		Make.Prefab("Prefabs/laserDoor", door.gameObject);

		var btn = Make.Thing<btnLaser>("btnLaser", null, 0, 0, 60, 60, 0);
		Make.Col(btn.gameObject, "btnLaser");
		btn.gameObject.AddComponent<dependOffsetPuzzle>();
		Make.Prefab("Prefabs/btnLaser", btn.gameObject);

		var punch = Make.Thing<puncher>("puncher", null, 0, 0, Tile, Tile, 0);
		// punch.punch is the 50 by 50 child named punch that Make.Script made for the empty field;
		// puncherHit goes on that child with its own references filled.
		punch.punchState = Make.Script<puncherHit>(punch.punch.gameObject);
		punch.punch.size = new Vector2(0.6f, 1);
		Make.Col(punch.punch.gameObject, "glove", true).size = new Vector3(250, 100, 1);
		Make.Col(Make.Obj("btnPunch", punch.transform, 0, 0, -12, 120, 120), "puncher", true);
		// distPunch is one Tile, 170.
		punch.timePunch = 0.6f; punch.distPunch = Tile; punch.frameNormal = 0; punch.framePunched = 1;
		Make.Prefab("Prefabs/puncher", punch.gameObject);
	}

	/// <summary>
	/// A solid sphere collider tagged Actor on a rigidbody with drag 2 and no gravity, a larger 150
	/// by 150 trigger child tagged outerActor, and the handle child that Make.Script made, turned
	/// into a 40 by 40 trigger tagged Crinque.
	/// </summary>
	static GameObject Player()
	{
		var p = Make.Sprite("tPlayer", null, 0, 0, 115, 115, -10);
		Make.Col<SphereCollider>(p.gameObject, "Actor");
		var rb = p.gameObject.AddComponent<Rigidbody>();
		rb.drag = 2; rb.useGravity = false;
		Make.Col(Make.Obj("outerActor", p.transform, 0, 0, -1, 150, 150), "outerActor", true);
		var a = Make.Script<Actors>(p.gameObject);
		a.handle.transform.localScale = new Vector3(40, 40, 1);
		a.handle.transform.localPosition = new Vector3(0, 0, 1);
		Make.Col(a.handle.gameObject, "Crinque", true);
		a.maxForce = 1300; a.maxDist = 300;
		a.sizeOnZone = new Vector2(115, 115); a.sizeZoom = new Vector2(130, 130);
		return p.gameObject;
	}

	/// <summary>
	/// Starts 2000 below the centre at depth -900; the three buttons Make.Thing made for its fields
	/// are laid out at local x -150, 0 and 150, and the hiding effect moves it back to y -2000 with
	/// killAfter off.
	/// </summary>
	static GameObject EndScreen()
	{
		var e = Make.Thing<endPuzzle>("fondFinPuzzle", null, 0, -2000, 600, 400, -900);
		e.btnMainMenu.name = "btnMenu";
		float x = -150;
		foreach (var b in new[] { e.btnRetry, e.btnNext, e.btnMainMenu })
		{
			b.transform.localPosition = new Vector3(x, -120, 0);
			b.size = new Vector2(100, 60);
			b.frameIndex = 1;
			Make.Col(b.gameObject);
			x += 150;
		}
		// Six goal and six over sprites, 60 apart from local x -150 to 150, each pair at the same
		// spot.
		e.filledGoal = new OTSprite[6];
		e.filledOver = new OTSprite[6];
		for (int i = 0; i < 6; i++)
		{
			e.filledGoal[i] = Make.Sprite("shotGoal" + i, e.transform, -150 + 60 * i, 60);
			e.filledOver[i] = Make.Sprite("shotOver" + i, e.transform, -150 + 60 * i, 60);
		}
		// Fourteen clip slots, every entry null.
		e.shotS = new AudioClip[14];
		e.activationEffect = e.gameObject.AddComponent<effectWhenActivated>();
		e.activationEffect.onStart = false; e.activationEffect.controlVisible = false;
		e.activationEffect.position = new Vector3(0, 0, -900);
		e.hidingEffect = e.gameObject.AddComponent<effectWhenHidden>();
		e.hidingEffect.killAfter = false; e.hidingEffect.move = true; e.hidingEffect.moveTo = new Vector2(0, -2000); e.hidingEffect.time = 0.5f;
		return e.gameObject;
	}

	// The art's atlas of token frames: one for each coaster in the shipped players' file, and the empty one.
	public static string[] TokenFrames()
	{
		var doc = new XmlDocument();
		// Application.dataPath must already be set, as Device.Boot does, before this is called.
		doc.Load(Application.dataPath + "/xmlPlayers.xml");
		var frames = new System.Collections.Generic.List<string>();
		// Each player element's first child's text names one frame, in file order, and the empty
		// frame comes last, so a file with three players yields four frames.
		foreach (XmlNode p in doc.GetElementsByTagName("player")) frames.Add("token_" + p.ChildNodes[0].InnerText);
		frames.Add("token_zEmpty");
		return frames.ToArray();
	}
}
