using UnityEngine;

public class killWithTime : MonoBehaviour {

	public float timeToKill;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A zero or negative time destroys the whole object on the first frame.
		if (timeToKill > 0){
			timeToKill -= Time.deltaTime;	
		} else {
			Destroy(this.gameObject);		
		}
	}
}
