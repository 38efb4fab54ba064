/*
 * Opens levels of several worlds and checks one obstacle per test. At builds a started Play on the
 * requested level, and the calling test disposes it with using. Obstacle finds the component under
 * test, a throw or tap sets it off, and the test reads its state after a wait. RestAfterAThrowTo
 * lets the liquid and mat tests compare where a plain throw comes to rest.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests
{
	static Play At(int world, int level)
	{
		// Ready gets the world twice: once with level 0 and once with the requested level. The
		// returned Play is already on the level, and disposing it is left to the caller.
		var p = new Play("scene1", true, Play.Ready(world, 0, world, level));
		p.Menu().Level(world, level);
		return p;
	}

	static T Obstacle<T>(Play p) where T : Component
	{
		// Objects in prefabDest are searched first, skipping destroyed entries, which Unity
		// reports as null. If none carries T, the scene's first T is used, and an empty scene
		// result throws IndexOutOfRangeException.
		foreach (var o in p.Game.pManager.Puzzles.prefabDest) if (o != null && o.GetComponent<T>() != null) return o.GetComponent<T>();
		return Object.FindObjectsOfType<T>()[0];
	}

	[Fact]
	public void ACanonCatchesTheTokenAndATapShootsItWithARipple()
	{
		using (var p = At(4, 0))
		{
			var canon = Obstacle<Canon>(p);
			p.ThrowTo(-30, -260);
			p.Do("wait 1");
			Assert.True(p.Token.inCanon);
			Play.Near(canon.GetComponent<OTSprite>().position, p.Token.otActor.position);
			p.Do("tap outerCanon");
			Assert.False(p.Token.inCanon);
			// A tap on the outer canon launches the token above 2000, adds a ripple and counts as
			// a second shot after the throw.
			Assert.True(p.Token.rigidbody.velocity.magnitude > 2000);
			Assert.NotNull(GameObject.Find("ripple(Clone)"));
			Assert.Equal(2, p.Game.pManager.Puzzles.shots);
			p.Do("wait 2", "drag btnReset 500 77", "wait 1", "tap 480 600", "wait 1", "drag btnReset 500 77", "wait 1");
			// After two resets, one canonFond still remains in the scene, so a reset neither
			// duplicates it nor loses it.
			Assert.Single(Host.SceneObjects, g => g.name == "canonFond");
		}
	}

	[Fact]
	public void APuncherTappedHitsTheTokenAway()
	{
		using (var p = At(5, 0))
		{
			p.ThrowTo(-30, -120);
			p.Do("wait 1.2", "tap btnPunch", "wait 0.3");
			Assert.True(p.Token.rigidbody.velocity.y > 300);
			// The punch also counts as a shot, so the count is 2 after one throw.
			Assert.Equal(2, p.Game.pManager.Puzzles.shots);
		}
	}

	[Fact]
	public void AMoverFollowsTheTouchWithinItsRange()
	{
		using (var p = At(3, 6))
		{
			var mover = Obstacle<wallMover>(p);
			p.Do("down Mover(Clone)", "move 900 70", "wait 1", "up 900 70", "wait 0.5");
			// The mover is dragged towards x = 900 but stops near x = 100. A later tap at x = 100
			// must leave it where it is.
			Play.Near(new Vector2(100, -250), mover.otThis.position);
			p.Do("tap 100 70", "wait 0.5");
			Play.Near(new Vector2(100, -250), mover.otThis.position);
		}
	}

	[Fact]
	public void ARotatorTurnsBetweenItsRotationsWhenTapped()
	{
		using (var p = At(4, 6))
		{
			var rotator = Obstacle<wallRotator>(p);
			p.Do("tap btnRotator", "wait 1");
			// The precision argument compares to one decimal place; the second tap must bring the
			// rotator back to a whole turn, taken modulo 360.
			Assert.Equal(270, rotator.otThis.rotation, 1);
			p.Do("tap btnRotator", "wait 1");
			Assert.Equal(0, rotator.otThis.rotation % 360, 1);
		}
	}

	[Fact]
	public void AToggleWallClosesBehindTheToken()
	{
		using (var p = At(2, 6))
		{
			var toggle = Obstacle<switchingWall>(p);
			Assert.True(toggle.collider.isTrigger);
			p.ThrowTo(-150, 420);
			p.Do("wait 1.5");
			// Once the token has passed, the wall becomes solid, sets hasEnded and moves to layer
			// 10.
			Assert.False(toggle.collider.isTrigger);
			Assert.True(toggle.hasEnded);
			Assert.Equal(10, toggle.gameObject.layer);
		}
	}

	[Fact]
	public void ALaserDoorOpensWhenItsButtonIsHit()
	{
		using (var p = At(1, 7))
		{
			var door = Obstacle<laserDoor>(p);
			Assert.True(door.collider.enabled);
			p.ThrowTo(-300, -250);
			p.Do("wait 1");
			// Hitting the first button pushes it, and the door then loses both its collider and
			// its visibility.
			Assert.True(door.btns[0].pushed);
			Assert.False(door.collider.enabled || door.otThis.visible);
		}
	}

	[Fact]
	public void AGravityButtonTurnsTheGravity()
	{
		using (var p = At(5, 6))
		{
			var button = Obstacle<btnGrave>(p);
			p.ThrowTo(-30, -260);
			p.Do("wait 0.5");
			Assert.Equal(new Vector2(0, 900), p.Token.curGrav);
			// The button sets the token's gravity and the global Physics.gravity to the same
			// upward 900, and then shows frame 0.
			Assert.Equal(new Vector3(0, 900, 0), Physics.gravity);
			Assert.Equal(0, button.otThis.frameIndex);
		}
	}

	[Fact]
	public void ABreakableBreaksWhenTheTokenHitsIt()
	{
		using (var p = At(2, 0))
		{
			var wall = Obstacle<destructible>(p);
			p.ThrowTo(-150, 300);
			p.Do("wait 0.5");
			// The hit first hides the wall and disables its collider, and the object is destroyed
			// within a further 1.5 s.
			Assert.False(wall.renderer.enabled || wall.collider.enabled);
			p.Do("wait 1.5");
			Assert.True(wall == null);
		}
	}

	// Level 1-9 has a liquid and 1-10 a rolling mat on the way; on a bare table the throw rests at x.
	static float RestAfterAThrowTo(Play p, float x)
	{
		// The throw is along x only, and the token's x is read after 2.5 s, when it is expected to
		// be at rest.
		p.ThrowTo(x, 0);
		p.Do("wait 2.5");
		return p.Token.otActor.position.x;
	}

	// The token rests where the liquid and the end zone meet, and is caught there.
	[Fact]
	public void ALiquidSlowsTheTokenAndLetsGoOfItWhenItIsCaught()
	{
		using (var p = At(1, 8))
		{
			// Aimed at 300, the token must stop short of 200, and tapping the end zone then
			// reaches the finish screen.
			Assert.True(RestAfterAThrowTo(p, 300) < 200);
			p.Do("tap e22(Clone)", "wait 4");
			Assert.True(p.Game.pManager.finishScreen);
		}
	}

	[Fact]
	public void ARollingMatPushesTheTokenAlongIt()
	{
		// Aimed at 0, the token must rest beyond x = 150, the distance the mat adds.
		using (var p = At(1, 9)) Assert.True(RestAfterAThrowTo(p, 0) > 150);
	}
}
