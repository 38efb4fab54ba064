using UnityEngine;

public class forceRot : MonoBehaviour {

	public OTSprite otThis;
	public float rot;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Writes rot until the exact float compares equal, then removes itself.
		if (otThis.rotation != rot){
			otThis.rotation = rot;
		} else {
			DestroyImmediate(this);	
		}
	}
}
