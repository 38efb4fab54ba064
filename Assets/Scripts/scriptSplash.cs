using UnityEngine;
using System.Collections;

public class scriptSplash : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		StartCoroutine("SomeCoroutine");
		// Loads build index 1 as soon as Start runs.
		Application.LoadLevel(1);
	}
	
	IEnumerator SomeCoroutine ()
	{
		yield return 0;
	}
	
	
	
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
