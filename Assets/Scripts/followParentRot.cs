using UnityEngine;

public class followParentRot : MonoBehaviour {

	public float modifier;	
	private Vector3 bop;
	private OTSprite otThis;
	
	// Use this for initialization
	void Start () {
		otThis = GetComponent<OTSprite>();
		
	}
	
	// Update is called once per frame
	void Update () {
		// Needs a parent. Copies the parent's local z angle plus modifier every frame.
		otThis.rotation = this.transform.parent.localRotation.eulerAngles.z + modifier;
		
	}
}
