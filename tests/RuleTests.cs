/*
 * Checks the game's rules by playing it: each test starts an installed game with every tutorial
 * done and chosen levels unlocked, goes from the title to a level, and reads the results back from
 * the save folder. Finish sets the puzzle manager's world, level, stars and shots and calls its
 * private save method by reflection, so a result is saved without playing the level through.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	// puzzleManager.savePuzzleStat, as the finish screen calls it, for a level's result.
	static XmlElement Finish(Play p, int world, int level, int stars, int shots)
	{
		var pm = p.Game.pManager;
		pm.curWorld = world; pm.curPuzzle = level;
		pm.Puzzles.collectedStars = stars; pm.Puzzles.shots = shots;
		// If the method is renamed, GetMethod returns null and this line throws, failing every
		// test that uses Finish.
		typeof(puzzleManager).GetMethod("savePuzzleStat", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pm, null);
		// The element is read again from disk, so the asserts see what was saved, not what the
		// managers hold in memory.
		return p.Puzzle(world, level);
	}

	[Fact]
	public void SavedStarsOnlyGrowTheBestShotNeedsThreeStarsAndATrophyIsGivenOnce()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			var saved = Finish(p, 1, 5, 2, 1);
			// Two stars record no best shot: curBestShot is only written with three stars, as the
			// later finishes show.
			Assert.Equal(new[] { "2", "0", "False", "True" }, new[] { "stars", "curBestShot", "gaveTrophy", "completed" }.Select(a => saved.GetAttribute(a)));
			Assert.Equal("True", p.Puzzle(1, 6).GetAttribute("unlocked"));
			// A worse result never lowers the saved stars.
			Assert.Equal("2", Finish(p, 1, 5, 1, 1).GetAttribute("stars"));
			saved = Finish(p, 1, 5, 3, 3);
			Assert.Equal(new[] { "3", "3", "False" }, new[] { "stars", "curBestShot", "gaveTrophy" }.Select(a => saved.GetAttribute(a)));
			saved = Finish(p, 1, 5, 3, 2);
			// Three stars in 2 shots gives the trophy that the same stars in 3 shots did not.
			Assert.Equal(new[] { "2", "True" }, new[] { "curBestShot", "gaveTrophy" }.Select(a => saved.GetAttribute(a)));
			// A second trophy finish of the same level adds nothing: the trophy count stays 1.
			Finish(p, 1, 5, 3, 1);
			Assert.Equal(1, p.Game.curTrophies);
			Assert.Equal("1", p.Setting("trophies"));
			Assert.Equal("3", p.Setting("stars"));

			// A level's coaster is given with its trophy: three stars within its best shot (2 in level 1-4).
			Assert.Equal("False", Finish(p, 1, 3, 2, 1).GetAttribute("gavePlayer"));
			Assert.Equal("False", Finish(p, 1, 3, 3, 3).GetAttribute("gavePlayer"));
			Assert.Equal("True", Finish(p, 1, 3, 3, 2).GetAttribute("gavePlayer"));

			// The finish screen announces a new trophy only for the level that gave it.
			Finish(p, 1, 4, 2, 1);
			// The flag set by the trophy of level 1-5 must be cleared by this finish, which gives
			// none.
			Assert.False((bool)typeof(puzzleManager).GetField("newTrophy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p.Game.pManager));
		}
	}

	[Fact]
	public void AWorldsLastLevelOpensTheNextWorldAndItsCutscenePlaysBackInTheVillage()
	{
		// A bonus world 99 of one level, which no world follows.
		Action<Play> bonus = q => q.Edit("xmlPuzzles.xml", d =>
		{
			// World99 holds a copy of world 1's first puzzle; Puzzle(99, 0) finds it by tag name.
			var world = d.CreateElement("World99");
			world.AppendChild(q.Puzzle(1, 0, d).CloneNode(true));
			d.DocumentElement.AppendChild(world);
		});
		// The combined delegate runs Ready first, then bonus, on the same save files.
		using (var p = new Play("scene1", true, Play.Ready(1, 11) + bonus))
		{
			p.Menu().Level(1, 11);
			Assert.False(p.Game.cManager.hasPlayed(2));
			p.ThrowTo(300, 0);
			p.Do("wait 2", "tap e22(Clone)", "wait 4");
			Assert.Equal("True", p.Puzzle(2, 0).GetAttribute("unlocked"));
			var cut = p.Read("xmlCutscenes.xml").GetElementsByTagName("Cut").Cast<XmlElement>().First(c => c.GetAttribute("ID") == "cIntro2");
			Assert.Equal("True", cut.GetAttribute("canDo"));
			Assert.Equal("True", p.Setting("world1"));
			Assert.Contains(Social.reports, r => r.Key == "world1" && r.Value == 100);

			// The next button leads back to the village, where the next world's cutscene plays.
			p.Do("tap btnNext", "wait 5");
			Assert.Equal(GameManager.States.mainMenu, p.Game.curState);
			Assert.Equal("cIntro2(Clone)", p.Game.cManager.curCut.name);
			p.Do("wait 1.6", "tap 480 320", "wait 1");
			Assert.False(p.Game.cManager.playing);
			Assert.True(p.Game.cManager.hasPlayed(2));

			// Finishing the last level of a world with no next world still saves it as completed.
			Assert.Equal("True", Finish(p, 99, 0, 3, 1).GetAttribute("completed"));
		}
	}

	[Fact]
	public void AThrowsForceGrowsWithThePullUpToItsMaximum()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			// The numbers fit a force proportional to the pull and capped: 1300 × 150 / 300 = 650,
			// and 1000 gives 1300 like 300.
			Assert.Equal(650, p.Token.getForceShot(150), 2);
			Assert.Equal(1300, p.Token.getForceShot(300), 2);
			Assert.Equal(1300, p.Token.getForceShot(1000), 2);
		}
	}

	[Fact]
	public void TheFinishScreensWordsComeFromTheCoolWordsFile()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			var words = p.Read("xmlCoolWords.xml");
			var part1 = words.GetElementsByTagName("wordPart1")[0].ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray();
			var part2 = words.GetElementsByTagName("wordPart2")[0].ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray();
			var soso = words.GetElementsByTagName("soso")[0].ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToArray();
			var end = p.Game.pManager.puzzleEndMenu;
			// With 200 draws, every first part and second part pairing is expected to come up at
			// least once.
			var seen = Enumerable.Range(0, 200).Select(i => end.GetRandomPositiveWord()).Distinct().ToArray();
			Assert.Equal(part1.Length * part2.Length, seen.Length);
			Assert.All(seen, w => Assert.Contains(w, part1.SelectMany(a => part2.Select(b => a + b))));
			// The so-so words are compared as sets, so their order and repeats don't count.
			Assert.Equal(soso.OrderBy(w => w), Enumerable.Range(0, 200).Select(i => end.GetRandomSosoWord()).Distinct().OrderBy(w => w));
		}
	}
}
