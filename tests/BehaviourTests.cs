/*
 * Checks small runtime behaviours, one per test. Each test opens scene1 inside a disposable Play,
 * moves time forward with scripted waits, and reads component state between waits. Prefab checks
 * create their objects through Spawn, while the ripple, shake, name and menu checks go through the
 * game's own calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The small behaviours that the prefabs carry or that a script offers.
public class BehaviourTests
{
	/// <summary>
	/// The cast assumes the resource at the path is a GameObject prefab, and the caller gets a
	/// fresh copy each time.
	/// </summary>
	static GameObject Spawn(string path)
	{
		return (GameObject)Object.Instantiate(Resources.Load(path));
	}

	[Fact]
	public void ARippleGrowsFadesAndGoes()
	{
		using (var p = new Play("scene1", true))
		{
			p.Do("wait 0.1");
			p.Game.createRipple(new Vector2(100, 50), 5, 30, 0.5f, 0.2f);
			// Single() also proves that the call made exactly one ripple.
			var ripple = Object.FindObjectsOfType<rippleEffect>().Single();
			Play.Near(new Vector2(100, 50), ripple.transform.position);
			// At 0.25 s after creation the scale must lie in 15–20 and alpha near 0.1. By 0.65 s
			// the ripple must be destroyed, which Unity's overloaded == reports as equal to null.
			p.Do("wait 0.25");
			Assert.InRange(ripple.transform.localScale.x, 15, 20);
			Assert.InRange(ripple.mat.color.a, 0.08f, 0.12f);
			p.Do("wait 0.4");
			Assert.True(ripple == null);
		}
	}

	[Fact]
	public void TheCameraShakesAndSettles()
	{
		using (var p = new Play("scene1", true))
		{
			p.Do("wait 0.1");
			p.Game.camEffect.shakeSlap(10, 10);
			p.Do("wait 0.1");
			// At 0.1 s the slap must still tilt the view, and by 0.3 s the rotation must be
			// exactly zero again.
			Assert.NotEqual(0, OT.view.rotation);
			p.Do("wait 0.2");
			Assert.Equal(0, OT.view.rotation);
			Vector3 at = p.Game.camEffect.transform.position;
			// The timed shake must give back the exact starting position, not just a nearby one,
			// by 0.7 s after it starts.
			p.Game.camEffect.shakeSlapTimed(10, 15, 0.5f);
			p.Do("wait 0.2");
			Assert.NotEqual(at, p.Game.camEffect.transform.position);
			p.Do("wait 0.5");
			Assert.Equal(at, p.Game.camEffect.transform.position);
		}
	}

	[Fact]
	public void PrefabsFlickerWobbleAndSetTheirWallsFrameAndRotation()
	{
		using (var p = new Play("scene1", true))
		{
			var arena = Spawn("Prefabs/arena");
			var hint = Spawn("Prefabs/Hints/iPhone/hint1");
			var full = Spawn("Prefabs/tiles/mPlein").GetComponent<OTSprite>();
			full.rotation = 90;
			var corner = Spawn("Prefabs/tiles/m2GD").GetComponent<OTSprite>();
			corner.rotation = 180;
			// checkChange is called directly, so the 180-degree turn is folded into frame 2 and
			// the rotation is reset to 0 before any frame runs.
			corner.GetComponent<graphicDependsRot>().checkChange();
			Assert.Equal(2, corner.frameIndex);
			Assert.Equal(0, corner.rotation);

			var light = arena.transform.Find("light").GetComponent<lightFlicker>();
			p.Do("wait 0.5");
			Assert.InRange(light.lightMat.color.a, 0.98f, 1.02f);
			// These two checks keep the flicker within 0.02 of full alpha while proving that it
			// has moved off exactly 1.
			Assert.NotEqual(1f, light.lightMat.color.a);
			Assert.NotEqual(new Vector2(300, 100), (Vector2)hint.transform.localScale);
			// The hint must be wobbling: its scale differs from (300, 100) but x stays within 6 of
			// 300.
			Assert.InRange(hint.transform.localScale.x, 294, 306);
			Assert.Equal(0, full.rotation);
			Assert.Null(full.GetComponent<forceRot>());

			var pos = full.gameObject.AddComponent<forcePos>();
			pos.otThis = full;
			pos.startCheck(new Vector2(40, 60));
			p.Do("wait 0.2");
			Play.Near(new Vector2(40, 60), full.position);
			// startCheck must move the sprite to the target and then destroy its own forcePos
			// component, all within 0.2 s.
			Assert.True(pos == null);
		}
	}

	[Fact]
	public void APubNameIsSpelledOutLetterByLetter()
	{
		using (var p = new Play("scene1", true))
		{
			p.Menu();
			var name = GameObject.Find("villageMainMaison1(Clone)").GetComponent<showName>();
			name.showNameFunc("Inn");
			p.Do("wait 0.3");
			// After 0.3 s only the first letter shows, and by 0.8 s the whole word does.
			Assert.Equal("I", name.sShown);
			p.Do("wait 0.5");
			Assert.Equal("Inn", name.sShown);
		}
	}

	[Fact]
	public void TheActorMenuSwitchesTheTokensActionAndHides()
	{
		using (var p = new Play("scene1", true, Play.Ready(1, 5)))
		{
			p.Menu().Level(1, 5);
			var menu = Object.FindObjectsOfType<actorMenu>().Single();
			foreach (var b in menu.btns) b.Show(p.Token);
			// btns is indexed by the btnType enum value cast to int, so the enum order must match
			// the array order.
			var pass = menu.btns[(int)buttons.btnType.pass];
			p.Do("move " + Play.At(pass), "wait 0.1");
			Assert.Same(pass, menu.nowOver);
			p.Do("down " + Play.At(pass));
			// Pressing the hovered button sets the token's state, clears the hover and hides every
			// button in one step.
			Assert.Equal(Actors.States.pass, p.Token.curState);
			Assert.Null(menu.nowOver);
			Assert.True(menu.btns.All(b => !b.otBtn.visible));
		}
	}
}
