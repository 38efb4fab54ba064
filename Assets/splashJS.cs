/*
 * Unity component with an Inspector-editable time value defaulting to 1; its methods have empty
 * bodies.
 */
using UnityEngine;

[System.Serializable]
public class splashJS : MonoBehaviour
{
	public float time = 1;
	
	public void Start()
	{
	
	}
	
	public void Update () 
	{
		
	}
	
	public void Main()
	{
		
	}
}
