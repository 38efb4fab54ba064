/*
 * Tutorial hint for catching. While the player moves inside a zone, the hint follows the actor.
 * After more than 0.1 s of movement in an end zone it freezes game time and pops in. When the
 * player goes from moving to stopped, it records hasCaught, reports it through HasDoneTutorial,
 * restores time and animates away.
 */
using UnityEngine;
using System.Collections;

public class tutoCaught : MonoBehaviour {

	GameManager gManager;
	public OTSprite otThis;
	bool prevStopped;

	public AudioSource completSound;

	float timeOver;
	public Vector2 offset;
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if (gManager.hasCaughtOnce)
		{
			Destroy(this.gameObject);
		}
		otThis.visible = false;
		// Starting as true means a player who is already stopped on the first frame is not taken
		// as a new stop.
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
		if (gManager.hasCaughtOnce == false)
		{
			if (gManager.Player.curZone != null)
			{
				if (gManager.Player.stopped == false)
				{
					timeOver += Time.deltaTime;
					if (timeOver > 0.1f && gManager.Player.curZone.end == true)
					{
						// With time scale at zero, Time.deltaTime is zero, so timeOver stops
						// growing while the hint waits.
						Time.timeScale = 0;
						if (otThis.visible == false)
						{
							otThis.visible = true;
							iTween.PunchScale(this.gameObject, new Vector3(30, 30f, 0), 0.6f);
						}
					}
					otThis.position = gManager.Player.otActor.position + offset;
				}
				else
				{
					timeOver = 0;
					// Time scale must be back to 1 before anim runs, since WaitForSeconds counts
					// scaled time and would never finish at zero.
					Time.timeScale = 1;
					if (gManager.hasCaughtOnce == false)
					{
						// Only a change from moving to stopped counts. Staying stopped does not
						// finish the lesson again.
						if (prevStopped != gManager.Player.stopped)
						{
							gManager.hasCaughtOnce = true;
							gManager.HasDoneTutorial("hasCaught");
							StartCoroutine(anim());
							Time.timeScale = 1;
						}
					}
				}
			}
			else
			{
				otThis.visible = false;
			}
			prevStopped = gManager.Player.stopped;
		}
	}
}
