/*
 * A star pickup. Until it is collected it can bob between its start and start plus direction, only
 * in scene1, and it randomly plays a short animation. Touching an Actor adds one to the puzzle's
 * star count and flies the star to the money loot point, where it hides behind a particle burst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class collectible : MonoBehaviour {
	public Vector2 direction;
	Vector2 startPos;
	float timeReaction = 1;
	GameManager gManager;
	bool collected, done;
	
	public OTAnimatingSprite otThis;
	OTTween tween;
	public AudioSource sound;
	float curTime;
	public ParticleSystem catchPart, lootPart;
	void Start() {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		checkMove();
	}
	
	/// <summary>
	/// iTween's oncomplete calls this from Collect once the flight to the loot point ends.
	/// </summary>
	void loot() {
		this.renderer.enabled = false;
		this.collider.enabled = false;
		lootPart.Simulate(0.005f, true);
		lootPart.Play();
	}
	
	public void checkMove() {
		if(direction != Vector2.zero) {
			startPos = otThis.position;
			StartCoroutine(move());
		}
	}
	
	void OnDestroy() {
		Destroy(catchPart);
	}
	
	IEnumerator move() {
		if(Application.loadedLevelName == "scene1") {
			while(!collected) {
				// Moves at 100 units per second toward the far end until within 1 unit of it, then
				// back to the start, and pauses 0.1 s after each round trip. The collected check
				// stops it mid-leg.
				while(Vector2.Distance(otThis.position, startPos+direction) >= 1 && !collected) {
					otThis.position = Vector2.MoveTowards(otThis.position, startPos+direction, 100*Time.deltaTime);
					yield return new WaitForEndOfFrame();
				}
				while(Vector2.Distance(otThis.position, startPos) >= 1 && !collected) {
					otThis.position = Vector2.MoveTowards(otThis.position, startPos, 100*Time.deltaTime);
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	public void OnTriggerEnter(Collider c) {
		if(c.gameObject.tag == "Actor") {
			Collect();
		}
	}
	
	public void OnBecameInvisible() {
		if(done) {
			this.renderer.enabled = false;
			otThis.visible = false;
		}
	}
	
	public void Collect() {
		// done turns a second trigger or call into a no-op, so each star is counted once.
		if(!done) {
			catchPart.Simulate(0.005f, true);
			catchPart.Play();
			if(gManager.playSFX) sound.Play();
			
			
			gManager.pManager.Puzzles.collectedStars++;

			
			iTween.MoveTo(this.gameObject, iTween.Hash("time", 0.4f, "position", gManager.moneyLootPosition.position, "easetype", iTween.EaseType.easeInExpo,
													   "oncomplete", "loot"));
			done = true;
			collected = true;
		}					  
	}	

	void goBack() {
	}

	void Update() {
		if(done) otThis.rotation += 120*Time.deltaTime;
		if(!otThis.isPlaying && otThis._frameIndex != 7) {
			otThis.frameIndex = 17;
		}
		// Every 0.4 s there is a 20% chance to play anim; after a play, the next roll waits
		// timeReaction*2, which is 2 s by default.
		if(curTime <= 0) {
			if(Random.value < 0.2f) {
				otThis.PlayOnce("anim");
				curTime = timeReaction * 2;
			} else {
				curTime = 0.4f;
			}
		} else {
			curTime -= Time.deltaTime;
		}
	}
}
