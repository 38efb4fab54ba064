/*
 * Drives a draggable wall. After a click made while the player is stopped or in a cannon, each
 * frame with exactly one touch eases the wall toward the pointer's world x (or y when isUp),
 * clamped to startValue+minValue..startValue+maxValue. While it moves it spins two cog sprites in
 * opposite directions and plays a sound. setCoordinate must run before Update, since it caches the
 * start frame and GameManager and detaches the cogs. Update then places the cogs at the wall's
 * ends each frame according to its rotation. Frames startFrame, startFrame-1 and startFrame-2 show
 * the idle, disabled and dragging states.
 */
using UnityEngine;

public class wallMover : MonoBehaviour {
	public float startValue; 
	public float maxValue;
	public float minValue;
	public bool isUp;
	private bool isClicked;
	public OTSprite otThis;
	public OTSprite otCog1;
	public OTSprite otCog2;
	public OTSprite otEnd;
	public OTSprite otStart;
	public int distance;
	public AudioSource son;
	private int startFrame;
	private GameManager gManager;
	private float distForTuto;
	private Vector2 posForTuto;

	/// <summary>
	/// Dragging is armed only while the player is stopped or in a cannon, but the tutorial
	/// reference position is reset on every click.
	/// </summary>
	public void Clicked() {
		if(gManager.Player.stopped || gManager.Player.inCanon) {
			isClicked = true;
		}
		posForTuto = otThis.position;
	}
	
	/// <summary>
	/// The limits are offsets from startPos: _start -50, _end 50 and startPos 200 let the wall
	/// travel between 150 and 250.
	/// </summary>
	public void setCoordinate(int _start, int _end, float startPos) {
		startFrame = otThis.frameIndex;
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		startValue = startPos;
		maxValue = _end;
		minValue = _start;
		// The cogs are unparented so they don't follow the wall's transform; Update positions them
		// directly, and OnDestroy removes them.
		otCog1.transform.parent = null;
		otCog2.transform.parent = null;
	}
	
	public void setRotation(float _rot) {
		otThis.rotation = _rot;
	}
	
	void OnDestroy() {
		if(otCog1 != null) {
			Destroy(otCog1.gameObject);
		}
		if(otCog2 != null) {
			Destroy(otCog2.gameObject);
		}
	}

