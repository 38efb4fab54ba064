/*
 * Plays levels of world 1 through Play and checks what loading, moving, throwing, cancelling,
 * finishing and resetting leave in the puzzle, the token and the saved XML. Ready(world, level)
 * prepares the run, and Menu().Level opens the level before any input. Some tests edit a puzzle's
 * XML before start-up through a lambda added to Ready. Later assertions read the saved files and
 * settings that the game writes.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void ALevelLoadsItsZonesStarsAndWallsAndPlacesTheToken()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 2)))
		{
			p.Menu().Level(1, 2);
			var puzzle = p.Game.pManager.Puzzles;
			Assert.Equal(new[] { "z22(Clone)", "e22(Clone)" }, puzzle.Zones.Select(z => z.name));
			// The second zone is the end zone, and it starts in the locked frame until the goal
			// can be reached.
			Assert.True(puzzle.Zones[1].end);
			Assert.Equal("zone_LOCKED", puzzle.Zones[1].otThis.frameName);
			Assert.Equal(3, Object.FindObjectsOfType<collectible>().Length);
			Assert.Equal(new[] { "mT(Clone)", "m2GD(Clone)" }, puzzle.wallsObject.Select(w => w.name));
			// The second wall's position and the token's start spot are compared exactly, not with
			// a tolerance.
			Assert.Equal(new Vector2(-85, -340), puzzle.wallsObject[1].GetComponent<OTSprite>().position);
			Assert.Equal(new Vector2(-480, -130), p.Token.otActor.position);
			// bestNumShot comes from the level's data: it is 2 for level 1-2.
			Assert.Equal(2, p.Game.pManager.bestNumShot);
		}
	}

	[Fact]
	public void TheTokenMovesInItsZoneIsThrownAndAThrowCanBeCancelled()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			// The token is dragged inside its starting zone and released there; it must end near
			// (-175, 140) and stay in Zones[0].
			p.Do("down tPlayer(Clone)", "move 400 600", "wait 1", "up 400 600", "wait 0.5");
			Play.Near(new Vector2(-175, 140), p.Token.otActor.position);
			Assert.Same(p.Game.pManager.Puzzles.Zones[0], p.Token.curZone);
			Assert.Equal("zone_p", p.Token.curZone.otThis.frameName);

			// Key K during the pull cancels the throw: the handle is released, no velocity is
			// given and the shot counter stays at 0.
			p.Do("down 480 570", "move 400 570", "move 300 570", "key K", "up 300 570", "wait 0.5");
			Assert.False(p.Token.isMouseDownHandle);
			Assert.Equal(Vector3.zero, p.Token.rigidbody.velocity);
			Assert.Equal(0, p.Game.pManager.Puzzles.shots);

			p.Throw(150, 0);
			// A pull of 150 along x must give an x speed above 500, and both the puzzle's shots
			// and the game's numThrow count it once.
			Assert.True(p.Token.rigidbody.velocity.x > 500);
			Assert.False(p.Token.stopped);
			Assert.Equal(1, p.Game.pManager.Puzzles.shots);
			Assert.Equal(1, p.Game.numThrow);
			p.Do("wait 0.5");
			Assert.Equal("zone", p.Game.pManager.Puzzles.Zones[0].otThis.frameName);
		}
	}

	[Fact]
	public void NoGoalBeforeAStarThenACatchInTheEndZoneFinishesAndSavesTheLevel()
	{
		// The middle star moves up and down.
		using (var p = new Play("scene1", true, Play.Ready(1, 3) + (q => q.Edit("xmlPuzzles.xml", d =>
		{
			var star = (XmlElement)q.Puzzle(1, 3, d).GetElementsByTagName("Stars")[1];
			// Setting moveY to 20 and moveX to 0 makes the middle star move vertically.
			star.SetAttribute("moveX", "0"); star.SetAttribute("moveY", "20");
		}))))
		{
			p.Menu().Level(1, 3);
			p.Do("drag tPlayer(Clone) 170 600", "wait 0.5");
			p.ThrowTo(300, 140);
			// Tapping the token after this throw must not end the level, since no star has been
			// collected yet.
			p.Do("wait 2", "tap tPlayer(Clone)", "wait 0.5");
			Assert.Equal(0, p.Game.pManager.Puzzles.collectedStars);
			Assert.False(p.Game.pManager.Puzzles.ended);
			Assert.False(p.Token.stopped);

			// Dragging btnReset to (500, 77) resets the level, and the tap at (480, 600) starts
			// play again before the second throw.
			p.Do("drag btnReset 500 77", "wait 1", "tap 480 600", "wait 1");
			var moving = p.Game.pManager.Puzzles.stars[1];
			p.ThrowTo(300, 0);
			p.Do("wait 2");
			Assert.Equal(3, p.Game.pManager.Puzzles.collectedStars);
			// A collected star, the moving one included, is expected near moneyLootPosition.
			Play.Near(p.Game.moneyLootPosition.position, moving.otThis.position);
			p.Do("tap e22(Clone)", "wait 1");
			Assert.True(p.Game.pManager.Puzzles.ended);
			p.Do("wait 6");
			var end = p.Game.pManager.puzzleEndMenu;
			Assert.True(end.otThis.visible);
			Assert.True(end.filled3.visible);
			Assert.Equal(50, end.trophy.frameIndex);

			var saved = p.Puzzle(1, 3);
			// After the finish, the level saves 3 stars and a best of 1 shot, and both the trophy
			// flag and the player flag are set to True.
			Assert.Equal(new[] { "3", "True", "1", "True", "True" }, new[] { "stars", "completed", "curBestShot", "gaveTrophy", "gavePlayer" }.Select(a => saved.GetAttribute(a)));
			// The finish also unlocks level 1-4, updates the star and trophy totals in the
			// settings, and marks the second player in xmlPlayers.xml as Unlocked and New.
			Assert.Equal("True", p.Puzzle(1, 4).GetAttribute("unlocked"));
			Assert.Equal("3", p.Setting("stars"));
			Assert.Equal("1", p.Setting("trophies"));
			var bowler = (XmlElement)p.Read("xmlPlayers.xml").GetElementsByTagName("player")[1];
			Assert.Equal("True", bowler.GetAttribute("Unlocked"));
			Assert.Equal("True", bowler.GetAttribute("New"));
			Assert.Contains("Bowler", p.Game.uShower.unlocked);
			Assert.Equal("token_Bowler", p.Game.uShower.unlockedGraphic.frameName);

			// btnNext moves curPuzzle from 3 to 4 and a token is created for it.
			p.Do("tap btnNext", "wait 4", "tap 480 600", "wait 1");
			Assert.Equal(4, p.Game.pManager.curPuzzle);
			Assert.NotNull(p.Token);
		}
	}

	[Fact]
	public void RetryAndMenuOnTheFinishScreen()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			p.ThrowTo(300, 0);
			// Retry keeps curPuzzle at 5, counts one retry and puts the token back near its start
			// at (-310, 0).
			p.Do("wait 2", "tap e22(Clone)", "wait 4", "tap btnRetry", "wait 2", "tap 480 600", "wait 1");
			Assert.Equal(5, p.Game.pManager.curPuzzle);
			Assert.Equal(1, p.Game.numRetry);
			Play.Near(new Vector2(-310, 0), p.Token.otActor.position);
			p.ThrowTo(300, 0);
			p.Do("wait 2", "tap e22(Clone)", "wait 4", "tap btnMenu", "wait 4");
			Assert.Equal(GameManager.States.mainMenu, p.Game.curState);
			Assert.NotNull(GameObject.Find("villageMainMaison1(Clone)"));
		}
	}

	[Fact]
	public void TheSlidersResetTheLevelAndGoBackToTheMenuAndATooSlowThrowResets()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			// The reset comes once the token has gone too slowly for two seconds, not two seconds after it left its zone.
			p.ThrowTo(-100, 300);
			p.Do("wait 1.5");
			Assert.False(p.Token.inZone);
			p.Do("wait 1.5");
			Play.Near(new Vector2(-100, 300), p.Token.otActor.position, 10);
			p.Do("wait 1.5");
			Play.Near(new Vector2(-310, 0), p.Token.otActor.position);
			Assert.True(p.Token.stopped);

			p.Do("drag btnReset 500 77", "wait 1");
			Assert.Equal(1, p.Game.numRetry);
			Assert.Contains(Social.reports, r => r.Key == "retry10" && r.Value == 10);

			p.Do("drag btnMainmenu 460 77", "wait 4");
			Assert.Equal(GameManager.States.mainMenu, p.Game.curState);
			Assert.Equal("True", p.Setting("hasLanguette"));
			// The main-menu slider persists hasLanguette and the retry count as settings.
			Assert.Equal("1", p.Setting("numRetry"));
		}
	}
}
