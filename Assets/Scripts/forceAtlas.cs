using UnityEngine;

public class forceAtlas : MonoBehaviour {

	public OTSprite otThis;
	public string atlas;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Sets the container every frame while it is ready. Removes this script if no container
		// has that name.
		if (OT.ContainerByName(atlas) != null){
			if (OT.ContainerByName(atlas).isReady){
				otThis.spriteContainer = OT.ContainerByName(atlas);
			}
		} else {
			Destroy(this);
		}
	
	}
}
