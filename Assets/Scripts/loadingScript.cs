/*
 * Keeps this sprite offset from the door sprite and the token offset from this sprite. The token
 * spins 60 degrees per second while in view, and changeToken picks its frame by name suffix.
 */
using UnityEngine;

public class loadingScript : MonoBehaviour {

	public OTSprite otToken;
	public OTSprite otThis;
	public OTSprite otPorte;
	
	public Vector2 offsetToken;
	public Vector2 offsetThis;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void changeToken (string _new) {
		otToken.frameName = "token_" + _new;
	}
	
	// Update is called once per frame
	void Update () {
		otThis.position = otPorte.position + offsetThis;
		otToken.position = otThis.position + offsetToken;
		if (!otToken.outOfView){
			otToken.rotation += 60*Time.deltaTime;
		}
	}
}
