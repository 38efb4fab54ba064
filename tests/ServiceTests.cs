/*
 * Checks what the game reports to the social and ad services and how the music manager changes
 * songs. Social.reports collects each reported key and value, and Social.acceptsReports decides
 * whether a report succeeds; Done reads an achievement's saved flag.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static string Done(Play p, string id)
	{
		// First throws if no achievement has that ID, which fails the test.
		return p.Read("xmlAchievements.xml").GetElementsByTagName("Achievement").Cast<XmlElement>().First(a => a.GetAttribute("ID") == id).GetAttribute("done");
	}

	[Fact]
	public void ThrowsStarsAndAFinishedLevelReportAchievementProgress()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 1)))
		{
			p.Menu().Level(1, 1);
			p.ThrowTo(300, 0);
			// One throw completes throw1 and marks it done, while throw100 stays open.
			Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>("throw1", 100), Social.reports);
			Assert.Equal("True", Done(p, "throw1"));
			Assert.Equal("False", Done(p, "throw100"));
			p.Do("wait 2", "tap e22(Clone)", "wait 4");
			// 30 fits three stars of ten as a percentage.
			Assert.Contains(Social.reports, r => r.Key == "stars10" && r.Value == 30);
			Assert.Contains(Social.reports, r => r.Key == "trophies1" && r.Value == 100);
			Assert.Equal("True", Done(p, "quickDraw"));
			Assert.DoesNotContain(Social.reports, r => r.Key == "firstPub" || r.Key == "bowlerGent");
		}
	}

	[Fact]
	public void AnAchievementTheServiceRefusesIsNotMarkedDone()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 1)))
		{
			p.Menu().Level(1, 1);
			// Set after the level opens, so the throw's report is the one refused.
			Social.acceptsReports = false;
			p.ThrowTo(300, 0);
			Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>("throw1", 100), Social.reports);
			// The report is still made, but a refused one leaves the achievement undone.
			Assert.Equal("False", Done(p, "throw1"));
		}
	}

	[Fact]
	public void TheAdServiceFailureIsLoggedAndTheAdMobBridgeIsMade()
	{
		using (var p = new Play("scene1", true))
		{
			p.Do("wait 0.1");
			Assert.Contains("AdBuddiz: no ad network reachable", Host.log);
			// AndroidJavaObject.created lists the class name of each object made.
			Assert.Equal(new[] { "com.example.admob.AdMob" }, AndroidJavaObject.created);
		}
	}

	[Fact]
	public void TheMusicManagerCrossfadesToTheNextSong()
	{
		using (var p = new Play("scene1", true))
		{
			var songs = new GameObject("songs");
			AudioSource first = songs.AddComponent<AudioSource>(), next = songs.AddComponent<AudioSource>();
			p.Game.mManager.playSong(first);
			Assert.True(first.isPlaying);
			p.Do("wait 0.1");
			p.Game.mManager.playSong(next);
			Assert.True(next.isPlaying);
			// The new song starts silent and fades in while the old one fades out.
			Assert.Equal(0, next.volume);
			p.Do("wait 0.1");
			Assert.True(first.volume < 1 && next.volume > 0);
			p.Do("wait 3");
			Assert.False(first.isPlaying);
			// After the fade the old song is stopped and the new one sits at 0.5, not full volume.
			Assert.Equal(0.5f, next.volume);
		}
	}
}
