/*
 * Checks the steps of the first level on a first start: the hint with the gentleman, the goal, and
 * the move tutorial and its saved flag.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class StepTests
{
	// A first start's first level: its hint, then the shots counter.
	static Play FirstLevel()
	{
		// No Ready here, so the tutorials are still open; the caller disposes the returned game.
		var p = new Play("scene1", true);
		// Unlike Level, this leaves the shots counter up, so the tests can follow the hint step.
		p.Menu().Do("tap villageMainMaison1(Clone)", "wait 1.5", "tap " + Play.Icon(1), "wait 4.5");
		return p;
	}

	[Fact]
	public void AHintStepShowsTheGentlemanOnceAndATapMovesToTheGoal()
	{
		using (var p = FirstLevel())
		{
			var puzzle = p.Game.pManager.Puzzles;
			Assert.Equal("Hint", puzzle.stepType[puzzle.curStep]);
			Assert.True(puzzle.vilgy.visible && puzzle.vilgyBulle.visible);
			Assert.StartsWith("Drag the gentleman token", puzzle.textShower.text);
			Assert.False(p.Game.canPlay);
			var step = p.Puzzle(1, 0).GetElementsByTagName("Step").Cast<XmlElement>().First();
			// The step is saved as done as soon as it is shown.
			Assert.Equal("True", step.GetAttribute("done"));

			p.Do("wait 1.5", "tap 480 600", "wait 1");
			Assert.Equal("waitForGoal", puzzle.stepType[puzzle.curStep]);
			Assert.False(puzzle.vilgy.visible);
			Assert.True(p.Game.pManager.showInfo);
			// A second tap closes the info and lets the player throw.
			p.Do("tap 480 600", "wait 1");
			Assert.True(p.Game.canPlay);
		}
	}

	[Fact]
	public void ALevelsHintPictureIsPlacedWithIt()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 4)))
		{
			p.Menu().Level(1, 4);
			Assert.Same(GameObject.Find("hint1(Clone)"), p.Game.pManager.Puzzles.hint);
			p.Do("wait 8");
			// Unity's == reports a destroyed object as null.
			Assert.True(p.Game.pManager.Puzzles.hint == null);
		}
	}

	[Fact]
	public void TheMoveTutorialCompletesAndIsSaved()
	{
		using (var p = FirstLevel())
		{
			p.Do("wait 1.5", "tap 480 600", "wait 1", "tap 480 600", "wait 3.5");
			// Single fails unless exactly one move tutorial exists.
			var tuto = Object.FindObjectsOfType<tutoMove>().Single();
			Assert.True(tuto.otThis.visible);
			Assert.Equal("False", p.Setting("hasMoved"));
			p.Do("tap tPlayer(Clone)", "wait 1");
			Assert.Equal("True", p.Setting("hasMoved"));
			// The tutorial object is destroyed once its flag is saved.
			Assert.True(tuto == null);
		}
	}
}
