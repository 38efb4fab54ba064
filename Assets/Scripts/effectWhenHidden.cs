/*
 * Plays an exit effect on a sprite when Hide is called. An optional punch, sprite animation, scale
 * tween and move tween all start together. A timer of the same length then destroys the object or
 * hides it. StopEffect cancels the timer and the move tween.
 */
using UnityEngine;

public class effectWhenHidden : MonoBehaviour {

	public string anim = string.Empty;
	public float punchScale;
	public float time = 1f;
	private float curTime;

	public bool started;
	public Vector2 moveTo;
	public Vector3 scaleTo;

	public bool changeScale;
	public bool move;
	public bool killAfter = true;
	public bool hideAfter = true;

	private Holoville.HOTween.Tweener theTween;

	public effectWhenActivated activationEffect;
	
	void Start () {
		theTween = null;
		// Start replaces any inspector-assigned activationEffect with the one on this object, so
		// Hide stops the local entry effect.
		activationEffect = GetComponent<effectWhenActivated>();
	}

	public void Hide () {
		
		if (activationEffect != null ){
			activationEffect.stopEffect();
		}
		
		if (punchScale != 0){
			iTween.PunchScale(gameObject, new Vector3(punchScale, punchScale, 0), 1);
		}

		if (anim != string.Empty){
			gameObject.GetComponent<OTAnimatingSprite>().Play(anim);
		}
		
		if (changeScale){
			Holoville.HOTween.HOTween.To(transform, time, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(scaleTo.x, scaleTo.y, 0)).Ease(Holoville.HOTween.EaseType.EaseInBack));
		}
		curTime = time;
		started = true;
		// Only the move tween is stored, so StopEffect can kill only this one; the scale tween
		// started above keeps running.
		if (move) theTween = Holoville.HOTween.HOTween.To(transform, time, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(moveTo.x, moveTo.y, transform.position.z)));
	}
	
	public void StopEffect () {
		if (started){
			started = false;
			if (theTween != null){
				theTween.Kill();
			}
		}
	}
	
	void FixedUpdate () {
		if (started){
			// When the countdown expires, killAfter takes priority; hideAfter is only checked when
			// the object survives.
			if (curTime > 0){
				curTime -= Time.deltaTime;
			} else {
				started = false;
				if (killAfter){
					Destroy(this.gameObject);
				} else {
					if (hideAfter){
						gameObject.GetComponent<OTObject>().visible = false;	
					}
				}
			}
		}
	}
}
