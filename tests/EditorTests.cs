/*
 * Drives the level editor with scripted input, reads the saved puzzle XML back, and in one test
 * plays the saved level in scene1. The Data produced by the editing Play is handed to the game
 * Play, so the game loads the editor's output. Placement is a fixed pattern: Space, a tap on the
 * palette, then a drag from (480, 20) to the target point.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class EditorTests
{
	// GUI rectangles are from the top left; the device's points from the bottom left of the 640 high screen.
	static readonly string[] MakeALevel = {
		"key Space", "tap 250 627", "wait 0.1", "tap 50 602", "drag 480 20 55 490",
		"key Space", "tap 350 627", "drag 480 20 565 490",
		"key Space", "tap 650 502", "drag 480 20 480 320",
		"key Space", "tap 450 627", "drag 480 20 300 150",
		"key Space", "tap 50 627", "drag 480 20 480 575", "key D",
		"key Space", "tap 200 102", "type 1", "tap 200 77", "type 5", "tap 100 52", "wait 0.2" };

	[Fact]
	public void TheEditorSavesALevelLoadsItBackDeletesAndTheLevelPlays()
	{
		string data;
		using (var p = new Play("editor"))
		{
			p.Do(MakeALevel);
			// The saved puzzle is located as the element with ID 5 under World1, so a second level
			// with the same ID would make Single throw.
			var saved = p.Read("xmlPuzzles.xml", p.Data).GetElementsByTagName("World1")[0].ChildNodes.Cast<XmlElement>().Single(e => e.GetAttribute("ID") == "5");
			// The saved child order differs from the order of placement. The saved start zone, the
			// star, the liquid and the wall are the ones placed, with the end zone second.
			Assert.Equal(new[] { "Player", "End", "Step", "liquid", "wall", "Stars" }, saved.ChildNodes.Cast<XmlElement>().Select(e => e.Name));
			var start = (XmlElement)saved.ChildNodes[0];
			Assert.Equal(new[] { "True", "-425", "170", "22" }, new[] { start.GetAttribute("player"), start.GetAttribute("x"), start.GetAttribute("y"), start.InnerText });
			// The wall placed just before key D is saved with rot 315.
			Assert.Equal("315", ((XmlElement)saved.ChildNodes[4]).GetAttribute("rot"));

			// Tapping (300, 52) loads the saved level back into the editor.
			p.Do("tap 300 52", "wait 0.2");
			var editor = Object.FindObjectsOfType<levelEditor>()[0];
			// After the load, puzzleElement holds the star last, whatever the order in which the
			// objects were placed.
			Assert.Equal(new[] { "z22(Clone)", "e22(Clone)", "liquid11(Clone)", "mT(Clone)", "collectible(Clone)" }, editor.puzzleElement.Select(o => o.name));
			Assert.Equal(315, editor.puzzleElement[3].GetComponent<OTSprite>().rotation);
			Assert.Equal(1, editor.numStar);
			Assert.Same(editor.puzzleElement[0], editor.startZone);
			// The star was dragged to the screen centre, so a right tap there deletes it and
			// numObj drops from 5 to 4.
			p.Do("rtap 480 320", "wait 0.2");
			Assert.Equal(4, editor.numObj);
			Assert.Null(GameObject.Find("collectible(Clone)"));
			data = p.Data;

			// The nested Play opens the game on the data the editor just wrote, with the star
			// already deleted.
			using (var game = new Play("scene1", true, Play.Ready(1, 5), data))
			{
				game.Menu().Level(1, 5);
				Assert.Equal(new[] { "z22(Clone)", "e22(Clone)" }, game.Game.pManager.Puzzles.Zones.Select(z => z.name));
				Assert.Equal("mT(Clone)", game.Game.pManager.Puzzles.wallsObject.Single().name);
				Play.Near(new Vector2(-170, -170), game.Game.pManager.Puzzles.prefabDest.Single(o => o.name == "liquid11(Clone)").transform.position);
				game.ThrowTo(255, 0);
				game.Do("wait 2", "tap tPlayer(Clone)", "wait 1");
				// One collected star here shows the reloaded level still holds a star, even though
				// the editor's own copy was deleted.
				Assert.Equal(1, game.Game.pManager.Puzzles.collectedStars);
				Assert.True(game.Game.pManager.Puzzles.ended);
			}
		}
	}

	[Fact]
	public void TheEditorDeletesWhatIsRightClickedAndKeepsAPunchersPlaceThroughSaveAndLoad()
	{
		using (var p = new Play("editor"))
		{
			var editor = Object.FindObjectsOfType<levelEditor>()[0];
			// A star, a zone that is not made the start, a puncher turned a quarter and a laser door, whose button stays at the centre.
			p.Do("key Space", "tap 650 502", "drag 480 20 900 620",
				"key Space", "tap 250 627", "drag 480 20 100 600",
				"key Space", "tap 650 527", "drag 480 20 200 150", "key A", "key A",
				"key Space", "tap 650 577", "drag 480 20 800 500", "rtap 480 320", "wait 0.1");
			// The right tap at the centre removes only the door's button, so btns is empty while
			// the door stays.
			Assert.Empty(GameObject.Find("laserDoor(Clone)").GetComponent<laserDoor>().btns);
			Assert.Equal(new[] { "collectible(Clone)", "z22(Clone)", "puncher(Clone)", "laserDoor(Clone)" }, editor.puzzleElement.Select(o => o.name));

			// A canon is picked under its outer trigger; a laser door goes with its button.
			p.Do("key Space", "tap 650 602", "drag 480 20 650 250", "rtap 650 235",
				"key Space", "tap 650 577", "drag 480 20 800 150", "rtap 820 150", "wait 0.1");
			// The count is still 4 because the canon and the second door were both removed again,
			// and no btnLaser survives the door's removal.
			Assert.Equal(4, editor.numObj);
			Assert.Empty(Object.FindObjectsOfType<btnLaser>());

			p.Do("key Space", "tap 200 102", "type 1", "tap 200 77", "type 5", "tap 100 52", "tap 300 52", "wait 0.2");
			var saved = p.Read("xmlPuzzles.xml", p.Data).GetElementsByTagName("World1")[0].ChildNodes.Cast<XmlElement>().Single(e => e.GetAttribute("ID") == "5");
			// The zone is never marked as the start, so its Player element saves player="False".
			Assert.Equal("False", ((XmlElement)saved.GetElementsByTagName("Player")[0]).GetAttribute("player"));
			Play.Near(new Vector2(-297.5f, -170), GameObject.Find("puncher(Clone)").GetComponent<OTSprite>().position);
		}
	}

	[Fact]
	public void TheEditorsObjectsTurnByKeysAndTheMiddleButton()
	{
		using (var p = new Play("editor"))
		{
			p.Do("key Space", "tap 650 627", "wait 0.1");
			var cog = GameObject.Find("cog(Clone)").GetComponent<OTSprite>();
			p.Do("key A");
			// Key A adds 45 degrees and a middle tap adds another 45, while RightArrow takes 45
			// off again.
			Assert.Equal(45, cog.rotation);
			p.Do("mtap 480 320");
			Assert.Equal(90, cog.rotation);
			p.Do("key RightArrow");
			Assert.Equal(45, cog.rotation);
		}
	}
}
