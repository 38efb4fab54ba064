using UnityEngine;

//this script controls the notification when a new coaster is unlocked
//it move smoothly from off camera frame, to the mid/status bar of the display
public class unlockShower : MonoBehaviour {

	public string[] unlocked;	//a tempory array wich stores the coasters Unlocked
	
	public float timeBeforeHide;	//time before the notification moves down
	public float timeToHide;
	public float timeToPlace;
	/// <summary>
	/// These timers drive three phases in turn: showing, hiding, then placing. After placing, the
	/// next queued coaster starts.
	/// </summary>
	public float curTimeBefore;
	public float curTimeHide;
	public float curTimePlace;
	
	public OTSprite frame;	//the frame
	public OTSprite unlockedGraphic;	//the coaster image
	
	public bool shown;	//has an unlock been shown (showing, hiding, or placing) presently
	
	public Vector2 pourPos;			//position in % of screen of the notif on the Status Bar
	public Vector2 pourPosNoLvl;	//position in $ of screen of the notif on the Mid Bar
	public Vector2 pourHide;
	public Vector2 pourStart;
	public Vector2 sizeToken;
	public Vector2 offsetToken;
	
	public Vector2 goalPos;			//position in pixels of the notif on the Status Bar
	public Vector2 goalPosNoLvl;	//position in pixels of the notif on the Mid Bar
	public Vector2 goalHide;
	public Vector2 goalStart;
	
	public bool showing;
	public bool hiding;
	public bool placing;
	
	public AudioSource unlockSound;
	public GameManager gManager;
	
	// Use this for initialization
	void Start () {
		
		// Screen size is read once. On 1136-wide screens the notification sits 15 pixels further
		// left.
		if(Screen.width == 1136) {
			goalPos = new Vector2(pourPos.x*Screen.width-15, pourPos.y*Screen.height);
		} else {
			goalPos = new Vector2(pourPos.x*Screen.width, pourPos.y*Screen.height);
		}
		
		if(Screen.width == 1136) {
			goalPosNoLvl = new Vector2(pourPosNoLvl.x*Screen.width-15, pourPosNoLvl.y*Screen.height);
		} else {
			goalPosNoLvl = new Vector2(pourPosNoLvl.x*Screen.width, pourPosNoLvl.y*Screen.height);
		}
		
		// Fractions of the screen become pixels. For example, 0.5 across a 960-wide screen gives
		// 480.
		goalHide = new Vector2(pourHide.x*Screen.width, pourHide.y*Screen.height);
		goalStart = new Vector2(pourStart.x*Screen.width, pourStart.y*Screen.height);
	}
	
	
	/// <summary>
	/// unlocked[0] is the coaster on display. When shown is true it has already been displayed and
	/// is dropped before the next one loads.
	/// </summary>
	void popNewCoaster() {
		
		//if one coaster unlocked has already been shown, then we remove the first coaster of the list (array index 0)
		if(shown) {
			// Relies on the queue holding at least one entry whenever shown is true.
			string[] newUnlocked = new string[unlocked.Length-1];
			for(int i = 1; i < unlocked.Length; i ++) {
				
				newUnlocked[i-1] = unlocked[i];
			}
			unlocked = newUnlocked;
		}
		
		
		
		if(unlocked.Length > 0) {
			
			if(gManager.playSFX) unlockSound.Play();	//we prevent sound if the player doesn't want to hear SFX (Options menu)
			loadVisual(unlocked[0]);		//we load the new coaster in the notif
			
			showing = true;	//we launch the animation by activating the first step
		
			//we initiate all timers
			curTimeBefore = 0;
			curTimeHide = 0;
			curTimePlace = 0;
			
		} else {	//if there is no new unlocked coaster, we don't show the notif...
		
			// An empty queue clears shown, so the next addUnlock is picked up by Update.
			shown = false;
		}
	}
	
	
	void loadVisual(string _tokenName) {
		
		unlockedGraphic.frameIndex = unlockedGraphic.spriteContainer.GetFrameIndex("token_"+_tokenName);			//we load the coaster corresponting to the unlocked coaster name (via its frame name)
			
		unlockedGraphic.size = sizeToken;	//we set the coaster size
		
		
		//we add a little effect
		iTween.PunchScale( frame.gameObject, new Vector3(50, 15, 0.0f), 2.4f );
		iTween.PunchScale( unlockedGraphic.gameObject, new Vector3(50, 50, 0.0f), 2.4f );
		
		
	}
	
	
	//we add a coaster to the notifs waiting list
	public void addUnlock(string _tokenName) {
		
		// Each add copies the whole array, and the new coaster goes to the back of the queue.
		string[] newUnlocked = new string[unlocked.Length+1];	//to push it, we have to resize the array...
		
		for(int i = 0; i < unlocked.Length; i ++) {
			newUnlocked[i] = unlocked[i];	//in that part, we simply copy the "old coasters array"
		}
		newUnlocked[unlocked.Length] = _tokenName;	//this is at this point that we add the new unlocked coaster at the END of the array
		unlocked = newUnlocked;	//we then cast the new array on the "old coasters array"
		
	}
	
