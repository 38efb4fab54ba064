/*
 * Applies a parallax offset: each frame the object eases toward its base position pos plus
 * GameManager's goalOffsetMenu scaled by factor. With factor 0.5 and an offset of (100, 40), the
 * target is pos + (50, 20).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class dependOffsetManager : MonoBehaviour {
	public Vector3 pos;
	GameManager gManager;
	public float factor = 1;
	public OTSprite otThis;
	Vector3 offsetWithFact;
	Vector2 prevOffset;
	float timeMove = 0.5f;
	Transform thisTransform;
	void Start() {
		thisTransform = this.transform;
		offsetWithFact = Vector3.zero;
		pos = thisTransform.position;
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		
		offsetWithFact.x = gManager.goalOffsetMenu.x * factor;
		offsetWithFact.y = gManager.goalOffsetMenu.y * factor;
		
		// Placing the object at once avoids an ease-in from its scene position on the first frame.
		// pos stays public so other components can move the base.
		transform.position = pos + offsetWithFact;
		StartCoroutine("thread");
	}
	
	IEnumerator thread() {
		while(enabled) {
			if(timeMove >= 0) {
				offsetWithFact.x = gManager.goalOffsetMenu.x * factor;
				offsetWithFact.y = gManager.goalOffsetMenu.y * factor;
				
				transform.position = iTween.Vector3Update(thisTransform.position, pos + offsetWithFact, 6);
			} else {
				timeMove -= Time.deltaTime;
			}
			if(prevOffset != gManager.goalOffsetMenu) {
				timeMove = 0.5f;
			}
			prevOffset = gManager.goalOffsetMenu;
			yield return new WaitForEndOfFrame();
		}
	}
}
