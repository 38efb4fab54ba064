/*
 * Shows the wall-toggle hint at the fixed world position offset after three seconds. It watches
 * the switchingWall on the object named "toggle14(Clone)", found once in Start. When that switch
 * reports hasEnded, the tutorial is recorded as "hasToggle" and hasToggleOnce is set. On that same
 * frame, hasDone lets the fly-away anim start a single time.
 */
using UnityEngine;
using System.Collections;

//this script controls the tutorial for toggling wall
public class tutoToggle : MonoBehaviour {
	
	private GameManager gManager;
	
	private OTSprite rotator;
	
	private float timeBefore = 3;
	
	private switchingWall theSwitch;
	
	public OTSprite otThis;
	
	public Vector2 offset;
	
	public AudioSource completSound;
	
	private bool hasDone;
	
	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if(gManager.hasToggleOnce) {

			Destroy(gameObject);
		}
		otThis.visible = false;
		// GameObject.Find returns null when no object has that name, so the scene must contain it
		// or GetComponent throws here.
		theSwitch = GameObject.Find("toggle14(Clone)").GetComponent<switchingWall>();
		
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
			if(timeBefore <= 0) {
				otThis.visible = true;
			
				new OTTween(otThis, 0.8f, OTEasing.ElasticOut)
					.Tween("size", Vector2.zero, otThis.size);
			}
		}
		
		if(theSwitch.hasEnded && !gManager.hasToggleOnce) {
			gManager.HasDoneTutorial("hasToggle");
			gManager.hasToggleOnce = true;
		}

		if(!gManager.hasToggleOnce) otThis.position = offset;
		
		if(gManager.hasToggleOnce && !hasDone) {
			hasDone = true;
			StartCoroutine(anim());
		}
	}
}
