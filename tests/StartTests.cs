/*
 * Checks the start-up from the splash scene: a first start copies the shipped data into the save
 * folder and reaches the title, a later start keeps saved progress, and a title tap plays the
 * intro to its end.
 */
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartInstallsTheDataAndReachesTheGame()
	{
		using (var p = new Play())
		{
			Assert.Equal("splash", Application.loadedLevelName);
			p.Do("wait 7");
			// Each save file must match its shipped file at the root element, so the first start
			// copies them unchanged.
			foreach (var f in new[] { "xmlAchievements", "xmlPuzzles", "xmlPlayers", "xmlGameManager", "xmlCutscenes", "xmlCoolWords" })
				Assert.Equal(p.Read(f + ".xml", p.Data).DocumentElement.OuterXml, p.Read(f + ".xml").DocumentElement.OuterXml);
			Assert.Equal("scene1", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("title(Clone)"));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void ALaterStartKeepsTheSavedProgress()
	{
		// Only the puzzles file is in the save folder, with two stars on the first level;
		// CreateDirectory does nothing if the folder is already there.
		using (var p = new Play(before: q => { Directory.CreateDirectory(q.Save); File.Copy(Path.Combine(q.Data, "xmlPuzzles.xml"), Path.Combine(q.Save, "xmlPuzzles.xml")); q.Edit("xmlPuzzles.xml", d => q.Puzzle(1, 0, d).SetAttribute("stars", "2")); }))
		{
			p.Do("wait 7");
			Assert.Equal("2", p.Puzzle(1, 0).GetAttribute("stars"));
			// The missing files are still added next to the kept one.
			Assert.True(File.Exists(Path.Combine(p.Save, "xmlGameManager.xml")));
		}
	}

	[Fact]
	public void ATitleTapPlaysTheIntroThroughAndMarksItDone()
	{
		using (var p = new Play("scene1", installed: true))
		{
			p.Do("wait 2", "tap title(Clone)", "wait 0.5");
			var cuts = p.Game.cManager;
			Assert.True(cuts.playing);
			Assert.Equal("cIntro1(Clone)", cuts.curCut.name);
			p.Do("tap 480 320");
			// The tap doesn't change the current cut ID right away.
			Assert.Equal("cIntro1", cuts.curID);
			p.Do("wait 1.2", "tap 480 320", "wait 0.2");
			Assert.Equal("cIntro7(Clone)", cuts.curCut.name);
			p.Do("wait 1.6", "tap 480 320", "wait 1.6", "tap 480 320", "wait 1");
			Assert.False(cuts.playing);
			// cIntro8 is never made: the intro ends after the shown cuts.
			Assert.Null(GameObject.Find("cIntro8(Clone)"));
			Assert.True(cuts.hasPlayed(1));
			var cut = p.Read("xmlCutscenes.xml").GetElementsByTagName("Cut").Cast<XmlElement>().First(c => c.GetAttribute("ID") == "cIntro1");
			// The intro is saved as done, so a later start skips it.
			Assert.Equal("True", cut.GetAttribute("done"));
		}
	}
}
