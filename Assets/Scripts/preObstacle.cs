using UnityEngine;

public class preObstacle : MonoBehaviour
{
	public destructible des;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	
	/// <summary>
	/// Trigger entries are received here but trigger no action.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
