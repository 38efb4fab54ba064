/*
 * When an object tagged Actor hits this unpressed button, it sets the player's gravity from the
 * direction flags, records itself as curBtnGrave, zeroes curBounce and shows the previous sprite
 * frame. checkStillActiveBtn then polls every 0.8 seconds until the player holds another button,
 * and afterwards restores the frame and lets the button be pressed again.
 */
using UnityEngine;
using System.Collections;

public class btnGrave : MonoBehaviour {
	
	public bool Up;
	public bool Down;
	public bool Left;
	public bool Right;
	
	public OTSprite otThis;
	
	public bool isClicked;
	
	GameManager manager;
	
	public float gravForce;
	
	public AudioSource son;
	
	void OnCollisionEnter(Collision c){
		if(c.gameObject.tag == "Actor" && !isClicked){
			if(manager.hasGravityOnce == false){
				manager.HasDoneTutorial("hasGravity");
				manager.hasGravityOnce = true;
			}
			son.Play();
			manager.Player.curGrav = getGrave();
			manager.Player.curBtnGrave = this;
			manager.Player.curBounce = 0;
			isClicked = true;
			otThis.frameIndex--;
			StartCoroutine(checkStillActiveBtn());
		}
		
	}
	
	IEnumerator checkStillActiveBtn(){
		while(manager.Player.curBtnGrave == this){yield return new WaitForSeconds(0.8f);}
		otThis.frameIndex++;
		isClicked = false;
	}
	
	
	
	
	
	// Use this for initialization
	void Start () {
		manager = GameObject.Find("OT").GetComponent<GameManager>();
	}
	
	/// <summary>
	/// Up beats Down and Left beats Right: Up with Right and a gravForce of 9 gives (9, 9), and no
	/// flag gives zero.
	/// </summary>
	Vector2 getGrave(){
		Vector2 returnV = Vector2.zero;
		if(Up == true){
			returnV.y = gravForce;
		}else if(Down == true){
			returnV.y = -gravForce;
		}
		if(Left == true){
			returnV.x = -gravForce;
		}else if(Right == true){
			returnV.x = gravForce;
		}
		return returnV;
	}
}
