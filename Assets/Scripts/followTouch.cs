using UnityEngine;

public class followTouch : MonoBehaviour {

	public OTObject ot;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Shown at the cursor's screen position only while the left button is held.
		if (Input.GetMouseButton(0)){
			ot.visible = true;
			ot.position = Input.mousePosition;
		} else {
			ot.visible = false;
		}
	}
}
