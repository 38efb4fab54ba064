/*
 * Shows the throw hint next to the player's actor once the move tutorial is done, and hides it
 * whenever the player is pressed. The first press on the handle records "hasThrown" and sets
 * hasThrownOnce, which the launch hint waits for. anim then drops and fades this hint before
 * destroying it.
 */
using UnityEngine;
using System.Collections;

//this script controls the tutorial for shoot
public class tutoShot : MonoBehaviour {
	
	private GameManager gManager;
	
	
	public OTSprite otThis;
	
	public Vector2 offset;
	public AudioSource completSound;
	private Vector2 fullSize;
	
	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		fullSize = otThis.size;
		if(gManager.hasThrownOnce) {
			Destroy(gameObject);
		}
	}
	
	IEnumerator anim() {
		new OTTween(otThis, 0.7f, OTEasing.QuadOut)
			.Tween("position", new Vector2(
				otThis.position.x,
				otThis.position.y-150
			))
			.Tween("rotation", otThis.rotation+50);
		new OTTween(otThis, 0.7f, OTEasing.Linear)
			.Tween("alpha", 0f);
		
		iTween.PunchScale(gameObject, new Vector3(30,30,0f), 0.6f);
		
		yield return new WaitForSeconds(0.7f);
		
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!gManager.hasMovedOnce || gManager.Player.isMouseDownOn) {
			
			if(otThis.visible == true) otThis.visible = false;
			
		} else {
			
			// Each time the hint becomes visible again it regrows from zero to fullSize, so
			// pressing and releasing the player replays the pop-in.
			if(otThis.visible == false) {
				
				otThis.visible = true;
				
				new OTTween(otThis, 0.8f, OTEasing.ElasticOut)
					.Tween("size", Vector2.zero, fullSize);
			}
			
			otThis.position = gManager.Player.otActor.position+offset;
		}
		
		if(gManager.Player.isMouseDownHandle && !gManager.hasThrownOnce) {
			
			completSound.Play();
			
			gManager.HasDoneTutorial("hasThrown");
			gManager.hasThrownOnce = true;
			StartCoroutine(anim());
		}
	}
}
