/*
 * Tracks which actor occupies a trigger zone and shows it through the zone sprite's frame name:
 * startName plus "_p" while a stopped actor holds the zone, plus "_x" while a moving actor crosses
 * an empty zone, and plain startName (or "_LOCKED" for an end zone with no stars yet) once the
 * occupant leaves. An actor that enters while moving is kept in unstoppedPlayer, and Update
 * promotes it to player once it stops. A player that starts moving again is demoted the same way.
 * End zones also read the collected star count from GameManager each frame and unlock when it
 * first reaches one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class zone : MonoBehaviour {
	public Actors player;
	public Actors unstoppedPlayer;
	public bool end;
	private GameManager gManager;
	public OTSprite otThis;
	private int prevNumStar;
	public string startName;
	Tweener tweener;
	void Start () {
	   // The GameManager is found through the object named "OT"; BadClick and the end-zone branch
	   // of Update read star counts through it.
	   gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if(player != null) {
			setActive();
		}
	}
	
	public void setPlayer(Actors _player) {
		player = _player;
		setActive();
	}
	
	public void setActive() {
		otThis.frameName = startName + "_p";
	}
	
	public void setUnactive() {
		otThis.frameName = startName;
	}
	
	void OnTriggerEnter(Collider c) {
		if(c.gameObject.tag == "Actor") {
			unstoppedPlayer = c.gameObject.GetComponent<Actors>();
			if(unstoppedPlayer.stopped) {
				player = unstoppedPlayer;
			}
			// The actor's curZone is set even while it is still moving, before this zone has taken
			// it as player.
			unstoppedPlayer.curZone = this;
			// This reduces to !end || prevNumStar >= 1, so a locked end zone never shows the "_x"
			// frame.
			if((end && prevNumStar >= 1) || !end) {
				if(player == null) {
					otThis.frameName = startName + "_x";
				}
			}
		}
	}
	
	void OnTriggerExit(Collider c) {
		// Only an empty zone or the zone's own player leaving resets it; another actor passing
		// through a held zone leaves it untouched.
		if(c.gameObject.tag == "Actor" && (player == null || player.gameObject == c.gameObject)) {
			if(end) {
				if(prevNumStar == 0) {
					otThis.frameName = startName + "_LOCKED";
				} else {
					otThis.frameName = startName;
				}
			} else {
				otThis.frameName = startName;
			}
			if(player != null) {
				player = null;
			}
			if(unstoppedPlayer != null) {
				unstoppedPlayer = null;
			}
		}
	}
	
	IEnumerator badClickAnim() {
		yield return new WaitForSeconds(0.5F);
	}
	
	public void BadClick() {
		if(!end) {
			StartCoroutine(badClickAnim());
		} else if(gManager.pManager.Puzzles.collectedStars > 0) {
			StartCoroutine(badClickAnim());
		}
	}
	
	void Update () {
		if(player != null && !player.stopped) {
			unstoppedPlayer = player;
			player = null;
			setUnactive();
			iTween.PunchScale(gameObject, new Vector3(-5, -5, 0), 0.5F);
		}
		if(end) {
			// An end zone with an empty startName takes its base name once from the current frame
			// name, then shows the locked frame.
			if(startName == string.Empty  && otThis.frameName != null && otThis.spriteContainer != null) {
				startName = otThis.frameName;
				otThis.frameIndex = otThis.spriteContainer.GetFrameIndex(startName + "_LOCKED");
			}
			// Unlocks only on the frame the count changes to exactly 1: going from 0 to 1 punches
			// the sprite and restores the base frame, while 1 to 2 does nothing.
			if(prevNumStar != gManager.pManager.Puzzles.collectedStars && gManager.pManager.Puzzles.collectedStars == 1) {
				iTween.PunchScale(gameObject, new Vector3(50, 50, 0), 1F);
				otThis.frameIndex = otThis.spriteContainer.GetFrameIndex(startName);
			}
			prevNumStar = gManager.pManager.Puzzles.collectedStars;
		}
		// A moving actor that entered earlier becomes the player once it has stopped inside the
		// zone.
		if(unstoppedPlayer != null && player == null && unstoppedPlayer.stopped) {
			player = unstoppedPlayer;
			setActive();
			unstoppedPlayer = null;
			iTween.PunchScale(gameObject, new Vector3(5, 5, 0), 0.5F);
		}
	}
}
