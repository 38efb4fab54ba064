/*
 * Drives the end-of-puzzle result panel. showStars resets the panel and records the star count,
 * shots taken and goal. Update then runs a timed sequence that fills the stars, lays out shot
 * icons against the goal, and may award the trophy and unlock a player. curStar selects the step,
 * curTimeBetween is the wait before the next step, and a numStars of -1 stops the sequence. A
 * button click is held for timeBeforeChoice seconds before retry, next or main menu runs; each of
 * these starts the hiding effect.
 */
using UnityEngine;

public class endPuzzle : MonoBehaviour {

	private System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
	private string filepath;
		
	public OTSprite btnNext;
	public OTSprite btnRetry;
	public OTSprite btnMainMenu;
	
	private GameManager gManager;
	public OTSprite otThis;

	public effectWhenActivated activationEffect;
	public effectWhenHidden hidingEffect;

	private Ray clickRay;
	private RaycastHit clickHit;

	public OTSprite filled1;
	public OTSprite filled2;
	public OTSprite filled3;

	public OTSprite trophy;
	public OTSprite star;
	public OTSprite empty1;
	public OTSprite empty2;
	public OTSprite empty3;
	
	private int numStars;
	private int curStar;

	private bool willHide;
	private float timeBetweenStars = 0.4f;
	private float curTimeBetween = 0.4f;

	public Vector2 offCur;
	public Vector2 offBest;
	private Vector2 posCur;
	private Vector2 posBest;

	private int curShot;
	private int bestShot;
	private string unlockedP = string.Empty;

	public GUIStyle numStyle;

	public OTSprite [] filledGoal;
	public OTSprite [] filledOver;
	private int stepShots;

	public AudioSource soundPlayer;
	public AudioSource breakSound;
	public AudioClip [] shotS;

	private float curBeforeChoice;
	public float timeBeforeChoice =1.4f;
	public string menuChoice;
	
	private OTTween tween;

	private bool showing;
	private bool brokeTrophy;
	
	public OTTextSprite awesomeText;
	public Vector2 offsetText;
	
	// Use this for initialization
	void Start () {
		// Load reads the word file synchronously, so a missing or malformed file throws here and
		// the rest of Start is skipped. Clearing XmlResolver stops the parser from fetching
		// external resources.
		filepath = Application.persistentDataPath + "/xmlCoolWords.xml";
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath); 
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		filled1.visible = false;
		filled2.visible = false;
		filled3.visible = false;
		otThis.visible = false;
		
		loadSounds();
		
