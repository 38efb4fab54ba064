using UnityEngine;

public class invisible : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each press of N toggles this object's renderer on or off.
		if (Input.GetKeyDown(KeyCode.N))
		{
			if (renderer.enabled == true)
			{
				renderer.enabled = false;
			}
			else if (renderer.enabled == false)
			{
				renderer.enabled = true;
			}
		}
	}
}
