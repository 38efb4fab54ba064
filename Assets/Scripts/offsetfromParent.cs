using UnityEngine;

public class offsetfromParent : MonoBehaviour
{
	public OTSprite parent;
	public Vector3 offset;
	
	public OTSprite otThis;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reapplies offset's x and y every frame, and z is dropped.
		otThis.position = new Vector2(offset.x, offset.y);
	}
}
