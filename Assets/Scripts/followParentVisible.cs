/*
 * Copies visibleCheck's visibility onto the renderers of each listed component. It acts only on
 * frames where the visibility changes, so renderer changes made elsewhere in between are left
 * alone.
 */
using UnityEngine;

public class followParentVisible : MonoBehaviour {

	public OTObject visibleCheck;
	private bool prevVisible;
	public Component[] enabling;
	
	// Use this for initialization
	void Start () {
		prevVisible = visibleCheck.visible;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (prevVisible != visibleCheck.visible){
			foreach (Component c in enabling){
				if (visibleCheck.visible){
					c.renderer.enabled = true;
				} else {
					c.renderer.enabled = false;
				}
			}
		}
		prevVisible = visibleCheck.visible;
	}
}