	void Update () {
		
		// While the player moves, the disabled frame is forced whatever the click state.
		if(!gManager.Player.stopped && !gManager.Player.inCanon) {
			if(otThis.frameIndex != startFrame - 1) {
				otThis.frameIndex = startFrame - 1;
			}
		}
		if(isClicked) {
			// Without exactly one touch, the else branch restores the idle frame and stops the
			// sound, but isClicked stays set.
			if(Input.touchCount == 1) {
				// Adds up the distance the wall travels until it passes 100 units, then reports
				// the tutorial once; hasMoverOnce stops further counting.
				if(!gManager.hasMoverOnce) {
					distForTuto += Vector2.Distance(posForTuto, otThis.position);
					posForTuto = otThis.position;
					if(distForTuto > 100) {
						gManager.HasDoneTutorial("hasMover");
						gManager.hasMoverOnce = true;
					}
				}
				if(otThis.frameIndex != startFrame - 2) {
					otThis.frameIndex = startFrame - 2;
				}
				// Releasing the button ends the drag, but the movement below still runs for this
				// frame.
				if(Input.GetMouseButtonUp(0)){
					isClicked = false;
				}
	       		if(!isUp) {
					
					// Lerp with 10 * deltaTime closes a fraction of the remaining gap each frame,
					// about a sixth at 60 fps, so the wall eases toward a target clamped to the
					// range.
					if(OT.view.mouseWorldPosition.x < minValue  + startValue) {
            			otThis.position = Vector2.Lerp(
							otThis.position, 
							new Vector2(minValue + startValue, otThis.position.y), 
							10 * Time.deltaTime
						);
					} else if(OT.view.mouseWorldPosition.x > maxValue + startValue) {
						otThis.position = Vector2.Lerp(
							otThis.position, 
							new Vector2(maxValue + startValue, otThis.position.y), 
							10 * Time.deltaTime
						);
					} else {
						otThis.position = Vector2.Lerp(
							otThis.position, 
							new Vector2(OT.view.mouseWorldPosition.x, otThis.position.y), 
							10 * Time.deltaTime
						);
					}
				
					// The cogs spin and the sound plays only while the wall is more than 2 units
					// from the pointer and more than 2 units inside both limits; near the target
					// or pinned at a limit the sound stops.
					if(Mathf.Abs(OT.view.mouseWorldPosition.x - otThis.position.x) > 2f) {
						
						if(otThis.position.x > minValue + startValue + 2f && otThis.position.x < maxValue + startValue - 2f) {
							otCog1.rotation -= 500f * Time.deltaTime;
							otCog2.rotation += 500f * Time.deltaTime;
							if(!son.isPlaying){
								son.Play();
							}
						} else {
							if(son.isPlaying){
								son.Stop();
							}
						}
					} else {
						if(son.isPlaying){
							son.Stop();
						}
					}
				} else {
					// Vertical counterpart of the branch above, on the y axis.
					if(OT.view.mouseWorldPosition.y < minValue  + startValue) {
            			otThis.position = Vector2.Lerp(
							otThis.position, 
							new Vector2(otThis.position.x, minValue + startValue), 
							10 * Time.deltaTime
						);
					} else if(OT.view.mouseWorldPosition.y > maxValue + startValue) {
						otThis.position = Vector2.Lerp(
							otThis.position, 
							new Vector2(otThis.position.x, maxValue + startValue), 
							10 * Time.deltaTime
						);
					} else {
            			otThis.position = Vector2.Lerp(
							otThis.position, 
							new Vector2(otThis.position.x, OT.view.mouseWorldPosition.y), 
							10 * Time.deltaTime
						);
					}
					if(Mathf.Abs(OT.view.mouseWorldPosition.y - otThis.position.y) > 2f) {
						
						if(otThis.position.y > minValue + startValue + 2f && otThis.position.y < maxValue + startValue - 2f) {
							otCog1.rotation -= 500f * Time.deltaTime;
							otCog2.rotation += 500f * Time.deltaTime;
							if(!son.isPlaying){
								son.Play();
							}
						} else {
							if(son.isPlaying){
								son.Stop();
							}
						}
					} else {
						if(son.isPlaying){
							son.Stop();
						}
					}
				}
			} else {
				// The idle frame comes back only while the player is stopped or in a cannon;
				// otherwise the disabled frame set earlier stays.
				if(otThis.frameIndex != startFrame) {
					if(gManager.Player.stopped || gManager.Player.inCanon) {
						otThis.frameIndex = startFrame;
					}
				}
				if(son.isPlaying){
					son.Stop();
				}
			}
		} else {
			if(otThis.frameIndex != startFrame) {
				if(gManager.Player.stopped || gManager.Player.inCanon) {
					otThis.frameIndex = startFrame;
				}
			}
			if(son.isPlaying){
				son.Stop();
			}
		}
		
		// At 90 or 270 degrees the cogs sit half the sprite's x size to the left and right; at 315
		// they sit on the diagonal, 0.35 of that size along each axis; at any other angle they sit
		// above and below.
		if(Mathf.RoundToInt(otThis.rotation) == 90 || Mathf.RoundToInt(otThis.rotation) == 270) {
			otCog1.position = new Vector2(otThis.position.x - otThis.size.x * 0.5f, otThis.position.y);
			otCog2.position = new Vector2(otThis.position.x + otThis.size.x * 0.5f, otThis.position.y);
		} else if(Mathf.RoundToInt(otThis.rotation) == 315) {
			otCog1.position = new Vector2(otThis.position.x - otThis.size.x * 0.35f, otThis.position.y - otThis.size.x * 0.35f);
        	otCog2.position = new Vector2(otThis.position.x + otThis.size.x * 0.35f, otThis.position.y + otThis.size.x * 0.35f);
		} else {
			otCog1.position = new Vector2(otThis.position.x, otThis.position.y - otThis.size.x * 0.5f);
			otCog2.position = new Vector2(otThis.position.x, otThis.position.y + otThis.size.x * 0.5f);
		}
	}
}
