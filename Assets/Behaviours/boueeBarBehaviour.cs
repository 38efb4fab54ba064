/*
 * Moves and sways a menu sprite that shows the star count. The thread coroutine follows
 * GameManager.goalOffsetMenu scaled by factor, eases pos.x toward -400 minus that offset, and
 * smooths the transform toward it. Each frame it also derives ratioSpeed from how far the sprite
 * sits from x = -400. ratioSpeed scales both an endless rotation sway, where each HOTween tween's
 * OnComplete starts the opposite one, and a vertical bob made of two coroutines that start each
 * other.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class boueeBarBehaviour : MonoBehaviour {
	
	public Vector3 pos;
	
	public OTSprite otThis;
	
	private GameManager gManager;
	
	private Vector3 offsetWithFact;
	
	private Vector2 prevOffset;
	
	private Transform thisTransform;
	
	public float factor = 1f;
	
	private Vector3 startPos;
	
	private OTTween tween;
	
	private float ratioSpeed;
	
	private float timeMove = 0.5f;
	
	public OTTextSprite numTrophyText;
	
	void Start () {
		thisTransform = transform;
		offsetWithFact = Vector3.zero;
		pos = thisTransform.position;
		startPos = pos;
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		 numTrophyText.text = gManager.curStars.ToString();
		StartCoroutine(thread());
		WobbleRight();
		StartCoroutine(wobbleUp());
	}
	
	void WobbleRight(){
		// The int overload of Random.Range gives 0 to 7; with ratioSpeed 0.5, a roll of 4 turns
		// the sprite to 182 degrees.
		float val = Mathf.RoundToInt(Random.Range(0,8));
		val = 180+(val*ratioSpeed);
		HOTween.To(otThis,2f,new TweenParms().Prop("rotation",val).OnComplete(WobbleLeft).Ease(EaseType.Linear));
	}
	
	void WobbleLeft(){
		float val = Mathf.RoundToInt(Random.Range(0,8));
		val = 180-(val*ratioSpeed);
		HOTween.To(otThis,2f,new TweenParms().Prop("rotation",val).OnComplete(WobbleRight).Ease(EaseType.Linear));
	}
	
	IEnumerator wobbleUp(){
		float to = (startPos.y + Random.Range(5,10));
		while(pos.y < to-1){
			pos.y+= (20f*ratioSpeed) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(wobbleDown());
	}
	
		IEnumerator wobbleDown(){
		float to = (startPos.y - Random.Range(5,10));
		while(pos.y > to+1){
			pos.y-= (20f*ratioSpeed) * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(wobbleUp());
	}
	
	
	IEnumerator thread(){
		while(enabled == true){
			
			if(timeMove >= 0f){
				offsetWithFact.x = gManager.goalOffsetMenu.x * factor;
				offsetWithFact.y = gManager.goalOffsetMenu.y * factor;
				
				
				
				
				
				
				if(pos.x+offsetWithFact.x != -400){
				pos.x = iTween.FloatUpdate(pos.x,-400-offsetWithFact.x,0.4f);
				}
				transform.position = Vector3.Lerp(thisTransform.position,pos+offsetWithFact,Time.deltaTime * 6f);
				
				
				
			}else{
				timeMove -= Time.deltaTime;
			}
			
			if(prevOffset != gManager.goalOffsetMenu){
				timeMove = 0.5f;
			}
			// Distance from the rest point divided by 300: at x = -100 this gives 1, and at x =
			// -400 it gives 0, which flattens both sways.
			ratioSpeed = Mathf.Abs(((pos.x+offsetWithFact.x)+400) / 300);
			
			prevOffset = gManager.goalOffsetMenu;
			
			yield return new WaitForEndOfFrame();
			
		}
		
	}
}
