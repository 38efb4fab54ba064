using UnityEngine;

public class liquid : MonoBehaviour {
	
	private Actors ac;
	private bool slow;

	void Start () {
	}

	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Actor") {
			ac = c.gameObject.GetComponent<Actors>();
			slow = true;
		}
	}
	
	void OnTriggerExit(Collider c){
		if (c.gameObject.tag == "Actor") {
			slow = false;
		}
	}
	
	void Update () {
		if (slow){
			ac.rigidbody.velocity /= 1.025f;
		}
	}
}
