/*
 * Shakes the camera: shakeSlap tilts the Orthello view by a random angle between min and max, in
 * either direction at even odds, and bounces it back to 0 over 0.2 s. shakeSlapTimed jitters this
 * object's position through iTween.
 */
using UnityEngine;

public class cameraEffect : MonoBehaviour {
	float valueR;
	
	void Start() {
	}
	
	public void shakeSlap(float min, float max) {
		valueR = Random.Range(min,max);
		if(Random.value > 0.5f) {
			new OTTween(OT.view, 0.2f, OTEasing.BounceInOut).Tween("rotation", valueR, 0f);
		} else {
			new OTTween(OT.view, 0.2f, OTEasing.BounceInOut).Tween("rotation", -valueR, 0f);
		}
	}
	
	public void shakeSlapTimed(float min, float max, float _time) {
		iTween.ShakePosition(this.gameObject, new Vector3(Random.Range(min, max), Random.Range(min, max), 0), _time);
	}
	
	void Update() {
		
	}
}
