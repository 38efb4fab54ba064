using UnityEngine;

public class forcePos : MonoBehaviour {

	public Vector2 pos;
	public OTSprite otThis;
	public bool canCheck;
	
	// Use this for initialization
	void Start () {
	
	}

	public void startCheck (Vector2 _pos) {
		pos = _pos;
		canCheck = true;	
	}
	
	// Update is called once per frame
	void Update () {
		// Does nothing until startCheck. Then writes pos until it reads back equal, and removes
		// itself.
		if (this.canCheck){
			if (otThis.position != pos){
				otThis.position = pos;
			} else {
				Destroy(this);
			}
		}
	}
}
