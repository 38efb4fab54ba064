/*
 * Slows every Actor-tagged object inside this trigger by dividing its velocity by 1.025 each
 * frame, so 10 becomes about 9.76. The damping therefore depends on frame rate. Destroyed actors
 * are removed from the list first.
 */
using UnityEngine;
using System.Collections.Generic;

public class liquid : MonoBehaviour {
	
	private List<Actors> acs = new List<Actors>();

	void Start () {
	}

	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Actor") {
			acs.Add(c.gameObject.GetComponent<Actors>());
		}
	}
	
	void OnTriggerExit(Collider c){
		if (c.gameObject.tag == "Actor") {
			acs.Remove(c.gameObject.GetComponent<Actors>());
		}
	}
	
	void Update () {
		acs.RemoveAll(ac => ac == null);
		foreach (Actors ac in acs){
			ac.rigidbody.velocity /= 1.025f;
		}
	}
}
