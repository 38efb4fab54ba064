/*
 * Checks the main menu of scene1: the village of pubs, the level panel, options, game reset,
 * credits and team mode. Most tests first change xmlPuzzles.xml or xmlPlayers.xml through the Play
 * start-up lambda to create a known progress state. Each test then drives taps and drags through
 * Play, and reads scene objects, settings, saved XML and the Application and Social records. Waits
 * after each tap let menu animations end before any check.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheVillageScrollsAndShowsEachPubsState()
	{
		using (var p = new Play("scene1", true, q => q.Edit("xmlPuzzles.xml", d =>
		{
			// Completing level 11 of world 1 and unlocking level 0 of world 2 give the first pub
			// the completed state and open the second pub.
			q.Puzzle(1, 11, d).SetAttribute("completed", "True");
			q.Puzzle(2, 0, d).SetAttribute("unlocked", "True");
		})))
		{
			p.Menu();
			// Sorting by World puts the pubs in world order, so pubs[0] is world 1.
			var pubs = Object.FindObjectsOfType<maisonScript>().OrderBy(m => m.World).ToArray();
			Assert.True(pubs[0].unlocked && pubs[0].completed);
			// The first pub and the open second pub both use frame 1, while a locked pub keeps
			// frame 0. The fifth pub is hidden and cannot be tapped.
			Assert.Equal(1, pubs[0].otThis.frameIndex);
			Assert.True(pubs[1].unlocked);
			Assert.Equal(1, pubs[1].otThis.frameIndex);
			Assert.False(pubs[2].unlocked);
			Assert.Equal(0, pubs[2].otThis.frameIndex);
			Assert.False(pubs[4].otThis.visible || pubs[4].collider.enabled);
			Assert.False(p.Game.activeStateObjects[15].renderer.enabled);

			var piece = GameObject.Find("parallax20(Clone)").transform;
			float offset = p.Game.goalOffsetMenu.x, x = piece.position.x, pubX = pubs[0].transform.position.x;
			// A 400-pixel drag to the left scrolls by 400 × 1.8 = 720 units. Both the menu offset
			// and the pub move by that amount, compared after rounding to whole units.
			p.Do("drag 700 400 300 400", "wait 1");
			Assert.Equal(offset - 400 * 1.8f, p.Game.goalOffsetMenu.x, 0);
			// The parallax piece only has to move more than 100 units, so its own rate is left
			// open.
			Assert.True(piece.position.x < x - 100);
			Assert.Equal(pubX - 400 * 1.8f, pubs[0].transform.position.x, 0);

			// A pub's level choice brings the pub beside the panel; a tap on the panel leaves it open, one on the village closes it.
			p.Do("tap villageMainMaison2(Clone)", "wait 1.5");
			var pub = pubs[1].collider.bounds;
			// The pub must be fully on screen and lie wholly to the left of the panel's collider.
			Assert.InRange(pub.min.x, -480, p.Game.levelSelect.collider.bounds.min.x - pub.size.x);
			var panel = p.Game.levelSelect.transform;
			p.Do("tap 756 422", "wait 1");
			// A tap inside the panel leaves it at x = 480, while a tap on the village sends it
			// beyond x = 4000. PitonOption opens the same panel.
			Assert.Equal(480, panel.position.x, 0);
			p.Do("tap 100 450", "wait 1");
			Assert.True(panel.position.x > 4000);
			p.Do("tap PitonOption(Clone)", "wait 1.5");
			Assert.Equal(480, panel.position.x, 0);
			p.Do("tap 100 450", "wait 1");
			Assert.True(panel.position.x > 4000);
		}
	}

	[Fact]
	public void APubShowsItsLevelsAndOnlyAnUnlockedOneLoads()
	{
		using (var p = new Play("scene1", true, q => q.Edit("xmlPuzzles.xml", d =>
		{
			// Three stars with a best of 1 shot give the trophy icon, while three stars with a
			// best of 4 give only the three-star icon. Level 3 is unlocked without stars, so it
			// shows the empty icon, and level 4 stays locked.
			var trophy = q.Puzzle(1, 0, d); trophy.SetAttribute("stars", "3"); trophy.SetAttribute("curBestShot", "1");
			var three = q.Puzzle(1, 1, d); three.SetAttribute("stars", "3"); three.SetAttribute("curBestShot", "4"); three.SetAttribute("unlocked", "True");
			var two = q.Puzzle(1, 2, d); two.SetAttribute("stars", "2"); two.SetAttribute("unlocked", "True");
			q.Puzzle(1, 3, d).SetAttribute("unlocked", "True");
		})))
		{
			p.Menu().Do("tap villageMainMaison1(Clone)", "wait 1.5");
			var icons = Object.FindObjectsOfType<levelIcon>().OrderBy(i => i.lvl).ToArray();
			// Icons are sorted by lvl, so icons[i] belongs to level i of the pub; the pub holds
			// 12.
			Assert.Equal(12, icons.Length);
			Assert.Equal(new[] { "lvlTrophy", "lvlThreeStars", "lvlTwoStars", "lvlEmpty", "lvlLocked" }, icons.Take(5).Select(i => i.otThis.frameName));
			// A locked icon still has a size of 220 by 220.
			Assert.Equal(new Vector2(220, 220), icons[4].otThis.size);

			// Icon(5) is a locked level and the state stays at mainMenu. Icon(3) opens puzzle 2,
			// the unlocked two-star level.
			p.Do("tap " + Play.Icon(5), "wait 3");
			Assert.Equal(GameManager.States.mainMenu, p.Game.curState);
			p.Do("tap " + Play.Icon(3), "wait 3.5");
			Assert.Equal(GameManager.States.challenge, p.Game.curState);
			Assert.Equal(2, p.Game.pManager.curPuzzle);
			Assert.NotNull(p.Token);
		}
	}

	[Fact]
	public void OptionsSwitchMusicAndSoundAndOpenTheLinks()
	{
		using (var p = new Play("scene1", true))
		{
			p.Menu().Do("tap PitonOption(Clone)", "wait 1.5");
			Assert.True(GameObject.Find("btnFacebook").renderer.enabled);
			p.Do("tap btnFacebook", "wait 1.2", "tap btnTwitter", "wait 1.2", "tap btnGamecenter", "wait 1.2");
			// Four addresses are opened in tap order, and btnGamecenter shows the achievements
			// view once.
			Assert.Equal(new[] { "fb://profile/000000000000000", "https://www.facebook.com/ExampleStudio", "twitter://user?screen_name=examplestudio", "https://www.twitter.com/ExampleStudio" }, Application.openedURLs);
			Assert.Equal(1, Social.achievementsUIShown);

			p.Do("tap btnOptions", "wait 0.5", "tap btnMusic", "wait 0.2", "tap btnSound", "wait 0.2");
			// Each switch saves its setting as a string, and turning music off stops the song.
			// Turning it back on saves True and starts the song again.
			Assert.Equal("False", p.Setting("music"));
			Assert.Equal("False", p.Setting("sfx"));
			Assert.False(p.Game.song.isPlaying);
			p.Do("tap btnMusic", "wait 0.2");
			Assert.Equal("True", p.Setting("music"));
			Assert.True(p.Game.song.isPlaying);
		}
	}

	[Fact]
	public void ResetGameAsksTwiceThenRestoresTheShippedFiles()
	{
		using (var p = new Play("scene1", true, q => q.Edit("xmlPuzzles.xml", d => q.Puzzle(1, 0, d).SetAttribute("stars", "3"))))
		{
			p.Menu().Do("tap PitonOption(Clone)", "wait 1.5", "tap btnOptions", "wait 0.5", "tap pitonReset", "wait 0.5");
			// The first tap on pitonReset only asks: the data is unchanged and the sprite turns to
			// frame 25.
			Assert.Equal("3", p.Puzzle(1, 0).GetAttribute("stars"));
			Assert.Equal(25, GameObject.Find("pitonReset").GetComponent<OTSprite>().frameIndex);
			p.Do("tap pitonReset", "wait 1");
			// The second tap restores the stars to 0, reloads scene1 and shows the title screen.
			Assert.Equal("0", p.Puzzle(1, 0).GetAttribute("stars"));
			Assert.Equal("scene1", Application.loadedLevelName);
			Assert.True(p.Game.onTitleScreen);
		}
	}

	[Fact]
	public void TheCreditsButtonOpensTheCreditsThatScrollAndReturnOnATap()
	{
		using (var p = new Play("scene1", true))
		{
			p.Menu().Do("tap PitonOption(Clone)", "wait 1.5", "tap btnCredit", "wait 0.2");
			// The credits load as level index 2, using the iPhone atlas and not the iPad one.
			Assert.Equal(2, Application.loadedLevel);
			Assert.NotNull(GameObject.Find("atlasIphone(Clone)"));
			Assert.Null(GameObject.Find("atlasIpad"));
			p.Do("wait 1");
			float slow = OT.view.position.y;
			p.Do("down 480 320", "wait 1");
			// While the press is held for one second, the view moves down by 670 to 730 units from
			// the reading taken before the press.
			Assert.InRange(OT.view.position.y, slow - 730, slow - 670);
			p.Do("wait 2", "up 480 320", "wait 1.5", "tap 480 320", "wait 1");
			// After the press ends, one tap returns to scene1.
			Assert.Equal("scene1", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TeamModeSelectsATappedCoasterAndASecondTapEquipsIt()
	{
		using (var p = new Play("scene1", true, q => q.Edit("xmlPlayers.xml", d =>
		{
			var bowler = (XmlElement)d.GetElementsByTagName("player")[1];
			// Setting Unlocked and New on the second player gives team mode a new coaster to mark.
			bowler.SetAttribute("Unlocked", "True"); bowler.SetAttribute("New", "True");
		})))
		{
			// The new coaster's mark goes with team mode, and for good once that coaster is tapped.
			p.Menu().Do("tap PitonTeam(Clone)", "wait 3");
			Assert.NotNull(GameObject.Find("newIcon(Clone)"));
			p.Do("tap btnRetour(Clone)", "wait 3.5");
			Assert.Null(GameObject.Find("newIcon(Clone)"));
			p.Do("tap PitonTeam(Clone)", "wait 3");
			Assert.Equal(GameManager.States.team, p.Game.curState);
			var coasters = Object.FindObjectsOfType<coastersInv>().OrderBy(c => c.slot).ToArray();
			// Coasters are sorted by slot; of the seven, the one in slot 2 is locked.
			Assert.Equal(7, coasters.Length);
			Assert.True(coasters[2].locked);
			p.Do("tap " + Play.At(coasters[1]), "wait 0.5");
			Assert.Equal("The Bowler", p.Game.tManager.titleText.text);
			Assert.Null(GameObject.Find("newIcon(Clone)"));
			// The first tap on a coaster only selects it: the title changes and the new mark goes,
			// but curPlayer stays tGentleman.
			Assert.Equal("tGentleman", p.Setting("curPlayer"));
			p.Do("tap " + Play.At(coasters[1]), "wait 0.5");
			// A second tap on the selected coaster equips it.
			Assert.Equal("tBowler", p.Setting("curPlayer"));
			p.Do("tap " + Play.At(coasters[2]), "wait 0.5", "tap " + Play.At(coasters[2]), "wait 0.5");
			Assert.Equal("???", p.Game.tManager.titleText.text);
			// Two taps on the locked coaster show ??? as its title and leave the equipped player
			// unchanged.
			Assert.Equal("tBowler", p.Setting("curPlayer"));
			p.Do("tap btnRetour(Clone)", "wait 3.5");
			Assert.Equal(GameManager.States.mainMenu, p.Game.curState);
		}
	}
}
