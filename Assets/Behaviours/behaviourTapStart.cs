/*
 * Fades the sprite in and out after a short delay until the GameManager reports it has left the
 * title screen. Then it plays a sound, spins, fades and punches the sprite, and destroys its
 * object. toVisible and toInvisible start each other, and both stop once hasClicked is set.
 */
using UnityEngine;
using System.Collections;

public class behaviourTapStart : MonoBehaviour {

public OTSprite otThis;

public bool hasClicked;
	
public AudioSource completSound;

public GameManager gManager;
	
/// <summary>
/// Seconds counted down in Update before the first fade-in starts.
/// </summary>
private float timeBeforeShow = 0.8f;
	
	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
	}
	
	IEnumerator anim(){
		completSound.Play();
		 new OTTween(otThis,0.7f,OTEasing.QuadOut).Tween("rotation",otThis.rotation+50f);
		new OTTween(otThis,0.7f,OTEasing.Linear).Tween("alpha",0f);
		iTween.PunchScale(gameObject,new Vector3(1f,1f,0f),0.6f);
		yield return new WaitForSeconds(0.7f);
		Destroy(gameObject);
	}
	
	IEnumerator toVisible(){
		while(otThis.alpha < 0.8f && !hasClicked){
			otThis.alpha = iTween.FloatUpdate(otThis.alpha,1f,1f);
			yield return new WaitForEndOfFrame();
		}
		if(!hasClicked){
			StartCoroutine(toInvisible());
		}
	}
	
	IEnumerator toInvisible(){
		while(otThis.alpha > 0.2f && !hasClicked){
			otThis.alpha = iTween.FloatUpdate(otThis.alpha,0f,1f);
			yield return new WaitForEndOfFrame();
		}
		if(!hasClicked){
			StartCoroutine(toVisible());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(timeBeforeShow > 0f){
			timeBeforeShow -= Time.deltaTime;
			if(timeBeforeShow <= 0f){
				StartCoroutine(toVisible());
			}
		}
		// hasClicked is set before anim starts, so the exit animation runs once and the fade loops
		// end.
		if(gManager.onTitleScreen == false && hasClicked == false){
			hasClicked = true;
			StartCoroutine(anim());
		}
	}
}
