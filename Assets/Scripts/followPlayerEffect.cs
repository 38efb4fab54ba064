using UnityEngine;

public class followPlayerEffect : MonoBehaviour {

	public OTSprite otActor;
	public OTSprite otThis;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Removes this effect once the actor is destroyed.
		if (otActor == null){
			Destroy(this.gameObject);
			return;
		}
		otThis.RotateTowards(Vector2.zero);	
		otThis.transform.position = otActor.transform.position;
		// Depth and size are set again every frame, so edits elsewhere do not last.
		otThis.depth = -30;
		otThis.size = otActor.size;
	}
}
