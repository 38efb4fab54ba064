/*
 * Puts the sprite at one of two inspector-set start points, picked at random, and mirrors it
 * horizontally for the left-side start. It then multiplies the linked dependOffsetManager's factor
 * by a random ratio between 0.6 and 0.8. Update does nothing.
 */
using UnityEngine;

public class behaviorZeppelin : MonoBehaviour {
	
	bool goingRight;
	
	public Vector2 goignRightStart;
	public Vector2 goignLeftStart;
	
	public OTSprite otThis;
	
	float ratio;
	
	public float speed;
	
	public dependOffsetManager otDepend;
	
	void Start(){
		if(Mathf.RoundToInt(Random.Range(-0.49f,100.49f)) > 50){
			goingRight = true;
			otThis.transform.position = new Vector3(goignRightStart.x,goignRightStart.y,otThis.transform.position.z);
		}else{
			goingRight = false;
			otThis.flipHorizontal = true;
			otThis.transform.position = new Vector3(goignLeftStart.x,goignLeftStart.y,otThis.transform.position.z);
		}
		ratio = Random.Range(0.8f,0.6f);
		
		otDepend.factor *= ratio;
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
