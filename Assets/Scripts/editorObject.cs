/*
 * Makes the sprite a trigger on the editor layer at Start. Update then moves it to the canHit
 * layer and keeps its collisionDepth at -500 every frame.
 */
using UnityEngine;

public class editorObject : MonoBehaviour {
	public OTObject otThis;
	public int slot;
	void Start() {
		otThis = GetComponent<OTSprite> ();
		if(otThis == null) otThis= GetComponent<OTAnimatingSprite> ();
		gameObject.layer = LayerMask.NameToLayer("editor");
		otThis._physics = OTObject.Physics.Trigger;
		
	}
	
	void Update() {
		if(gameObject.layer != LayerMask.NameToLayer("canHit")) {
			gameObject.layer = LayerMask.NameToLayer("canHit");
		}
		otThis.collisionDepth = -500;
	}
}
