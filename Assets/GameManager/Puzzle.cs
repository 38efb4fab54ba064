/*
 * Runs a puzzle as a scripted sequence of steps whose kinds are listed in stepType, with
 * textForNote and shakeForNote read at the same step index. curStep starts at -1 and moves forward
 * only through getNextStep. PuzzleUpdate starts the first step on a click, then counts down and
 * dismisses "Hint" steps. The PlayerMadeA… handlers advance "waitFor…" steps when the matching
 * action occurs. A Hint step shows the speaker and its bubble and blocks play through
 * gManager.canPlay; a "waitForGoal" step hides them and allows play again. Stepping past the last
 * entry ends the puzzle, and restart returns everything to the pre-start state.
 */
using UnityEngine;

[System.Serializable]
public class Puzzle : MonoBehaviour {
	public int players;
	public Vector2 playersPos;
	public Vector2 vilgySize;
	public string[] playerZone;
	public zone[] Zones;
	public Vector2 puckPos;
	public float timeForText = 2;
	public float maxLength = 100;
	private GameManager gManager;
	public string[] textForNote;
	public bool[] shakeForNote;
	public Vector2[] Positions;
	public GameObject[] prefabDest;
	public GameObject[] wallsObject;
	public GameObject[] laserDoors;
	public GameObject hint;
	public bool noBump=false;
	public bool noLosePuck=false;
	public bool onShot;
	public bool ended;
	public bool stopPlay;
	/// <summary>
	/// A value of -1 means no step has started; OnGUI and the step switch in PuzzleUpdate skip
	/// their work until getNextStep moves it to 0.
	/// </summary>
	public int curStep = -1;
	/// <summary>
	/// Seconds left before the current hint reacts to a click; set to timeForText on entering a
	/// Hint and to timeForText/8 after a dismiss click.
	/// </summary>
	float curTimeForText;
	/// <summary>
	/// True from the dismiss click until the short countdown runs out, when the next step starts.
	/// </summary>
	public bool hiding;
	public OTSprite vilgy;
	public OTSprite vilgyBulle;
	public OTAnimatingSprite vilgyHand;

	public bool shownVilgy;
	public int maxScore;
	public int curScore;
	public collectible[] stars;
	public int numStars;

	public string formattedHint;
	public string shownHint;

	public int collectedStars;
	public int shots;

	public Font ipadFont;
	public Font iphoneFont;

	public OTTextSprite textShower;

    public string[] stepType;

	public bool activated;

	public AudioSource sourceEffet;
	public AudioSource gentlemanSound;
	public AudioClip skipSound;
	public AudioClip showSound;

	/// <summary>
	/// Advances only when the current step waits for this action; in any other step the move is
	/// ignored.
	/// </summary>
	private void PlayerMadeAMove(){
		if(stepType[curStep]=="waitForMove"){
			getNextStep();
		}
	}
	
	private void PlayerMadeAPass(){
		if(stepType[curStep]=="waitForPass"){
			getNextStep();
		}
	}
	private void PlayerMadeAPassCharged(){
		if(stepType[curStep]=="waitForPassCharged"){
			getNextStep();
		}
	}

	public void PlayerMadeAGoal(){
		if(stepType[curStep]=="waitForGoal"){
			getNextStep();
		}
		// The timer stops on every goal, whether or not the step advanced.
		gManager.pManager.timerStarted=false;
	}

	private void PlayerMadeASlap(){
		if(stepType[curStep]=="waitForSlap"){
			getNextStep();
		}
	}

	private void PlayerMadeASlapCharged(){
		if(stepType[curStep]=="waitForSlapCharged"){
			getNextStep();
		}
	}

	private void PlayerMadeACatchPuck(){
		if(stepType[curStep]=="waitForCatchPuck"){
			getNextStep();
		}
	}

	void Start () {
		vilgy.visible=false;
		vilgyBulle.visible=false;
		gManager=gameObject.GetComponent<GameManager>();
		// A screen height of exactly 1024 selects the iPad font; every other height gets the
		// iPhone font.
		if(Screen.height==1024){
			gManager.hintStyle.font = ipadFont;
		}else{
			gManager.hintStyle.font = iphoneFont;
		}
	}

	public void restart(){
		curStep = -1;
		collectedStars=0;
		ended = false;
		hiding = false;
		formattedHint = string.Empty;
		hideVilgy();
	}

