/*
 * Shows one coaster token sprite that slides sideways along a curve as the caller passes an
 * offsetX, taking its frame from the "atlasTokens" container. Update keeps retrying the frame
 * lookup until that container is ready. updatePos bends the y position further from Pos.y the
 * farther the token sits from x = 0, and moves the new-badge sprite with it.
 */
using UnityEngine;

public class coastersInv : MonoBehaviour {
	public string tokenName;
	public string description;
	public string shownName;
	public Vector2 Pos;
	public OTSprite otThis;
	public float angle;
	public float maxOffsetY = -35;
	private Vector2 startSize;
	private float sizeFactor = 1;
	public string goal;
	public int curExp;
	public int maxExp;
	public OTSprite newIcon;
	public OTSprite equipIcon;
	public OTSprite fond;
	private float offsetY;
	private float curMaxOffsetY;
	public int slot;
	public OTSprite childBack;
	public bool locked;
	
	private bool imageLoaded;

	void Start () {
		
	}
	/// <summary>
	/// Keeps _size as startSize so that changeSize always scales from the original size, not from a
	/// size already tweened. Clearing imageLoaded makes Update assign the frame again once the
	/// atlas is ready.
	/// </summary>
	public void createCoaster(Vector2 _pos, string _name, int _depth, Vector2 _size, GameObject _new, OTContainer tokenCont) {
		
		if(_new != null) {
			newIcon = _new.GetComponent<OTSprite>();
		} else {
			newIcon = null;
		}
		
		Pos = _pos;
		tokenName = _name;
		otThis = gameObject.GetComponent<OTSprite>();
		otThis.spriteContainer = OT.ContainerByName("atlasTokens");
		otThis.frameIndex = otThis.spriteContainer.GetFrameIndex("token_"+_name);
		otThis.size = _size;
		otThis._position = _pos;
		otThis.depth = -950;
		
		startSize = _size;
		
		imageLoaded = false;
	}
	
	/// <summary>
	/// Example with maxOffsetY -35: at x = 200, offsetY = -35*200/800 = -8.75. At x = -600 the cap
	/// first grows to -35*600/400 = -52.5, then offsetY = -52.5*600/800 = -39.4. Both branches give
	/// -17.5 when |x| = 400.
	/// </summary>
	public void updatePos(float offsetX) {		
		
		curMaxOffsetY = maxOffsetY;
		
		if(Pos.x+offsetX < 0) {
			if(Pos.x+offsetX < -400) {
				curMaxOffsetY = maxOffsetY*-((Pos.x+offsetX)/400);
			}
			
			offsetY = curMaxOffsetY*(-(Pos.x+offsetX)/800);
		} else {
			if(Pos.x+offsetX > 400) {
				curMaxOffsetY = maxOffsetY*((Pos.x+offsetX)/400);
			}
			
			offsetY = curMaxOffsetY*((Pos.x+offsetX)/800);
		}
		
		otThis.position = new Vector2(Pos.x+offsetX, Pos.y+offsetY);
		
		
		if(newIcon != null) newIcon.position = otThis.position;
	}
	
	public void changeSize(float _sizeFactor) {
		sizeFactor = _sizeFactor;
		
		new OTTween(otThis, 0.5f, OTEasing.Linear).Tween("size", startSize*sizeFactor);
	}
	
	public void Update() {
		
		if(!imageLoaded && otThis.spriteContainer.isReady) {
			if(locked && otThis.frameIndex != otThis.spriteContainer.GetFrameIndex("token_zEmpty")) {	//if the coaster is locked, we load "zEmpty" whichever happens
				otThis.frameIndex = otThis.spriteContainer.GetFrameIndex("token_zEmpty");
				imageLoaded = true;
			} else if(otThis.spriteContainer.GetFrameIndex("token_"+tokenName) != -1) {
				otThis.frameIndex = otThis.spriteContainer.GetFrameIndex("token_"+tokenName);
				imageLoaded = true;
			}
			
		}
			
		// A nonzero angle keeps the token spinning toward 90 degrees ahead at 180 degrees per
		// second; otherwise it eases back to angle.
		if(angle != 0)
		otThis.rotation = iTween.FloatUpdate(otThis.rotation, otThis.rotation+90, 180*Time.deltaTime);
		else otThis.rotation = iTween.FloatUpdate(otThis.rotation, angle, 600*Time.deltaTime);
	}
}
