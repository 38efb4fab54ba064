/*
 * Makes an object wobble around where it started, either in scale or in position as effectType
 * chooses.
 */
using UnityEngine;

public class waitAnimation : MonoBehaviour {
	public enum typeEffect {
		scale,
		position
	};
	
	public typeEffect effectType;
	private Vector2 startPos;
	private Vector2 startScale;
	public float effectRate;
	public float effectScale;
	private float curTimeEffect;
	
	// Use this for initialization
	void Start () {

		if(effectType == typeEffect.scale) {
			startScale = gameObject.transform.localScale;
		}
		
		if(effectType == typeEffect.position) {
			startPos = gameObject.transform.position;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(curTimeEffect <= 0) {
			
			if(effectType == typeEffect.scale) {
				
				iTween.ScaleTo(gameObject, new Vector3(
					startScale.x+Random.Range(-effectScale, effectScale), startScale.y+Random.Range(-effectScale, effectScale), 0
				), effectRate);
			}
			
			if(effectType == typeEffect.position) {
			
				iTween.MoveTo(gameObject, new Vector3(
					startPos.x+Random.Range(-effectScale, effectScale), startPos.y+Random.Range(-effectScale, effectScale), 0
				), effectRate);
			}
			
			// Each iTween lasts effectRate seconds, but a new random target within ±effectScale of
			// the start is picked every effectRate/2. With effectRate 2, a fresh tween begins each
			// second, halfway through the previous one.
			curTimeEffect = effectRate/2;
			
		} else {
			curTimeEffect -= Time.deltaTime;
		}
		
	}
}
