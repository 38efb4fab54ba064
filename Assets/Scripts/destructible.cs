/*
 * A breakable obstacle. When an Actor hits it while the player is not stopped, it plays a sound
 * and particles at the contact point, shakes the camera, hides, and is destroyed a second later.
 * The first break also reports the hasBreakable tutorial, once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class destructible : MonoBehaviour {
	
	public int neededCombo;
	public bool needSlap;
	
	public GameManager gManager;
	
	public float speed;
	OTTween tween;

	public int mur2,mur3,mur4;
	public Vector2 cSize;
	
	public AudioSource breakSound;
	bool hasExploded;
	
	public ParticleSystem expPart;
	void Start() {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
	}
	
	void OnCollisionEnter(Collision col) {
		if(col.gameObject.tag == "Actor" && !gManager.Player.stopped) {
			expPart.transform.position = col.contacts[0].point;
			explode();
		}
	}
	
	public void startObs(int _neededCombo, bool _needSlap, Vector2 _size) {
		neededCombo = _neededCombo;
		needSlap = _needSlap;
		cSize = _size;
		
		// The width, in units of 170, picks the frame: 510 rounds to 3 and advances one frame, and
		// 680 rounds to 4 and advances two. Any other width keeps the frame.
		switch(Mathf.RoundToInt(_size.x/170)) {
			case 2 :
			break;
			
			case 3 :
				gameObject.GetComponent<OTSprite>().frameIndex += 1;
			break;
			
			case 4 :
				gameObject.GetComponent<OTSprite>().frameIndex += 2;
			break;
		}
		gameObject.GetComponent<OTSprite>().size = _size;
		
	}
	
	IEnumerator destroyBreak() {
		yield return new WaitForSeconds(0.1f);
		gManager.camEffect.shakeSlap(0.3f, 1.3f);
		this.renderer.enabled = false;
		this.collider.enabled = false;
		yield return new WaitForSeconds(1.0f);
		Destroy(this.gameObject);
	}
	
	void explode() {
		if(!hasExploded) {
			breakSound.Play();
			expPart.Simulate(0.005f, true);
			expPart.Play();
			StartCoroutine(destroyBreak());
			hasExploded = true;
			if(!gManager.hasBreakableOnce) {
				gManager.HasDoneTutorial("hasBreakable");
				gManager.hasBreakableOnce = true;
			}
		}
	}
	
	void Update() {
		// Reapplies cSize whenever the sprite's size drifts from it.
		if(cSize != gameObject.GetComponent<OTSprite>().size) {
			gameObject.GetComponent<OTSprite>().size = cSize;
		}
	}
}
