/*
 * Second catching hint. While the player moves, it points at the current zone. It picks the left
 * or right arrow, pivot and anchor by whether the zone lies right of x 0. Outside any zone it
 * points at a fixed spot. The zone named z23(Clone) is skipped, so the hint does not move there.
 * On the change from moving to stopped, it records hasCaughtBis and animates away.
 */
using UnityEngine;
using System.Collections;

public class tutoCaught2 : MonoBehaviour {

	GameManager gManager;
	public OTSprite otThis;
	bool prevStopped;
	
	public AudioSource completSound;
	
	float timeBeforeHide;
	public Vector2 offset;

	public Texture2D pointLeft;
	public Texture2D pointRight;

	string nameZone;

	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if (gManager.hasCaughtBisOnce)
		{
			Destroy(this.gameObject);
		}
		otThis.visible = false;
		nameZone = "z23(Clone)";
		prevStopped = true;
	}
	
	IEnumerator anim()
	{
		completSound.Play();
		new OTTween(otThis, 0.7f, OTEasing.QuadOut).Tween("position", new Vector2(otThis.position.x, otThis.position.y - 150)).Tween("rotation", otThis.rotation + 50);
		new OTTween(otThis, 0.7f, OTEasing.Linear).Tween("alpha", 0);
		iTween.PunchScale(this.gameObject, new Vector3(30, 30f, 0), 0.6f);
		yield return new WaitForSeconds(0.7f);
		Destroy(this.gameObject);
	}
	
	void Update () {
		if (gManager.hasCaughtBisOnce == false)
		{
			if (gManager.Player.stopped == false)
			{
				if (gManager.Player.curZone != null)
				{
					// Inside the zone named by nameZone, none of this runs, so the hint keeps its
					// last position and visibility.
					if (nameZone != gManager.Player.curZone.name)
					{
						if (otThis.visible == false)
						{
							otThis.visible = true;
							new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", Vector2.zero, otThis.size);
						}
						timeBeforeHide = 0;
						// For a zone right of the origin, the arrow points right and sits at the
						// zone centre plus half its width, with x offset reversed. Example: zone
						// at x 200, width 100 and offset (30, 10) give x 200 - 30 + 50 = 220 and y
						// raised by 10.
						if (gManager.Player.curZone.otThis.position.x > 0)
						{
							otThis.pivot = OTObject.Pivot.Right;
							otThis.texture = pointRight;
							otThis.position = gManager.Player.curZone.otThis.position + new Vector2(-offset.x, offset.y) + new Vector2(gManager.Player.curZone.otThis.size.x/2, 0);
						}
						else
						{
							otThis.pivot = OTObject.Pivot.Left;
							otThis.texture = pointLeft;
							otThis.position = gManager.Player.curZone.otThis.position + offset + new Vector2(gManager.Player.curZone.otThis.size.x/2, 0);
						}
					}
				}
				else
				{
					otThis.pivot = OTObject.Pivot.Left;
					otThis.texture = pointLeft;
					// The fixed point works out to x -850 plus offset.x and y 127.5 plus offset.y.
					otThis.position = new Vector2(-1020, 127.5f) + offset + new Vector2(170, 0);
					if (otThis.visible == false)
					{
						otThis.visible = true;
						new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", Vector2.zero, otThis.size);
					}
				}
			}
			else
			{
				if (gManager.hasCaughtBisOnce == false)
				{
					// Only a change from moving to stopped completes the lesson. prevStopped
					// starts true, so a player already stopped at Start does not count.
					if (prevStopped != gManager.Player.stopped)
					{
						gManager.hasCaughtBisOnce = true;
						gManager.HasDoneTutorial("hasCaughtBis");
						StartCoroutine(anim());
						// Puts time scale back to 1 so the WaitForSeconds in anim, which counts
						// scaled time, can finish.
						Time.timeScale = 1;
					}
				}
			}
			prevStopped = gManager.Player.stopped;
		}
	}
}
