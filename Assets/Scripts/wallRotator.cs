/*
 * Turns a wall sprite back and forth between two orientations with HOTween, reversing direction on
 * each accepted click. Its frame shows the state: startFrame+2 while a tween runs, startFrame
 * while the player is stopped or in a cannon, and startFrame+1 otherwise. leStart tweens to the
 * initial rotation over half a second. Clicked acts only once that tween, or a later one, exists
 * and has completed.
 */
using UnityEngine;
using Holoville.HOTween;

public class wallRotator : MonoBehaviour {
	public int startRot;
	public int endRot;
	Tweener tween;
	public float rotSpeed;
	public OTSprite otThis;
	private int dif;
	private bool onStart = true;
	public AudioSource son;
	private int startFrame;
	private GameManager gManager;
	
	void Start() {
		startFrame = otThis.frameIndex;
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
	}
	
	public void leStart(int _rot) {
		tween = HOTween.To(
			otThis, 0.5f, 
			new TweenParms().
				Prop("rotation", _rot)
		);
	}
	
	public void Clicked() {
		if(tween != null && gManager.Player != null && tween.isComplete) {
			if(gManager.Player.stopped || gManager.Player.inCanon) {
				if(!gManager.hasRotatorOnce) {
					gManager.HasDoneTutorial("hasRotator");
					gManager.hasRotatorOnce = true;
				}
				// The offset startRot - endRot is added and then subtracted relative to the
				// current rotation: with startRot 90 and endRot 0, starting at 0, one click goes
				// to 90 and the next back to 0.
				if(onStart) {
					tween = HOTween.To(
						otThis, 
						rotSpeed, 
						new TweenParms()
						.Prop("rotation", otThis.rotation + (startRot - endRot))
						.Ease(EaseType.EaseInExpo)
					);
					son.Play();
					onStart = false;
				} else {
					tween = HOTween.To(
						otThis, 
						rotSpeed, 
						new TweenParms()
						.Prop("rotation", otThis.rotation - (startRot - endRot))
						.Ease(EaseType.EaseInExpo)
					);
					son.Play();
					onStart = true;
				}
			}
		}
	}
	
	void Update () {
		if(!tween.isComplete) {
			if(otThis.frameIndex != startFrame + 2) {
				otThis.frameIndex = startFrame + 2;
			}
		} else if(gManager.Player.stopped || gManager.Player.inCanon) {
			if(otThis.frameIndex != startFrame) {
				otThis.frameIndex = startFrame;
			}
		} else {
			if(otThis.frameIndex != startFrame + 1) {
				otThis.frameIndex = startFrame + 1;
			}
		}
	}
}
