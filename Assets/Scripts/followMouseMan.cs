using UnityEngine;

public class followMouseMan : MonoBehaviour 
{
	public OTObject otThis;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Snaps the object to the mouse's world position every frame.
		otThis.position = OT.view.mouseWorldPosition;
	}
}
