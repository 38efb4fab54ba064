using UnityEngine;

public class setRenderQueue : MonoBehaviour
{
	public int queueValue;
	
	// Use this for initialization
	void Start ()
	{
		renderer.material.renderQueue = queueValue;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Reapplied whenever anything else changes the material's queue.
		if(renderer.material.renderQueue != queueValue)
			renderer.material.renderQueue = queueValue;
	}
}