	// Update is called once per frame
	void Update () {
		
		//if there is a new unlocked coaster and the notification doesn't show yet, then we push the coaster
		if(shown == false && unlocked.Length > 0) {
			// Called while shown is false, so the head is displayed rather than dropped; shown is
			// set only afterwards.
			popNewCoaster();
			shown = true;
		}
		
		//...otherwise, the notification is showing
		if(shown == true) {
			
			//we set the graphic position to be align with the notif
			unlockedGraphic.position = new Vector2(frame.position.x+offsetToken.x, frame.position.y+offsetToken.y);
			
					
			Vector3 newFramePos = Vector3.zero;
			
			//here, we initiate it here but it is in the "Showing" paradigm that it matters
			//this is the position of the notif when it's appearing smoothly from the top of the camera
			//if not showing, it doesn't matter
			if(showing) {
				
				if(gManager.pManager.showInfo) {
					// Lerping by 10×deltaTime covers about a third of the remaining distance per
					// frame at 30 fps. The depth -988 is the z passed to the camera conversion.
					newFramePos = Vector3.Lerp(frame.gameObject.transform.position, OT.view.camera.ScreenToWorldPoint(new Vector3(goalPos.x, goalPos.y, -988)), 10*Time.deltaTime);	//are we displaying the bar? (notif goes lower)?
				} else {
					newFramePos = Vector3.Lerp(frame.gameObject.transform.position, OT.view.camera.ScreenToWorldPoint(new Vector3(goalPosNoLvl.x, goalPosNoLvl.y, -988)), 10*Time.deltaTime);	//if not, the notif is locked at the height/middle bar
				}
			}
			
			
			//the show notif takes a certain amount of time, described as the "showing" paradigm
			//once it reach some time, it is waiting some time before going down (Hiding)
			if(showing) {
				
				if(curTimeBefore < timeBeforeHide) {
					
					// The coaster turns from 30 degrees down to 0 over timeBeforeHide.
					unlockedGraphic.rotation = 30- ((curTimeBefore/timeBeforeHide)*30);	//we also rotate gradually the notif (which is the coaster) whhich stop rotating at the end
					
					curTimeBefore += Time.deltaTime;
					
				} else {
					showing = false;
					
					hiding = true;
				}

			//now the notif is hiding
			} else if(hiding) {
				
				
				// Adds 15 degrees a frame, so the spin speed follows the frame rate.
				unlockedGraphic.rotation += 15;	//the coaster rotate even more quickly
				
				//the coaster is hiding
				newFramePos = Vector3.Lerp(frame.gameObject.transform.position, OT.view.camera.ScreenToWorldPoint(new Vector3(goalHide.x, goalHide.y, -988)), 10*Time.deltaTime);
				
				if(curTimeHide < timeToHide) {
					
					curTimeHide += Time.deltaTime;
				} else {
					hiding = false;
					
					placing = true;
				}
				
			//now the notif has reach the top of the screen
			} else if(placing) {
				
				
				//so we hide it a little more, it won't be showing, but it will be reappearing smoothly
				newFramePos = Vector3.Lerp(frame.gameObject.transform.position, OT.view.camera.ScreenToWorldPoint(new Vector3(goalStart.x, goalStart.y, -988)), 10*Time.deltaTime);
				if(curTimePlace < timeToPlace) {
					
					curTimePlace += Time.deltaTime;
				} else {
					// shown is still true here, so popNewCoaster drops the coaster just displayed.
					placing = false;
					
					//the notification gone entirely out of the screen, we are pushing the next coaster in the notif
					popNewCoaster();
				}
			}
			
			
			
			//for the notification, the code is here
			newFramePos.z = frame.gameObject.transform.position.z;
			frame.gameObject.transform.position = newFramePos;
		}
	}
}
