using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One game played the way a user plays it: the player's scenes and input commands, with its own
// temporary copy of the shipped data and its own save folder.
public sealed class Play : IDisposable
{
	public static readonly string[] Pubs = { "villageMainMaison1", "villageMainMaison2", "villageMainMaison3", "villageMainMaison4", "villageUsineMaison", "villageManoirMaison" };
	public static readonly string[] Tutorials = { "hasMoved", "hasThrown", "hasLanguette", "hasCaught", "hasLaunched", "hasCanceled", "hasCanon", "hasMover", "hasRotator", "hasPuncher", "hasGravity", "hasCaughtBis", "hasBreakable", "hasToggle", "hasRated" };
	/// <summary>
	/// A fresh folder for each game, so that no two games share data or save files.
	/// </summary>
	readonly string root = Path.Combine(Path.GetTempPath(), "overthetop-test-" + Guid.NewGuid().ToString("N"));
	public readonly string Data, Save;
	public readonly Device Device;

	// installed: the save folder already holds the files the first start copies there.
	// before: changes made to the save files before the game starts.
	public Play(string scene = "0", bool installed = false, Action<Play> before = null, string data = null)
	{
		Data = Path.Combine(root, "data");
		Save = Path.Combine(root, "save");
		// Given data, such as a level the editor saved, replaces the shipped data.
		Copy(data ?? Device.ShippedData(), Data);
		Directory.CreateDirectory(Save);
		// The save copy is made before the edits, so the edits work on it and the first load sees
		// them.
		if (installed) Copy(Data, Save);
		if (before != null) before(this);
		Host.echoLog = false;
		Device = Device.Boot(Data, Save, scene);
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		// Files already there are overwritten.
		foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
	}

	// Input commands; a script's exception fails the test.
	public void Do(params string[] lines)
	{
		foreach (var l in lines)
		{
			// A command that fails returns false, and the failing line becomes the message.
			Assert.True(Device.Run(l), l);
			// Errors are checked after every line, so the failure names the command that caused
			// it. Host, Social and Application are shared static state, which is why tests never
			// run in parallel.
			Assert.True(Host.errors.Count == 0, Host.errors.Count > 0 ? Host.errors[0].ToString() : "");
		}
	}

	// The screen point of an object's collider centre, as a tap command takes it.
	public static string At(Component c)
	{
		// Objects without a collider use their transform's position.
		Vector3 s = Camera.mainCamera.WorldToScreenPoint(c.collider != null ? c.collider.bounds.center : c.transform.position);
		return s.x + " " + s.y;
	}
	public GameManager Game { get { return GameObject.Find("OT").GetComponent<GameManager>(); } }
	public Actors Token { get { return Game.Player; } }

	public XmlDocument Read(string name, string folder = null)
	{
		var d = new XmlDocument();
		d.Load(Path.Combine(folder ?? Save, name));
		return d;
	}
	public void Edit(string name, Action<XmlDocument> change)
	{
		var d = Read(name);
		change(d);
		d.Save(Path.Combine(Save, name));
	}
	public XmlElement Puzzle(int world, int id, XmlDocument doc = null)
	{
		// The id is the child index within the world, starting at 0, not the ID attribute.
		return (XmlElement)(doc ?? Read("xmlPuzzles.xml")).GetElementsByTagName("World" + world)[0].ChildNodes[id];
	}
	public string Setting(string attribute) { return ((XmlElement)Read("xmlGameManager.xml").GetElementsByTagName("Player")[0]).GetAttribute(attribute); }

	// Before the start: every tutorial done, and these levels unlocked.
	public static Action<Play> Ready(params int[] worldAndLevel)
	{
		return p =>
		{
			p.Edit("xmlGameManager.xml", d => { foreach (var t in Tutorials) ((XmlElement)d.GetElementsByTagName("Player")[0]).SetAttribute(t, "True"); });
			// Values are read in pairs, so Ready(1, 2) unlocks level 1-2. An odd last value is
			// ignored, and with no values only the tutorials are marked.
			p.Edit("xmlPuzzles.xml", d => { for (int i = 0; i + 1 < worldAndLevel.Length; i += 2) p.Puzzle(worldAndLevel[i], worldAndLevel[i + 1], d).SetAttribute("unlocked", "True"); });
		};
	}

	// The title tapped and the intro played through: the village.
	public Play Menu()
	{
		Do("wait 2", "tap title(Clone)", "wait 1.6", "tap 480 320", "wait 1.6", "tap 480 320", "wait 1.6", "tap 480 320", "wait 1.5");
		return this;
	}

	// The screen point of level icon n (1 to 12) in the level choice.
	public static string Icon(int n)
	{
		// For n = 5: x = 2 and y = 2, which gives "888 422".
		int x = (n - 1) % 3 + 1, y = (n - 1) / 3 + 1;
		return (480 - 600 + x * 264 + 480) + " " + (768 - (114 + y * 276) + 320);
	}

	// From the village: the pub, the level's icon, the doors, then the shots counter dismissed.
	public Play Level(int world, int level)
	{
		// Levels count from 0 and icons from 1, hence level + 1.
		Do("tap " + Pubs[world - 1] + "(Clone)", "wait 1.5", "tap " + Icon(level + 1), "wait 4.5", "tap 480 600", "wait 1");
		return this;
	}

	// The token's throw: pulled on the table above the middle of the screen, the other way from where it should go.
	public void Throw(float dx, float dy) { Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag 480 420 {0} {1}", 480 - dx, 420 - dy)); }

	// A throw that brings the token to rest at a world point: with drag 2 at 30 frames a second it
	// travels 0.4667 times its starting speed, which is the pull over maxDist times maxForce.
	public void ThrowTo(float x, float y)
	{
		Vector2 d = new Vector2(x, y) - Token.otActor.position;
		// For a rest 100 away with maxForce 1300 and maxDist 300, the pull is 100 / 0.46667 / 1300
		// * 300, about 49.5.
		Vector2 pull = d.normalized * (d.magnitude / 0.46667f / Token.maxForce * Token.maxDist);
		Throw(pull.x, pull.y);
	}

	public static void Near(Vector2 expected, Vector2 actual, float tolerance = 1)
	{
		// The tolerance is in world units.
		Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + " near " + actual);
	}

	public void Dispose()
	{
		// A folder that cannot be deleted is left behind rather than failing the test.
		try { Directory.Delete(root, true); } catch (IOException) { }
	}
}
