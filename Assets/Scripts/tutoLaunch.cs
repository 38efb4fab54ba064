/*
 * Runs the launch hint, a sprite that follows the mouse by offset until gManager.hasLaunchedOnce
 * is set. It stays hidden until the throw tutorial is done. After that it pops in only once the
 * handle has been held for half a second. A completed launch records the tutorial and plays the
 * fly-away animation before the object destroys itself.
 */
using UnityEngine;
using System.Collections;

//this script controls the tutorial for launch
public class tutoLaunch : MonoBehaviour {
	
	private GameManager gManager;
	
	public OTSprite otThis;
	
	public Vector2 offset;
	public AudioSource completSound;
	
	private float beforeLaunch = 0.5f;
	private Vector2 fullSize;
	
	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		// Captured before any tween runs, so the pop-in can grow from zero back to the designed
		// size.
		fullSize = otThis.size;
		if(gManager.hasLaunchedOnce) {
			Destroy(gameObject);
		}
	}
	
	IEnumerator anim() {
		completSound.Play();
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
		
		if(!gManager.hasLaunchedOnce)		otThis.position = OT.view.mouseWorldPosition+offset;
		
		if(!gManager.hasThrownOnce && !gManager.hasLaunchedOnce) {
			
			if(otThis.visible == true) otThis.visible = false;
			
		} else {
			
			if(!gManager.hasLaunchedOnce) {
				
				// Releasing the handle resets the half-second delay, so each press must be held
				// again before the hint appears.
				if( gManager.Player.isMouseDownHandle ) {
					beforeLaunch -= Time.deltaTime;
					if(otThis.visible == false && beforeLaunch < 0) {
						
						otThis.visible = true;
						
						new OTTween(otThis, 0.8f, OTEasing.ElasticOut)
							.Tween("size", Vector2.zero, fullSize);
					}
					
				} else beforeLaunch = 0.5f;
				
				
				if(gManager.hasThrownOnce && !gManager.Player.stopped && !gManager.hasLaunchedOnce) {
					gManager.HasDoneTutorial("hasLaunched");
					gManager.hasLaunchedOnce = true;
					StartCoroutine(anim());
				}
				
				if(!gManager.Player.isMouseDownHandle && !gManager.hasLaunchedOnce && otThis.visible == true) otThis.visible = false;
				
			}
			
			
		}
	}
}