		// The text is detached from the panel and placed by Update each frame. Because it is no
		// longer a child, OnDestroy has to remove it explicitly.
		awesomeText.transform.parent = null;
		awesomeText.transform.localScale = new Vector3(0.799558f,0.9427338f,1f);
	}

	private void next () {	
		hideEffect();
		gManager.pManager.nextPuzzle();
	}
	private void retry () {
		hideEffect();
		gManager.pManager.restartPuzzle();
	}
	private void mainMenu () {
		hideEffect();
		gManager.switchToMainMenu();
	}
	
	/// <summary>
	/// Shared by all three buttons. It stops the entry effect, starts the exit effect and clears
	/// the puzzle manager's finish flag. It also flags the panel so Update clears the stars and
	/// trophy once the panel is invisible.
	/// </summary>
	private void hideEffect () {
		activationEffect.started = false;	
		hidingEffect.Hide();
		gManager.pManager.finishScreen = false;
		willHide = true;
	}

	public void loadSounds () {
		// Clips load only when slot 0 is empty, and the array must hold at least 14 entries.
		// Indexes 1, 2 and 4 are the star sounds, 5 to 10 the shot sounds, 9 the button click and
		// 13 the trophy.
		if (shotS[0] == null){
			shotS[0] = (AudioClip)Resources.Load("Sons/shot5");
			shotS[1] = (AudioClip)Resources.Load("Sons/etoile1");
			shotS[2] = (AudioClip)Resources.Load("Sons/etoilr2");
			shotS[3] = (AudioClip)Resources.Load("Sons/etoile3");
			shotS[4] = (AudioClip)Resources.Load("Sons/etoile4");
			shotS[5] = (AudioClip)Resources.Load("Sons/shot1");
			shotS[6] = (AudioClip)Resources.Load("Sons/shot2");
			shotS[7] = (AudioClip)Resources.Load("Sons/shot3");
			shotS[8] = (AudioClip)Resources.Load("Sons/shot4");
			shotS[9] = (AudioClip)Resources.Load("Sons/shot5");
			shotS[10] = (AudioClip)Resources.Load("Sons/shot6");
			shotS[11] = (AudioClip)Resources.Load("Sons/shot7");
			shotS[12] = (AudioClip)Resources.Load("Sons/shot8");
			shotS[13] = (AudioClip)Resources.Load("Sons/Finshots");
		}
	}
	
	public void showStars (int _number, int _cur, int _best, int _prevStar, string unlockedPlayer, bool newTrophy){
		awesomeText.visible =false;
		empty1.visible = true;
		empty2.visible = true;
		empty3.visible = true;
		showing = true;
		menuChoice = string.Empty;
		curBeforeChoice = -1;
		// numStars becomes the index of the last star case: 3 stars gives 2, 1 star gives 0, and 0
		// stars gives -1, which skips the whole sequence in Update.
		numStars = _number-1;
		curStar = 0;
		if (curStar == -1){
			curStar = 0;
		}
		stepShots = 0;

		curTimeBetween = 1;
		filled1.visible = false;
		brokeTrophy = false;
		filled2.visible = false;
		filled3.visible = false;
		unlockedP = unlockedPlayer;
		foreach (OTSprite f in filledGoal){
			f.visible = false;
		}
		foreach (OTSprite f in filledOver){
			f.visible = false;
		}
		trophy.frameIndex = 54;
		curShot = _cur;
		bestShot = _best;
		// A trophy earned before (_prevStar 3) appears at once at frame 50 with a bounce. Frame 50
		// also blocks the later break step and the full award animation. A new trophy starts at
		// frame 54.
		if (!newTrophy){
			if (_prevStar == 3){
				trophy.visible = true;
				trophy.frameIndex = 50;		
				new OTTween(trophy,0.7f, OTEasing.BounceOut).Tween("size", Vector2.zero,new Vector2(0.1418314f,0.324425f), OTEasing.BounceOut);
			} 
		} else {
			trophy.visible = true;
			trophy.frameIndex = 54;
		}
	}

	public string GetRandomPositiveWord () {
		System.Xml.XmlNodeList tmpNodeList;
		string message = string.Empty;
		tmpNodeList = xmlDoc.GetElementsByTagName("wordPart1");
		// Random.Range over [-0.49, count - 0.51], rounded, gives an index from 0 to count - 1;
		// with 4 children the range is [-0.49, 3.49], giving 0 to 3. A missing element or one with
		// no children makes this throw.
		message += tmpNodeList.Item(0).ChildNodes[Mathf.RoundToInt(Random.Range(-0.49f, tmpNodeList.Item(0).ChildNodes.Count - 0.51f))].InnerText;
		tmpNodeList = xmlDoc.GetElementsByTagName("wordPart2");
		message += tmpNodeList.Item(0).ChildNodes[Mathf.RoundToInt(Random.Range(-0.49f, tmpNodeList.Item(0).ChildNodes.Count - 0.51f))].InnerText;
		return message;
	}
	public string GetRandomSosoWord () {
		System.Xml.XmlNodeList tmpNodeList;
		string message = string.Empty;
		tmpNodeList = xmlDoc.GetElementsByTagName("soso");
		message += tmpNodeList.Item(0).ChildNodes[Mathf.RoundToInt(Random.Range(-0.49f, tmpNodeList.Item(0).ChildNodes.Count - 0.51f))].InnerText;
		return message;
	}
	
	private void OnDestroy () {
		if (awesomeText != null){
			Destroy(awesomeText.gameObject);
		}
	}
	
	private void showShots () {
		// Shows one shot icon per call, up to 6 icons. Icons within bestShot come from filledGoal.
		// From the first shot past the goal, icons come from filledOver and the trophy breaks
		// once. Example: curShot 4 and bestShot 3 show three goal icons, then one over icon with a
		// break, then finish with curStar -1.
		if (stepShots < curShot && stepShots < 6){
			if (stepShots < bestShot){
				filledGoal[stepShots].visible = true;
				filledGoal[stepShots].renderer.enabled = true;
			} else {
				 if (!brokeTrophy && trophy.frameIndex != 50){
					if (gManager.playSFX){
						breakSound.Play();
					}
					breakTrophy();
				}
				filledOver[stepShots].visible = true;	
				filledOver[stepShots].renderer.enabled = true;
			}
				soundPlayer.clip = shotS[stepShots+5];
				if (gManager.playSFX){
					soundPlayer.Play();
				}
			curTimeBetween = timeBetweenStars/2;
		} else {

				curTimeBetween = timeBetweenStars*2;	
				// Only a three-star result within the goal goes on to the trophy step (case 5).
				// Anything else sets curStar to -1, which no case handles, so the sequence goes
				// idle.
				if (numStars == 2 && curShot <= bestShot){
					curStar = 5;
					awesomeText.visible = true;
					awesomeText.text = GetRandomPositiveWord() + "!";
					iTween.PunchScale(awesomeText.gameObject, new Vector3(0.5f,0.5f,0f), 0.7f);
				} else {
					curStar = -1;
					awesomeText.visible = true;
					if (numStars == 2){
						awesomeText.text = GetRandomSosoWord();
					} else {
						awesomeText.text = "Too bad !";
					}
					iTween.PunchScale(awesomeText.gameObject, new Vector3(0.5f,0.5f,0f), 0.7f);
				}
			stepShots = 0;
		}
		stepShots++;
	}
	
	private void breakTrophy () {
		brokeTrophy = true;
		if (trophy.frameIndex != 55){
			trophy.frameIndex = 55;
			iTween.PunchScale(trophy.gameObject, new Vector3(0.05f,0.05f,0f), 0.5f);
		}
	}

	// Update is called once per frame
	void Update () {
		if (otThis.visible){
			awesomeText.position = otThis.position + offsetText;
			posCur = OT.view.camera.WorldToScreenPoint(transform.position);
			posBest = OT.view.camera.WorldToScreenPoint(transform.position);
			posCur.x += offCur.x;
			posCur.y += offCur.y;
			posBest.x += offBest.x;
			posBest.y += offBest.y;
			if (numStars != -1	){
				if (curTimeBetween <=0 && gManager.pManager.hasEndedOnce){
					switch (curStar){
						case 0 : 
							if (!filled1.visible){
								filled1.visible = true;
								empty1.visible = false;
								iTween.PunchScale(filled1.gameObject, new Vector3(0.1f,0.1f,0f), 0.3f);
								soundPlayer.clip = shotS[1];
								if (gManager.playSFX){
									soundPlayer.Play();
								}
							}	
							curTimeBetween = timeBetweenStars;
							break;
						case 1 : 
							if (!filled2.visible){
								filled2.visible = true;
								empty2.visible = false;
								iTween.PunchScale(filled2.gameObject, new Vector3(0.1f,0.1f,0f), 0.3f);
								soundPlayer.clip = shotS[2];
								if (gManager.playSFX){
									soundPlayer.Play();
								}
							}
							curTimeBetween = timeBetweenStars;
							break;
						case 2 :	
							if (!filled3.visible){
								filled3.visible = true;
								empty3.visible = false;
								iTween.PunchScale(filled1.gameObject, new Vector3(0.1f,0.1f,0f), 0.3f);
								iTween.PunchScale(filled2.gameObject, new Vector3(0.1f,0.1f,0f), 0.3f);
								iTween.PunchScale(filled3.gameObject, new Vector3(0.1f,0.1f,0f), 0.3f);
								soundPlayer.clip = shotS[4];
								if (gManager.playSFX){
									soundPlayer.Play();
								}
							}
							curTimeBetween = timeBetweenStars*2;
							break;
						case 3 : 
							showShots();
							break;
						// If the trophy is at any frame other than 50, it switches to 50 and plays
						// particles, a bounce, a strong shake and the trophy clip. If it is
						// already at 50, it only punches and shakes lightly, replaying whatever
						// clip was last set.
						case 5 :
							trophy.visible = true;
							if (trophy.frameIndex != 50){
								trophy.frameIndex = 50;
								gManager.partTrophy.transform.position = new Vector3(trophy.transform.position.x,trophy.transform.position.y,gManager.partTrophy.transform.position.z);
								gManager.partTrophy.Simulate(0.0005f, true);
								gManager.partTrophy.Play();
								new OTTween(trophy,0.7f, OTEasing.BounceOut).Tween("size", Vector2.zero,new Vector2(0.1418314f,0.324425f), OTEasing.BounceOut);
								OT.view.camera.GetComponent<cameraEffect>().shakeSlap(0.3f,1.5f);
								soundPlayer.clip = shotS[13];
							} else {
								iTween.PunchScale(trophy.gameObject, new Vector3(0.03f,0.03f,0f), 0.5f);
								OT.view.camera.GetComponent<cameraEffect>().shakeSlap(0.3f,1);
							}
							if (gManager.playSFX){
								soundPlayer.Play();
							}
							curTimeBetween = timeBetweenStars*1.8f;	
							// Moves on to case 6 only when a player is waiting to be unlocked and
							// the result is three stars within the goal. Otherwise numStars -1
							// ends the sequence.
							if ((unlockedP != string.Empty) && curStar < 6 && numStars == 2 && curShot <= bestShot){
								curStar = 6;
							} else {
								numStars = -1;
							}
							break;
						case 6 :
							gManager.tManager.unlockPlayer(unlockedP);
							unlockedP = string.Empty;
							numStars = -1;
							break;
						default : 
							break;
					}
					// After the last earned star, the sequence moves to the shot phase (curStar
					// 3). With fewer than 3 stars, the trophy breaks here with "Too bad !" if the
					// panel is still showing and the trophy is neither broken nor at frame 50.
					// Example: numStars 1 fills stars at curStar 0 and 1, then breaks.
					if (curStar == numStars){
						if (curStar < 2 && !brokeTrophy && showing){
							if (trophy.frameIndex != 50){
								if (gManager.playSFX){
									breakSound.Play();
								}
								awesomeText.visible = true;
								awesomeText.text = "Too bad !";
								iTween.PunchScale(awesomeText.gameObject, new Vector3(0.5f,0.5f,0f), 0.7f);
								breakTrophy();
							}
						}
						curStar = 3;
					} else { 
						if (curStar < 3 && curStar != -1){
							curStar++;
						}
					}
				} else {
					curTimeBetween -= Time.deltaTime;
				}
			}
		
			// Clicks are ignored once a choice is made, until showStars clears it, and also while
			// the rating prompt is up.
			if (Input.GetMouseButtonDown(0) && menuChoice == string.Empty && !gManager.ratingShown){
				clickRay = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(clickRay.origin, clickRay.direction, out clickHit)) {
					switch (clickHit.collider.name){
						case "btnRetry": 
							soundPlayer.clip = shotS[9];
							if (gManager.playSFX){
								soundPlayer.Play();
							}
							// Lowering the frame shows the button as pressed; the frameIndex++
							// that runs when the choice fires restores it.
							clickHit.collider.GetComponent<OTSprite>().frameIndex--;
							menuChoice = "btnRetry";
							break;
						case "btnNext": 
							gManager.showDoors();
							clickHit.collider.GetComponent<OTSprite>().frameIndex--;
							soundPlayer.clip = shotS[9];
							if (gManager.playSFX){
								soundPlayer.Play();
							}
							menuChoice = "btnNext";
							break;
						case "btnMenu": 
							gManager.showDoors();
							clickHit.collider.GetComponent<OTSprite>().frameIndex--;
							soundPlayer.clip = shotS[9];
							if (gManager.playSFX){
								soundPlayer.Play();
							}
							menuChoice = "btnMenu";
							break;
						default : 
							break;
					}
					// Any hit, even on something that is not a button, restarts the delay and
					// clears showing, which stops the star sequence from breaking the trophy. The
					// delay only counts down once menuChoice is set.
					curBeforeChoice = timeBeforeChoice;
					showing = false;
				}
			}		
			// The chosen action runs once, when the countdown first reaches zero, because
			// curBeforeChoice is then no longer positive. showStars sets it to -1 so nothing fires
			// before a click.
			if (curBeforeChoice > 0 && menuChoice != string.Empty){
				curBeforeChoice -= Time.deltaTime;
				if (curBeforeChoice <= 0){
					activationEffect.started = false;
					switch (menuChoice){
						case "btnRetry": 
							btnRetry.frameIndex++;
							retry();
							break;
						case "btnNext": 
							btnNext.frameIndex++;
							gManager.clicked = false;
							next();
							break;
						case "btnMenu": 
							btnMainMenu.frameIndex++;
							mainMenu();
							break;
					}
				}
			}	
		} else {
			// Once the exit effect has hidden the panel, the stars and trophy are cleared and the
			// sequence waits for the next showStars.
			if (willHide){
				filled1.visible = false;
				filled2.visible = false;
				filled3.visible = false;
				trophy.visible = false;
				numStars = -1;
				curStar = 0;
			}
		}
	}
}
