/*
 * Tutorial hint for the two slide tabs. While the main menu or reset button is clicked, the hint
 * follows that button and grows in. The main menu uses offset as it is, and reset mirrors its x.
 * After release it keeps following for one second, shrinks over 0.6 s and hides once 0.4 s more
 * have passed. When hasLanguetteOnce is set it plays the exit animation. Each new size tween stops
 * the previous one so two never fight over the size.
 */
using UnityEngine;
using System.Collections;

public class tutoLanguette : MonoBehaviour {

	GameManager gManager;
	public OTSprite otThis;
	public Vector2 offset;
	Vector2 curOffset;

	public AudioSource completSound;
	
	btnSliderMainmenu sliderMenu;
	btnSliderReset sliderReset;
	Transform toFollow;
	float timeBeforeHide;
	OTTween curTween;
	Vector2 startSize;

	bool isStarted = false;

	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if (gManager.hasLanguetteOnce)
		{
			Destroy(this.gameObject);
		}
		// The authored size is kept so each grow-in returns to it, even after a shrink tween has
		// left the sprite tiny.
		startSize = otThis.size;
		sliderMenu = GameObject.Find("btnMainmenu").GetComponent<btnSliderMainmenu>();
		sliderReset = GameObject.Find("btnReset").GetComponent<btnSliderReset>();
	}

	IEnumerator anim()
	{
		// Set before the first yield, so the next frame does not start anim again.
		isStarted = true;
		completSound.Play();
		new OTTween(otThis, 0.7f, OTEasing.QuadOut).Tween("position", new Vector2(otThis.position.x, otThis.position.y - 150)).Tween("rotation", otThis.rotation + 50);
		new OTTween(otThis, 0.7f, OTEasing.Linear).Tween("alpha", 0);
		iTween.PunchScale(this.gameObject, new Vector3(30, 30f, 0), 0.6f);
		yield return new WaitForSeconds(0.7f);
		Destroy(this.gameObject);
	}

	void Update () {
		
		if (gManager.hasLanguetteOnce == false)
		{
			if (sliderMenu.clickedOn == true)
			{
				// The main menu is checked first, so it wins if both buttons report a click.
				toFollow = sliderMenu.transform;
				timeBeforeHide = 1;
				if (otThis.visible == false)
				{
					otThis.visible = true;
					if (curTween != null)
					{
						curTween.Stop();
					}
					// Grows from 0.01 rather than zero, back to the size recorded at Start.
					curTween = new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", new Vector2(0.01f, 0.01f), startSize);
				}
				curOffset = offset;
			}
			else if (sliderReset.clickedOn == true)
			{
				toFollow = sliderReset.transform;
				timeBeforeHide = 1;
				if (otThis.visible == false)
				{
					otThis.visible = true;
					if (curTween != null)
					{
						curTween.Stop();
					}
					curTween = new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", new Vector2(0.01f, 0.01f), startSize);
				}
				// Mirrors the x offset for the reset button, so the hint sits on the other side of
				// it.
				curOffset = new Vector2(-offset.x, offset.y);
			}	
			else
			{
				if (timeBeforeHide > 0)
				{
					otThis.position = new Vector2(toFollow.position.x + curOffset.x, toFollow.position.y + curOffset.y);
					timeBeforeHide -= Time.deltaTime;
					// When the one-second follow ends, the shrink starts. Example: release at 0 s,
					// shrink at 1 s, hidden at 1.4 s.
					if (timeBeforeHide <= 0)
					{
						if (curTween != null)
						{
							curTween.Stop();
						}
						curTween = new OTTween(otThis, 0.6f, OTEasing.ExpoOut).Tween("size", otThis.size, new Vector2(0.01f, 0.01f));
					}
				}
				else
				{
					timeBeforeHide -= Time.deltaTime;
					// timeBeforeHide keeps falling below zero, and the hint hides 0.4 s after the
					// shrink began.
					if (timeBeforeHide < -0.4f)
					{
						otThis.visible = false;
					}
					
				}
			}
			// toFollow stays null until the first click, and this check keeps the follow step from
			// reading it before then.
			if (toFollow != null)
			{
				otThis.position = new Vector2(toFollow.position.x + curOffset.x, toFollow.position.y + curOffset.y);
			}
		}
		else
		{
			if (isStarted == false)
			{
				StartCoroutine(anim());
			}
		}
	}
}
