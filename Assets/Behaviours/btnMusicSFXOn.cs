/*
 * Toggles sound effects: Start reads gManager.playSFX and advances the check sprite one frame if
 * it is on. isClicked calls changeSFXSetting with the opposite value, moves the frame to match and
 * punches the sprite.
 */
using UnityEngine;

public class btnMusicSFXOn : MonoBehaviour {
	
	public OTSprite otStarCheck;
	
	public GameManager gManager;
	
	bool isOn;
	int startFrame;
	
	// Use this for initialization
	void Start () {
		startFrame = otStarCheck.frameIndex;
		isOn = gManager.playSFX;
		if(isOn == true){
			otStarCheck.frameIndex = startFrame+1;
		}
	}
	
	public void isClicked(){
		if(isOn == true){
			makeOff();
		}else{
			makeOn();
		}
		 iTween.PunchScale(otStarCheck.gameObject,new Vector3(0.1f,0.1f,0f),0.5f);
	}
	
	void makeOn(){
		gManager.changeSFXSetting(true);
		otStarCheck.frameIndex = startFrame+1;
		isOn = true;
	}
	
	void makeOff(){
		gManager.changeSFXSetting(false);
		otStarCheck.frameIndex = startFrame;
		isOn = false;
	}
}