	void OnGUI () {
		if(activated ){
			if(curStep!=-1 && gManager.clicked){
				switch(stepType[curStep]){
				case "Hint":
					textShower.text = shownHint;
	  							break;
				case "waitForGoal":
  							break;
	  			case "waitForSlap":
	  							break;
	  			case "waitForPass":
	  						break;
	  			case "waitForScoreGoal":
	  						break;
	  			case "place":
					break;
				}
			}
		}
	}

	/// <summary>
	/// Acts only while the speaker is shown, so a second call does nothing.
	/// </summary>
	void hideVilgy(){
		if(shownVilgy){
			shownVilgy = false;
			vilgy.gameObject.GetComponent<effectWhenHidden>().Hide ();
			vilgyBulle.gameObject.GetComponent<effectWhenHidden>().Hide ();
			textShower.enabled=false;
		}
	}

	private void getNextStep(){
		// Steps past the end trigger completion; with three steps and curStep at 2, 3 > 2 ends the
		// puzzle instead of indexing out of range.
		if(curStep+1 > stepType.Length-1){
			ended=true;
			gManager.canPlay=false;
			stopPlay=true;
			hideVilgy();
			gManager.pManager.timerStarted=false;
		}else{
			curStep++;
			switch(stepType[curStep]){		
				case "Hint" :
					// Consecutive hints reuse the visible speaker; its frame depends on the world
					// (1–6), and other worlds keep the previous frame.
					if(!shownVilgy){
						textShower.enabled=true;
						if(gManager.pManager.curWorld==1){
							this.vilgy.frameIndex=0;
						}else if(gManager.pManager.curWorld==2){
							this.vilgy.frameIndex=3;
						}else if(gManager.pManager.curWorld==3){
							this.vilgy.frameIndex=4;
						}else if(gManager.pManager.curWorld==4){
							this.vilgy.frameIndex=2;
						}else if(gManager.pManager.curWorld==5){
							this.vilgy.frameIndex=1;
						}else if(gManager.pManager.curWorld==6){
							this.vilgy.frameIndex=0;
						}
						this.vilgy.size = vilgySize;
						shownVilgy=true;
						vilgy.visible=true;
						vilgyBulle.visible=true;
						vilgy.gameObject.GetComponent<effectWhenActivated>().doStart ();
						vilgyBulle.gameObject.GetComponent<effectWhenActivated>().doStart ();
						if(gManager.playSFX){
							gentlemanSound.clip = showSound;
							gentlemanSound.Play ();
						}
					}
					if(shakeForNote[curStep]){
						gManager.camEffect.shakeSlapTimed(10,15,0.5f);
					}
					
					generateTextLines();
					shownHint = string.Empty;
					curTimeForText=timeForText;
				break;			
				case "waitForGoal" :
					hideVilgy();
					gManager.canPlay=true;
  					break;
			}
	}
	}
	
	private void showSpeaker(){
	}

    private void generateTextLines()
    {
		// Appends rather than replaces, so text accumulates until a dismiss click or restart
		// clears formattedHint.
		formattedHint+=textForNote[curStep];
    }

	public void PuzzleUpdate () {
		// The first step begins on a click, but only while the info panel is not shown.
		if(curStep==-1 && gManager.clicked && !gManager.pManager.showInfo){
			getNextStep();
		}
		if(activated && !ended && curStep!=-1){
			switch(stepType[curStep]){		
				case "Hint" :
					gManager.canPlay=false;
					if(curTimeForText>0){
						curTimeForText-=Time.deltaTime;
					}else{
						curTimeForText=0;
					}
					shownHint=formattedHint;
					if(curTimeForText<=0 && hiding){
						hiding=false;
						getNextStep();
					}
					// Placed every frame at a fixed offset from the bubble so the text follows it.
					textShower.position = new Vector2(vilgyBulle.position.x-163.3051f,vilgyBulle.position.y-117.255f);
					// With timeForText = 2, a click counts only after 2 s; the next step then
					// starts 0.25 s later.
					if(Input.GetMouseButtonDown(0) && curTimeForText<=0 && !hiding){
						curTimeForText=timeForText/8;
						hiding=true;
						iTween.PunchScale(vilgyBulle.gameObject , new Vector3(30,30,0),0.8f);
						iTween.PunchScale(vilgy.gameObject , new Vector3(22,22,0),0.8f);
						shownHint=string.Empty;
						formattedHint = string.Empty;
						if(gManager.playSFX){
							sourceEffet.clip = skipSound;
							sourceEffet.Play ();
						}
					}
					break;
				case "waitForGoal" :
  					stopPlay=false;
  					break;
			}
			}
		}		
}
