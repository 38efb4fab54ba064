/*
 * Turns a passable wall solid after a moving actor has gone through it. It stops being a trigger,
 * plays its animation and opening sound, and when the animation ends it switches to layer 10 and
 * shakes the camera. hasEnded makes that last step happen only once.
 */
using UnityEngine;

public class switchingWall : MonoBehaviour {

	public OTAnimatingSprite OTThis;
	public OTSprite under;

	public bool hasEnded = false;
	public bool started = false;

	public AudioClip open;
	public AudioClip clang;

	public AudioSource eff;

	void Start () 
	{
	}

	void OnTriggerExit (Collider c)
	{
		if (c.collider.tag == "Actor" && c.collider.gameObject.GetComponent<Actors>().stopped == false)
		{
			collider.isTrigger = false;
			OTThis.Play("anim");
			started = true;
			eff.clip = open;
			eff.Play();
		}
	}
	
	void Update () 
	{
		if (started == true && hasEnded == false && OTThis.isPlaying == false)
		{
			hasEnded = true;
			this.gameObject.layer = 10;
			OT.view.camera.GetComponent<cameraEffect>().shakeSlap(0.1f, 0.8f);
		}
	}
}
