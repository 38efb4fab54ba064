using UnityEngine;

public class laserDoor : MonoBehaviour {

	public int numPushed;
	public btnLaser [] btns;
	public OTAnimatingSprite otThis;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void destroyLaser () {
		otThis.visible = false;
		collider.enabled = false;
	}
	
	public void destroyMe () {
		foreach (btnLaser b in btns){
			Destroy(b.gameObject);	
		}
		Destroy(this.gameObject);
	}
	// Update is called once per frame
	void Update () {
		// Checked every frame, so destroyLaser runs again while the count stays equal. An empty
		// btns array opens the door at once.
		if (numPushed == btns.Length){
			destroyLaser();
		}
	}
}
