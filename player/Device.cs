using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The start: loads the game's scenes on the Unity stand-in, runs frames and feeds the device's input.
public class Device
{
	/// <summary>
	/// Every frame advances exactly 1/30 s, whatever the real time.
	/// </summary>
	public const float FrameTime = 1f / 30;
	public TextWriter Output = Console.Out;

	// Screen 960 by 640 (an iPhone 4 on its side), data and save folders, the first scene.
	public static Device Boot(string data, string save, string scene = "0")
	{
		Host.Reset();
		// Screen size is fixed so layout and input coordinates are the same on every run.
		UnityEngine.Screen.width = 960; UnityEngine.Screen.height = 640;
		Application.dataPath = Path.GetFullPath(data);
		Application.persistentDataPath = Path.GetFullPath(save);
		Directory.CreateDirectory(Application.persistentDataPath);
		Scenes.Register();
		int index;
		// A numeric scene is loaded by index, anything else by name.
		Host.LoadLevel(int.TryParse(scene, out index) ? (object)index : scene);
		return new Device();
	}

	// The data folder shipped with the scripts, found above the program or the working folder.
	public static string ShippedData()
	{
		// Walks up from the program folder, then from the working folder; the first match wins.
		foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "Assets", "StreamingAssets");
				if (Directory.Exists(p)) return p;
			}
		throw new DirectoryNotFoundException("the shipped data folder Assets/StreamingAssets");
	}

	public void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(FrameTime); }
	/// <summary>
	/// Rounds to whole frames, at least one: 0.1 s gives 3 frames and 0 gives 1.
	/// </summary>
	public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / FrameTime))); }

	// One command of an input script; false when the line is not a command.
	public bool Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # count as handled.
		if (line.Length == 0 || line.StartsWith("#")) return true;
		string cmd = line.Split(' ')[0], rest = line.Substring(cmd.Length).Trim();
		var args = new Queue<string>(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		switch (cmd)
		{
			// Invariant culture, so "0.5" means half a second whatever the machine's locale.
			case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return true;
			case "tap": Click(0, Point(args)); return true;
			case "rtap": Click(1, Point(args)); return true;
			case "mtap": Click(2, Point(args)); return true;
			// Holds the new button state for a frame so scripts see the press.
			case "down": Move(Point(args)); Input.SetButton(0, true); Frames(1); return true;
			case "up": Move(Point(args)); Input.SetButton(0, false); Frames(1); return true;
			case "move": Move(Point(args)); Frames(1); return true;
			case "drag":
				Vector2 from = Point(args), to = Point(args);
				Move(from); Input.SetButton(0, true); Frames(1);
				// A drag takes 14 frames: the press, 10 steps, 2 settling frames and the release.
				for (int i = 1; i <= 10; i++) { Move(Vector2.Lerp(from, to, i / 10f)); Frames(1); }
				Frames(2);
				Input.SetButton(0, false); Frames(1);
				return true;
			// The name must match a KeyCode member exactly, or Enum.Parse throws.
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Frames(1); return true;
			case "type": Input.Type(rest); Frames(1); return true;
			case "screen": foreach (var s in Screen()) Output.WriteLine(s); return true;
			default: return false;
		}
	}

	void Click(int button, Vector2 p)
	{
		// Press and release fall on separate frames so both edges are seen.
		Move(p); Input.SetButton(button, true); Frames(1);
		Input.SetButton(button, false); Frames(1);
	}

	static void Move(Vector2 p) { Input.mousePosition = new Vector3(p.x, p.y, 0); }

	// X Y in screen pixels from the bottom left, or the name of an active object: the screen point of its collider's centre.
	static Vector2 Point(Queue<string> args)
	{
		string first = args.Dequeue();
		float x;
		// A number is read as x, and the next token must then be y.
		if (float.TryParse(first, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			return new Vector2(x, float.Parse(args.Dequeue(), CultureInfo.InvariantCulture));
		var go = Host.SceneObjects.FirstOrDefault(g => g.name == first);
		if (go == null) throw new ArgumentException("no active object named " + first);
		// Uses the collider's centre when there is one, otherwise the object's position.
		Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
		return Camera.mainCamera.WorldToScreenPoint(world);
	}

	// Each active, visible object: name, world position, frame, text.
	public IEnumerable<string> Screen()
	{
		foreach (var go in Host.SceneObjects)
		{
			// Objects without an enabled renderer are left out.
			if (go.renderer == null || !go.renderer.enabled) continue;
			var sprite = go.GetComponent<OTSprite>();
			Vector3 p = go.transform.position;
			// Positions are rounded to whole units so the listing stays stable.
			string line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0}, {2:0})", go.name, p.x, p.y);
			// Prefers the frame name and falls back to the index when the name is empty.
			if (sprite != null) line += " frame " + (string.IsNullOrEmpty(sprite.frameName) ? sprite.frameIndex.ToString() : sprite.frameName);
			var text = go.GetComponent<OTTextSprite>();
			if (text != null && text.text != "") line += " \"" + text.text + "\"";
			yield return line;
		}
	}
}
