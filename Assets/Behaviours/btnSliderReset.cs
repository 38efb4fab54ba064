/*
 * A slider that restarts the puzzle. Start converts the fractional inspector positions to pixels
 * and clears the overlay alpha. Each frame, while a player exists, the slider eases to its
 * on-screen spot at a z equal to the sprite depth read in Start, moves aside when the player is
 * near, or hides. After clickOn, dragging right moves it with the mouse, and reaching the +350
 * clamp resets the offset and calls restartPuzzle at once, leaving canPlay unchanged. The overlay
 * alpha follows the drag.
 */
using UnityEngine;

public class btnSliderReset : MonoBehaviour {
	
	Vector2 screenPos;
	Vector2 hiddenPos;
	
	public Vector2 pourScreenPos;
	public Vector2 pourHiddenPos;
	
	
	public GameManager gManager;
	
	
	Vector2 mouseStart;
	public bool clickedOn;
	float curOffsetX;
	
	public float distBeforeHide = 250f;
	
	
	public bool shown;
	
	public Material screenMat;
	
	Color screenColor;
	
	float maxOffset = 350f;
	
	float timeUnclicked;
	
	public int startDepth;
	
	public AudioSource click;
	
	public OTSprite otThis;

	// Use this for initialization
	void Start () {
		startDepth = otThis.depth;
		// Shifted right by 20 pixels per 1024 of screen width, e.g. 40 pixels on a 2048-wide
		// screen.
		screenPos = new Vector2(pourScreenPos.x * Screen.width + 20f * (Screen.width/1024f),pourScreenPos.y*Screen.height);
		hiddenPos = new Vector2(pourHiddenPos.x * Screen.width,pourHiddenPos.y*Screen.height);
		screenColor = screenMat.color;
		screenColor.a = 0f;
		screenMat.color = screenColor;
	}
	
	public void clickOn(){
		if(Time.timeScale != 0){
			mouseStart = Input.mousePosition;
			clickedOn = true;
		}
	}
	// Update is called once per frame
	void Update () {
		if(gManager.Player != null){
			if(!clickedOn){
				if(shown){
					if(renderer.enabled == false){
							renderer.enabled = true;
						}
						if(gManager.canPlay){
							// Within distBeforeHide of the player, the slider heads 70 units left
							// of its spot at the hidden height, covering 30% of the gap per frame.
							if(Vector2.SqrMagnitude(OT.view.camera.ScreenToWorldPoint(screenPos) - gManager.Player.transform.position) < distBeforeHide *  distBeforeHide){
								transform.position = Vector3.Lerp(transform.position,new Vector3(OT.view.camera.ScreenToWorldPoint(screenPos).x+curOffsetX-70f,OT.view.camera.ScreenToWorldPoint(hiddenPos).y,startDepth),0.3f);
							}else{
								transform.position = Vector3.Lerp(transform.position,new Vector3(OT.view.camera.ScreenToWorldPoint(screenPos).x+curOffsetX,OT.view.camera.ScreenToWorldPoint(screenPos).y,startDepth),0.1f);
								curOffsetX = iTween.FloatUpdate(curOffsetX,0f,10f);
							}
						}else{
							transform.position = Vector3.Lerp(transform.position,new Vector3(OT.view.camera.ScreenToWorldPoint(hiddenPos).x+curOffsetX,OT.view.camera.ScreenToWorldPoint(hiddenPos).y,startDepth),0.5f);
						}
						if(timeUnclicked > 0.5f){
							screenColor.a = iTween.FloatUpdate(screenColor.a,0f,10f);
						}else{
							timeUnclicked += Time.deltaTime;
						}
				}else{
					if(renderer.isVisible){
					transform.position = Vector3.Lerp(transform.position,new Vector3(OT.view.camera.ScreenToWorldPoint(hiddenPos).x+curOffsetX,OT.view.camera.ScreenToWorldPoint(hiddenPos).y,startDepth),0.5f);
					}
					screenColor.a = iTween.FloatUpdate(screenColor.a,0f,10f);
				}
			}else{
				if(gManager.canPlay == true){
					transform.position = Vector3.Lerp(transform.position,new Vector3(OT.view.camera.ScreenToWorldPoint(screenPos).x+curOffsetX,OT.view.camera.ScreenToWorldPoint(screenPos).y,startDepth),1f);
			
					if(Input.GetMouseButtonUp(0)){
						clickedOn = false;
					}
					
					// Twice the mouse travel: a 200-pixel drag to the right gives 400, which is
					// clamped to 350; leftward drags are cut to 0 further down.
					curOffsetX = (Input.mousePosition.x-mouseStart.x)*2f;
					if(curOffsetX > maxOffset){
						curOffsetX = maxOffset;
					}
					
					// Only x and y count after the Vector2 conversion: the slider must be within
					// 10 units of its target, with the offset held at the clamp.
					if(Vector2.SqrMagnitude(transform.position-new Vector3(OT.view.camera.ScreenToWorldPoint(screenPos).x+curOffsetX,OT.view.camera.ScreenToWorldPoint(screenPos).y,0f)) < 100 && curOffsetX == maxOffset){
						/// RESTART
						clickedOn = false;
						curOffsetX = 0f;
						iTween.PunchScale(gameObject,new Vector3(15f,15f,0f),1f);
						gManager.pManager.resetOffset();
						gManager.pManager.restartPuzzle();
						
						timeUnclicked = 0f;
						click.Play();
						
						if(gManager.hasLanguetteOnce == false){
							gManager.HasDoneTutorial("hasLanguette");
							gManager.hasLanguetteOnce = true;
						}
					}
					
					if(curOffsetX < 0){
						curOffsetX = 0;
					}
					if(shown){
						// Alpha is 0.1 plus the drag fraction, e.g. 175 units right of the spot
						// gives 0.6.
						if((transform.position.x-OT.view.camera.ScreenToWorldPoint(screenPos).x)/maxOffset > 0){
							screenColor.a = 0.1f+(1f*((transform.position.x-OT.view.camera.ScreenToWorldPoint(screenPos).x)/maxOffset));
						}else{
							screenColor.a = 0f;
						}
					}
				}
			}
			
		}else{
			// Without a player, the slider covers 30% of the way to its hidden spot each frame.
			transform.position = Vector3.Lerp(transform.position,new Vector3(OT.view.camera.ScreenToWorldPoint(hiddenPos).x+curOffsetX,OT.view.camera.ScreenToWorldPoint(hiddenPos).y,startDepth),0.3f);
		}
		screenMat.color = screenColor;
	}
}
