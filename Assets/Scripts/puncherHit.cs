using UnityEngine;

public class puncherHit : MonoBehaviour
{
	//peut taper
	public bool canHit;
	
	//taper
	public bool hasHit;
	
	public Actors ac = null;
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	//damage ici
	void OnTriggerEnter(Collider c)
	{
		//si perso rentre dans le collider
		if(c.gameObject.tag == "Actor" && canHit == true)
		{
			// Hits register only while canHit is set. puncher applies ac's impulse, then clears
			// hasHit.
			hasHit = true;
			//on recupere le script
			ac = c.gameObject.GetComponent<Actors>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
