using UnityEngine;

public class graphicDependsRot : MonoBehaviour {

	public int [] possibles;
	public float factor;
	public OTSprite otThis;

	// Use this for initialization
	void Start () {
	
	}

	public void checkChange () {
		// For example, factor 90 and rotation 180 give possibles[2], then rotation resets to 0. A
		// negative angle or one past the table throws.
		if ((Mathf.RoundToInt(otThis.rotation))%factor == 0){
			otThis.frameIndex = possibles[Mathf.RoundToInt(Mathf.RoundToInt(otThis.rotation)/factor)];
			otThis.rotation = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
