using UnityEngine;

public class btnLaser : MonoBehaviour {
	
	public laserDoor curDoor;
	
	public bool pushed;
	
	public Texture2D pushedTexture;
	
	public OTSprite otThis;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision c){
		if(c.collider.tag == "Actor" && pushed == false){
			// The pushed flag and the switch to a trigger make each button count only once toward
			// numPushed.
			pushed = true;
			curDoor.numPushed++;
			collider.isTrigger = true;
			otThis.image = pushedTexture;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
