/*
 * Points the Mover hint at the Mover piece nearest the player's actor and pops it in beside that
 * piece after three seconds. Completion comes from gManager.hasMoverOnce, which this class only
 * reads; hasDone makes sure anim starts just once.
 */
using UnityEngine;
using System.Collections;

//this script controls the tutorial for the Mover
public class tutoMover : MonoBehaviour {
	
	private GameManager gManager;
	
	private OTSprite mover;
	
	private float timeBefore = 3;
	
	public OTSprite otThis;
	
	public Vector2 offset;
	
	public AudioSource completSound;
	
	private bool hasDone;
	
	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if(gManager.hasMoverOnce) {

			Destroy(gameObject);
		}
		// Keeps whichever object whose name starts with "Mover" lies closest to the player's
		// actor. Every name in prefabDest needs at least five characters, since Substring(0,5)
		// throws on shorter ones.
		foreach(GameObject obj in gManager.pManager.Puzzles.prefabDest) {
			
			if(obj.name.Substring(0,5) == "Mover") {

				if(mover == null) {
					mover = obj.GetComponent<OTSprite>();
				} else {
					if(Vector2.Distance(gManager.Player.otActor.position, mover.position) > Vector2.Distance(gManager.Player.otActor.position, obj.GetComponent<OTSprite>().position)) {
						mover = obj.GetComponent<OTSprite>();
					}
				}
			}
		}
		otThis.visible = false;
		
	}
	
	
	IEnumerator anim() {
		completSound.Play();
		new OTTween(otThis, 0.7f, OTEasing.QuadOut)
			.Tween("position", new Vector2(
				otThis.position.x,
				otThis.position.y-300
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
		
		if(timeBefore > 0) {
			
			timeBefore -= Time.deltaTime;
			// True only on the frame the countdown crosses zero, so the pop-in tween starts once.
			if(timeBefore <= 0) {
				otThis.visible = true;
			
				new OTTween(otThis, 0.8f, OTEasing.ElasticOut)
					.Tween("size", Vector2.zero, otThis.size);
			}
		}
		if(!gManager.hasMoverOnce) otThis.position = mover.position+offset;
		
		if(gManager.hasMoverOnce && !hasDone) {
			hasDone = true;
			StartCoroutine(anim());
		}
	}
}
