/*
 * Tutorial hint for cancelling a launch. It is destroyed at Start if the cancel lesson was already
 * done. After the first launch it follows the mouse at an offset. It shows only after the handle
 * has been held for 0.5 s and hides on release. Once hasCanceledOnce is set, it plays the exit
 * animation and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class tutoCancel : MonoBehaviour {

	GameManager gManager;
	public OTSprite otThis;
	public Vector2 offset;

	public AudioSource completSound;

	bool hasDone = false;
	float beforeLaunch = 0.5f;
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if (gManager.hasCanceledOnce)
		{
			Destroy(this.gameObject);
		}
	}

	IEnumerator anim()
	{
		// Set before the first yield, so the next Update already sees hasDone and does not start
		// anim again.
		hasDone = true;
		completSound.Play();
		new OTTween(otThis, 0.7f, OTEasing.QuadOut).Tween("position", new Vector2(otThis.position.x, otThis.position.y - 150)).Tween("rotation", otThis.rotation + 50);
		new OTTween(otThis, 0.7f, OTEasing.Linear).Tween("alpha", 0);
		iTween.PunchScale(this.gameObject, new Vector3(30, 30f, 0), 0.6f);
		yield return new WaitForSeconds(0.7f);
		Destroy(this.gameObject);
	}

	void Update () {
		if ((gManager.hasLaunchedOnce == true) && (gManager.hasCanceledOnce == false))
		{
			otThis.position = OT.view.mouseWorldPosition + offset;
		}
		// Until the player has launched once, the hint stays hidden.
		if (gManager.hasLaunchedOnce == false)
		{
			if (otThis.visible == true)
			{
				otThis.visible = false;
			}
		}
		else
		{
			if ((gManager.hasCanceledOnce == false))
			{
				if (gManager.Player.isMouseDownHandle == true)
				{
					// The hold timer counts down only while the handle is held. Releasing resets
					// it to 0.5, so each new hold must last the full half second.
					beforeLaunch -= Time.deltaTime;
					if (otThis.visible == false && beforeLaunch<0)
					{
						otThis.visible = true;
						new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", Vector2.zero, otThis.size);
					}
				}
				else
				{
					beforeLaunch = 0.5f;
				}
				if ((gManager.Player.isMouseDownHandle == false) && (gManager.hasCanceledOnce == false) && otThis.visible == true)
				{
					otThis.visible = false;
				}
			}
			else
			{
				if (hasDone == false)
				{
					StartCoroutine(anim());
				}
			}
		}
	}
}
