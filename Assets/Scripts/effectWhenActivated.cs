/*
 * Runs a one-time entrance effect. After delay, starterThread shows the renderer and calls
 * doStart, which can scale, punch, animate, play a sound and place the object. updateThread then
 * eases or snaps the object toward position, taken relative to the view when dependCamera is set.
 * stopEffect ends the effect.
 */
using UnityEngine;
using System.Collections;
public class effectWhenActivated : MonoBehaviour {
	
	public string anim = string.Empty;
	public float punchScale;
	public bool forcePos = true;
	public bool controlVisible = true;
	public bool onStart = true;
	public float time = 1, speed = 5;
	public Vector3 position;
	public bool noCollBefore;
	float timeStarted;
	public Vector2 moveFrom;
	public float delay;
	public bool started;
	public Vector2 sizeFrom, sizeTo;
	bool oneTime;
	Vector2 prevPos;
	dependOffsetManager dOffset;
	public AudioSource soundStart;
	public bool dependCamera;
	public bool finished;
	Vector3 tempVector3;
	Transform thisTransform;
	public effectWhenHidden hiddenEffect;
	void Start() {
		thisTransform = this.transform;
		hiddenEffect = this.GetComponent<effectWhenHidden>();
		dOffset = this.GetComponent<dependOffsetManager>();
		
		if(sizeFrom != sizeTo) {
			thisTransform.localScale = sizeFrom;
		}
		
		if(this.renderer != null) {
			if(controlVisible) this.renderer.enabled = false;
		}
		// Until time seconds after the start, the collider acts as a trigger; updateThread makes
		// it solid again.
		if(noCollBefore) {
			this.collider.isTrigger = true;
			timeStarted = Time.time;
		}
		
		if(sizeFrom != sizeTo) {
			thisTransform.localScale = sizeFrom;
		}

		StartCoroutine("starterThread");
	}
	
	public void assignVector3(float X, float Y, float Z) {
		tempVector3.x = X;
		tempVector3.y = Y;
		tempVector3.z = Z;
	}
	
	public void stopEffect() {
		StopCoroutine("updateThread");
		started = false;
		finished = true;
		
	}
	
	public void doStart() {
		
		if(hiddenEffect != null) {
			hiddenEffect.StopEffect();
		}
		
		if(soundStart != null) {
			soundStart.Play();
		}
		
		if(sizeFrom != sizeTo) {
			assignVector3(sizeTo.x, sizeTo.y,0);
			iTween.ScaleTo(this.gameObject, iTween.Hash("time", 0.5f, "scale", tempVector3, "easetype", iTween.EaseType.spring));
			
		}
		
		// The punch runs only when no sizeFrom-to-sizeTo tween does, so the two iTween scale
		// effects never overlap.
		if(punchScale != 0 && sizeFrom == sizeTo) {
			assignVector3(punchScale,punchScale,0);
			iTween.PunchScale(this.gameObject,
								new Vector3(punchScale,punchScale,0), time);
		}
		
		if(anim != string.Empty) {
			GetComponent<OTAnimatingSprite>().Play(anim);
		}
		
		if(forcePos && !dependCamera) {
			thisTransform.position = position;
		}
		
		if(forcePos && dependCamera) {
			assignVector3(position.x + OT.view.position.x,position.y + OT.view.position.y, position.z);
			thisTransform.position = tempVector3;
		}
		
		// A non-zero moveFrom overrides the forced placement as the starting point.
		if(moveFrom != Vector2.zero) {
			thisTransform.position = moveFrom;
		}
		
		started = true;
		finished = false;
		timeStarted = Time.time;
		StartCoroutine("updateThread");
	}
	
	IEnumerator updateThread() {
		while(started) {
			// dependOffsetManager sets the transform itself each frame, so its base pos is eased
			// instead. With speed 5 at 60 fps, each frame closes about 8% of the remaining gap.
			if(dOffset != null) {
				if(position != Vector3.zero) {
					dOffset.pos = Vector3.Lerp(dOffset.pos, position, speed*Time.deltaTime);
				 	
				}
			} else {
				if(position != Vector3.zero || forcePos) {
					if(!dependCamera) {
						assignVector3(position.x,position.y,thisTransform.position.z);
						thisTransform.position = Vector3.Lerp(thisTransform.position, position, speed*Time.deltaTime);
					}
				}
				
				if(position != Vector3.zero || forcePos) {
					if(dependCamera) {
						assignVector3(position.x + OT.view.position.x,position.y + OT.view.position.y, position.z);
						thisTransform.position = Vector3.Lerp(thisTransform.position, tempVector3, speed*Time.deltaTime);
					}
				}
			}
			// With forcePos and no moveFrom, the object is snapped to position every frame, so the
			// transform easing above only matters when moveFrom is set.
			if(forcePos && moveFrom == Vector2.zero && !dependCamera) {
				assignVector3(position.x,position.y,position.z);
				thisTransform.position = tempVector3;
			}
			if(forcePos && moveFrom == Vector2.zero && dependCamera) {
				assignVector3(position.x + OT.view.position.x,position.y + OT.view.position.y, position.z);
				thisTransform.position = tempVector3;
			}
			// After time seconds the loop ends. finished is set separately, once the object is
			// within 2 units of position in x and y.
			if(timeStarted != -1 && Time.time - timeStarted >= time) {
				if(noCollBefore) this.collider.isTrigger = false;
				timeStarted = -1;
				started = false;
			}
			if(Vector2.Distance(thisTransform.position, position) < 2) {
				finished = true;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator starterThread() {
		while(!finished) {
			// timeStarted is 0 unless noCollBefore set it at Start, so delay counts from game
			// start. With delay 2, the effect fires at Time.time 2, or on the first check if that
			// comes later. oneTime limits this to one automatic start.
			if(Time.time - timeStarted >= delay && !started && !oneTime && onStart) {
				if(this.renderer != null) {
					if(controlVisible) this.renderer.enabled = true;
				}
				doStart();
				oneTime = true;
			}
			yield return new WaitForFixedUpdate();
		}
	}
}
