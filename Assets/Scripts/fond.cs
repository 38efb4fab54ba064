/*
 * Runs an intro scene in which the view scrolls from startY toward endY. Holding the mouse or a
 * touch scrolls seven times faster and raises the music pitch. The background sprite follows the
 * view. Near the end a prompt fades in, and the first click loads scene 1 after a short punch.
 */
using UnityEngine;
using System.Collections;

public class fond : MonoBehaviour {

	public OTSprite otThis;
	
	public float startY;
	public float endY;
	public float timeBeforeReturn = 1f;
	public bool done;
	
	public AudioSource clickSound;
	public AudioSource musicSource;
	
	public GameObject atlasIpad;
	public GameObject atlasIphone;
	
	public OTSprite otClick;
	
	// Use this for initialization
	void Start () {
		// On a 960-pixel-wide screen, the iPad atlas object is destroyed and the iPhone atlas is
		// created in its place.
		if (Screen.width == 960){
			DestroyImmediate(atlasIpad);
			Instantiate(atlasIphone);
		}
		
		OT.view.position = new Vector2(0,startY);

	}

	private IEnumerator activateClick () {
		clickSound.Play();
		iTween.PunchScale(otClick.gameObject,new Vector3(0.1f,0.2f,0f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(1);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0)){
			OT.view.position = Vector2.MoveTowards(OT.view.position, new Vector2(0,endY), 700*Time.deltaTime);
			musicSource.pitch = iTween.FloatUpdate(musicSource.pitch, 1.2f, 10f);
		} else {
			OT.view.position = Vector2.MoveTowards(OT.view.position, new Vector2(0,endY), 100*Time.deltaTime);
			musicSource.pitch = iTween.FloatUpdate(musicSource.pitch, 1f, 10f);
		}
		otThis.position = new Vector2(OT.view.position.x - 477,OT.view.position.y - 256); 
		// The prompt waits until the view is within 10 units of endY and timeBeforeReturn has run
		// out.
		if (Mathf.Abs(OT.view.position.y - endY) < 10){
			if (timeBeforeReturn > 0){
				timeBeforeReturn -= Time.deltaTime;
			} else {
				otClick.alpha = iTween.FloatUpdate(otClick.alpha,1f, 5f);
				// done stops a second click from starting another coroutine during the half second
				// before the load.
				if (Input.GetMouseButtonDown(0) && !done){
					done = true;
					StartCoroutine(activateClick());
				}
			}

		}
	}
}
