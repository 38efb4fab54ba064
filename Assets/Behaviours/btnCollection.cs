/*
 * Waits until this button's renderer is enabled, then asks tManager.hasNew once. While the button
 * stays visible, it punches itself and its new-item icon every 1.2 seconds if something is new.
 * Once hidden, it hides the icon and restarts, so the query runs again on the next display.
 */
using UnityEngine;
using System.Collections;

public class btnCollection : MonoBehaviour {

	public GameManager gMan;
	bool hasNew;
	public GameObject iconNew;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(behaveUpdate());
	}
	
	IEnumerator behaveUpdate(){
		while(renderer.enabled == false){yield return new WaitForSeconds(0.2f);}
		hasNew = gMan.tManager.hasNew();
		if(hasNew == true){
			iconNew.renderer.enabled = true;
		}else{
			iconNew.renderer.enabled = false;
		}
		while(renderer.enabled == true){
			if(hasNew == true){
				iTween.PunchScale(iconNew,new Vector3(Random.Range(0f,0.05f),Random.Range(0f,0.05f),0f),0.5f);
				iTween.PunchScale(gameObject,new Vector3(Random.Range(0f,0.05f),Random.Range(0f,0.05f),0f),0.5f);
			}
		yield return new WaitForSeconds(1.2f);
		}
		iconNew.renderer.enabled = false;
		StartCoroutine(behaveUpdate());
	}
	
	void LateUpdate(){
		if(hasNew == true){
			iconNew.renderer.enabled = renderer.enabled;
		}
	}
}
