using UnityEngine;

public class keepOffsetParent : MonoBehaviour {

	public Vector3 startOffset;
	private float timeDo = 1f;
	
	// Use this for initialization
	void Start () {
		startOffset = transform.position - transform.parent.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Re-pins to the start offset from the parent for the first second only, then stops.
		if (timeDo > 0){
			timeDo -= Time.deltaTime;
			transform.position = transform.parent.position + startOffset;
		}
	}
}
