/*
 * Makes its own collider solid after an object tagged Puck leaves the trigger.
 */
using UnityEngine;

public class triggerToCollider : MonoBehaviour {

	void Start () {
	
	}

	void OnTriggerExit(Collider c)
	{
		if (c.gameObject.tag == "Puck")
		{
			collider.isTrigger = false;
		}
	}
	
	void Update () {
	
	}
}
