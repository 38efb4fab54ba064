/*
 * Runs the puzzle mode. It reads level layouts and progress from an XML file in persistent
 * storage, builds each level's zones, walls, stars, obstacles, laser doors and player, and tears
 * them down again on exit, restart or level change. showPuzzleMode leads to StartPuzzle, which
 * calls loadPuzzleFromXML and then placeObjects. restartPuzzle and nextPuzzle only arm a reset
 * through startResetPuzzle, and Update later runs doReset, which clears and reloads the level.
 * Update also drives the end of a level: it plays effects, counts down, then calls
 * activateFinishScreen, which records stars, shots and unlocks in the same XML document and saves
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;


public class puzzleManager : MonoBehaviour {

	/// <summary>
	/// Delay in seconds before a pending reset runs. At 0, doReset fires on the first Update frame
	/// after startResetPuzzle, as long as the game is in the challenge state.
	/// </summary>
	private const float timeToReset=0f;
	
	/// <summary>
	/// Shared level state: spawned objects, step arrays, star and shot counters, and the
	/// ended/activated flags. Every load and reset rewrites it.
	/// </summary>
	public Puzzle Puzzles;
	/// <summary>
	/// Puzzle ID inside the current world. loadPuzzleFromXML matches it against the "ID" attribute,
	/// while savePuzzleStat uses it as a child index, so the two only agree when the XML children
	/// are in ID order.
	/// </summary>
	public int curPuzzle;

	private GameManager gameManager;

	/// <summary>
	/// Holds the whole puzzle save file. It is loaded once in Start, then both read and written
	/// while the game runs; each Save writes every pending change back to filepath.
	/// </summary>
	public XmlDocument xmlDoc=new XmlDocument();

	public bool inPuzzleMode;

	public int curWorld=1;
	/// <summary>
	/// Set by loadPuzzleFromXML when a puzzle with the requested ID exists in the world node. If it
	/// stays false, loading ends by returning to the main menu.
	/// </summary>
	public bool exists;

	public bool Editing;

	/// <summary>
	/// True between startResetPuzzle and doReset. While it is set, Update counts curTimeReset up
	/// instead of running puzzle logic.
	/// </summary>
	public bool reseting;
	float curTimeReset;
	public bool switching;

	public bool finishScreen;

	private string filepath;

	public GameObject[] prefabsElement;
	/// <summary>
	/// Live instances of prefabsElement, one slot per prefab index. placeObjects fills null slots
	/// with tutorial or prompt objects up to index 15, so prefabsElement needs at least 16 entries.
	/// </summary>
	public GameObject[] instElement;

	public endPuzzle puzzleEndMenu;
	public GameObject starPrefab;
	/// <summary>
	/// The level's target shot count, read from the puzzle's bestShot attribute and passed to
	/// shotShower.Show.
	/// </summary>
	public int bestNumShot;
	
	/// <summary>
	/// The target shot count read back in savePuzzleStat. It is handed to the end menu and also
	/// gates the player unlock.
	/// </summary>
	private int bestShot=100;
	/// <summary>
	/// Star count stored before this run, kept so the end menu and addStar can work with the gain.
	/// Example: stored 1, collected 3, so 2 stars are added.
	/// </summary>
	private int prevStars;

	private bool newTrophy;

	private bool onIphone;

	public bool showInfo;
	
	public bool timerStarted;

	public bool hasEndedOnce;

	public bool hasRated;

	Vector2 downMousePos;
	public Vector2 curOffset;
	public float maxXOffset;
	Vector2 prevOffset;

	public GameObject cameraFocus;

	public numShotShower shotShower;

	public OTContainer tokenCont;

	/// <summary>
	/// Name of a player unlocked by the last finish. It is empty when nothing new was unlocked.
	/// </summary>
	private string unlockedP=string.Empty;

	/// <summary>
	/// Play time of the current level. It counts only while timerStarted is set, and each
	/// successful XML load sets it back to 0.
	/// </summary>
	float timer;

	public AudioSource effectPlayer;
	public AudioSource applaudSource;
	public AudioClip shotShowSound;
	public AudioClip shotShowHide;
	public AudioClip applauseSound;
	/// <summary>
	/// True when a level is loaded fresh, false after a restart. When false, doReset and
	/// loadPuzzleFromXML keep the existing Zones and prefabDest arrays instead of rebuilding them.
	/// </summary>
	private bool newLevel=true;

	public Texture2D baseArena;

	public ParticleSystem endPart;

	bool hasFinishLevels;
	/// <summary>
	/// Seconds left between the level ending and the finish screen appearing. Update counts it down
	/// from 2.
	/// </summary>
	float timeBeforeFinish=2f;

	/// <summary>
	/// Stops the step info panel from opening more than once per level load.
	/// </summary>
	bool hasShownHint;
	/// <summary>
	/// Time since the info panel closed. Update adds to it until it passes 3.
	/// </summary>
	public float beforeCan;
	/// <summary>
	/// Time the info panel has been open. Update closes the panel automatically once this passes 6.
	/// </summary>
	float timeAutoSkipInfo;
	
	/// <summary>
	/// Picks the device flag from exact screen heights, then loads the save XML. Load throws if the
	/// file is missing, so it must already exist in persistentDataPath.
	/// </summary>
	void Start(){
		gameManager=GetComponent<GameManager>();
		// Only heights of exactly 1536 or 909 clear onIphone; every other height sets it. The flag
		// chooses the iPhone or iPad hint prefab folder.
		if(Screen.height==1536 || Screen.height==909){
			onIphone=false;
		}else{
			onIphone=true;
		}
		filepath=Application.persistentDataPath+"/xmlPuzzles.xml";
		xmlDoc.Load(filepath);
		curOffset=Vector2.zero;
	}

	public void pause(){
	}

	/// <summary>
	/// Counts the retry and arms a reset. newLevel is cleared after startResetPuzzle, but that is
	/// still in time because doReset only runs on a later Update; the restart therefore keeps the
	/// existing zones and obstacles.
	/// </summary>
	public void restartPuzzle(){
		gameManager.numRetry++;
		gameManager.aManager.changeRetry();
		switching=true;
		startResetPuzzle();
		newLevel=false;
	}
	
	/// <summary>
	/// Enters puzzle mode. It loads the sound clips, sizes instElement to match prefabsElement,
	/// creates element 0, builds the current puzzle, and spawns the end-of-level menu, kept hidden
	/// until activateFinishScreen.
	/// </summary>
	public void showPuzzleMode () {
		shotShowSound=(AudioClip) Resources.Load("Sons/barShow");
		shotShowHide=(AudioClip) Resources.Load("Sons/barShowHide");
		applauseSound=(AudioClip) Resources.Load("Sons/new/sfx_endstage_withfireworks");
		instElement=new GameObject[prefabsElement.Length];
		instElement[0] = Instantiate(prefabsElement[0]) as GameObject;
		StartPuzzle (curPuzzle,curWorld);
		inPuzzleMode = true;
		GameObject elem = Instantiate(Resources.Load("fondFinPuzzle")) as GameObject;
		puzzleEndMenu = elem.GetComponent<endPuzzle>();
		// On a 1136-pixel-wide screen, the end menu's activation effect moves 40 units to the
		// left.
		if(Screen.width==1136){
			puzzleEndMenu.activationEffect.position=new Vector3(puzzleEndMenu.activationEffect.position.x-40,puzzleEndMenu.activationEffect.position.y,puzzleEndMenu.activationEffect.position.z);
		}
	}

	/// <summary>
	/// Leaves puzzle mode. It resets the Puzzles state and destroys everything that puzzle mode
	/// created: end menu, zones, tutorial instances, obstacles, walls, stars, laser doors and hint.
	/// The arrays are then set to empty so that a later load starts clean.
	/// </summary>
	public void hidePuzzleMode(){
		OT.view.position=Vector2.zero;
		Puzzles.activated = false;
		Puzzles.playersPos = Vector2.zero;
		Puzzles.puckPos = Vector2.zero;
		Puzzles.players = 0;
		Puzzles.curStep=-1;
		Puzzles.ended=false;
		Destroy(puzzleEndMenu.gameObject);
		foreach(zone i in Puzzles.Zones){
			Destroy(i.gameObject);
		}
		// instElement slots can be null because placeObjects only fills some of them.
		foreach(GameObject i in instElement){
			if(i!=null){
				Destroy(i);
			}
		}
		foreach(GameObject i in Puzzles.prefabDest){
			Destroy(i);
		}
		foreach(GameObject i in Puzzles.wallsObject){
			Destroy(i);
		}
		foreach(collectible i in Puzzles.stars){
			if(i!=null){
				Destroy(i.gameObject);
			}
		}

		// Laser doors go through destroyMe rather than Destroy, and this array is not cleared
		// here; loadPuzzleFromXML reallocates it on the next load.
		foreach(GameObject i in Puzzles.laserDoors){
			i.GetComponent<laserDoor>().destroyMe();
		}
		Destroy(Puzzles.hint);
		gameManager.hidePlayers();
		Puzzles.Zones=new zone[0];
		Puzzles.prefabDest=new GameObject[0];
		Puzzles.wallsObject=new GameObject[0];
		Puzzles.stars=new collectible[0];
		hasEndedOnce=false;
		finishScreen=false;
		Destroy(puzzleEndMenu);
		inPuzzleMode = false;
	}

	/// <summary>
	/// Arms a reset that Update carries out. It clears the offset, restarts the finish countdown,
	/// and disables the current player's collider until doReset rebuilds the level.
	/// </summary>
	public void startResetPuzzle(){
		curOffset=Vector2.zero;
		reseting=true;
		timeBeforeFinish=2f;
		curTimeReset=0;
		if(gameManager.Player!=null){
			gameManager.Player.otActor.collider.enabled=false;
		}
	}
	/// <summary>
	/// Performs the reset: clears Puzzles state, destroys level objects, reloads the same puzzle
	/// from XML, and places a new player. Zones and prefabDest are destroyed only when newLevel is
	/// set; on a restart they stay and loadPuzzleFromXML reuses or replaces them slot by slot.
	/// </summary>
	void doReset(){
		hasShownHint=false;
		resetOffset();
		gameManager.Player.curGrav=Vector2.zero;
		Puzzles.activated = false;
		Puzzles.playersPos=Vector2.zero;
		Puzzles.puckPos=Vector2.zero;
		reseting=false;
		Puzzles.players = 0;
		Puzzles.curStep=-1;
		Puzzles.ended=false;
		// On a restart, the disappear particles play where the old player stood before hidePlayers
		// removes it.
		if(!newLevel){
			if(gameManager.Player!=null){
				gameManager.partPlayerDisapear.transform.position=gameManager.Player.transform.position;
				gameManager.partPlayerDisapear.Simulate(0.005f,true);
				gameManager.partPlayerDisapear.Play();
			}
		}
		if(newLevel){
			foreach(zone i in Puzzles.Zones){
				Destroy(i.gameObject);
			}
			foreach(GameObject i in Puzzles.prefabDest){
				Destroy(i);
			}
		}
		foreach(GameObject i in Puzzles.wallsObject){
			Destroy(i);
		}
		foreach(collectible i in Puzzles.stars){
			if(i!=null){
				Destroy(i.gameObject);
			}
		}
		foreach(GameObject i in Puzzles.laserDoors){
			i.GetComponent<laserDoor>().destroyMe();
		}
		gameManager.hidePlayers();
		if(newLevel){
			Puzzles.Zones=new zone[0];
			Puzzles.prefabDest=new GameObject[0];
		}
		Puzzles.wallsObject=new GameObject[0];
		Puzzles.stars=new collectible[0];
		// These player flags are set on the old player reference, before placeObjects swaps
		// gameManager.Player for a new instance.
		gameManager.Player.inZone=true;
		gameManager.Player.isMouseDownOn=false;
		gameManager.Player.isMouseDownHandle=false;
		gameManager.canPlay=true;
		if(Puzzles.hint!=null){
			Destroy(Puzzles.hint);
		}
		loadPuzzleFromXML(curPuzzle,curWorld);
		placeObjects();
		switching=false;
		Puzzles.activated = true;
		// If loading left a current step that is not a Hint, the info panel opens right away with
		// the target shot count. hasShownHint then stops Update from opening it a second time.
		if(Puzzles.curStep!=-1 && Puzzles.stepType[Puzzles.curStep]!="Hint" && !hasShownHint){
			showInfo=true;
			hasShownHint=true;
			effectPlayer.clip=shotShowSound;
			if(gameManager.playSFX){
				effectPlayer.Play ();
			}
			shotShower.Show(bestNumShot);
		}
	}

	void doSwitch(){
		startResetPuzzle();
	}

	IEnumerator willClose(){
		yield return new WaitForSeconds(0.7f);
	}

	/// <summary>
	/// Moves to the next puzzle. Past index 11 the world counts as finished: the next world's intro
	/// cutscene may be unlocked, unless the world is 99 or 6, and the game returns to the main
	/// menu. Otherwise a switch reset is armed.
	/// </summary>
	public void nextPuzzle(){
		hasShownHint=false;
		curPuzzle = curPuzzle+1;
		newLevel=true;
		if(curPuzzle>11){
			// The cutscene name is built from gameManager.pManager.curWorld, while the check and
			// nextCutscene use this class's curWorld.
			if(curWorld!=99 && curWorld!=6 && !gameManager.cManager.hasPlayed(curWorld+1)){
				gameManager.cManager.unlockCutscene("cIntro"+(gameManager.pManager.curWorld+1).ToString());
				gameManager.nextCutscene=curWorld+1;
			}
			finishScreen=true;
			gameManager.clicked=false;
			gameManager.switchToMainMenu();
		}else{
			Puzzles.restart();
			switching=true;
			doSwitch();
			showInfo=false;
		}
		Puzzles.activated = false;
	}

	/// <summary>
	/// Loads a puzzle as a fresh level, so zones and obstacles are rebuilt. It then places tutorial
	/// prompts and the player.
	/// </summary>
	public void StartPuzzle (int _numPuzzle,int _world) {
		newLevel=true;
		hasShownHint=false;
		curPuzzle = _numPuzzle;
		curWorld=_world;
		loadPuzzleFromXML(curPuzzle,curWorld);
		placeObjects();
	}

	/// <summary>
	/// Spawns one-time tutorial prompts for specific world and puzzle pairs while their GameManager
	/// "done once" flag is still false, then creates and positions the player. Each prompt is
	/// created only if its slot is empty, so repeated calls on resets never duplicate it.
	/// </summary>
	void placeObjects(){
		if(curWorld==1 && curPuzzle==0){
			if(instElement[1]==null && !gameManager.hasMovedOnce){
				instElement[1]=Instantiate(prefabsElement[1]) as GameObject;
			}
			if(instElement[2]==null && !gameManager.hasThrownOnce){
				instElement[2]=Instantiate(prefabsElement[2]) as GameObject;
			}
			if(instElement[3]==null && !gameManager.hasLaunchedOnce){
				instElement[3]=Instantiate(prefabsElement[3]) as GameObject;
			}
			if(instElement[4]==null && !gameManager.hasCaughtOnce){
				instElement[4]=Instantiate(prefabsElement[4]) as GameObject;
			}
		}
		// The two prompts at slots 5 and 6 have no world or puzzle condition, so they appear on
		// any level until their flag is set.
		if(!gameManager.hasLanguetteOnce && instElement[5]==null){
			instElement[5]=Instantiate(prefabsElement[5]) as GameObject;
		}
		if(!gameManager.hasCanceledOnce && instElement[6]==null){
			instElement[6]=Instantiate(prefabsElement[6]) as GameObject;
		}
		if(!gameManager.hasCanonOnce && curWorld==4 && curPuzzle==0 && instElement[7]==null){
			instElement[7]=Instantiate(prefabsElement[7]) as GameObject;
		}
		if(!gameManager.hasMoverOnce && curWorld==3 && curPuzzle==6 && instElement[8]==null){
			instElement[8]=Instantiate(prefabsElement[8]) as GameObject;
		}
		if(!gameManager.hasRotatorOnce && curWorld==4 && curPuzzle==6 && instElement[9]==null){
			instElement[9]=Instantiate(prefabsElement[9]) as GameObject;
		}
		if(!gameManager.hasPuncherOnce && curWorld==5 && curPuzzle==0 && instElement[10]==null){
			instElement[10]=Instantiate(prefabsElement[10]) as GameObject;
		}
		if(!gameManager.hasGravityOnce && curWorld==5 && curPuzzle==6 && instElement[11]==null){
			instElement[11]=Instantiate(prefabsElement[11]) as GameObject;
		}
		if(!gameManager.hasCaughtBisOnce && curWorld==1 && curPuzzle==1 && instElement[12]==null){
			instElement[12]=Instantiate(prefabsElement[12]) as GameObject;
		}
		if(!gameManager.hasBreakableOnce && curWorld==2 && curPuzzle==0 && instElement[13]==null){
			instElement[13]=Instantiate(prefabsElement[13]) as GameObject;
		}
		if(!gameManager.hasToggleOnce && curWorld==2 && curPuzzle==6 && instElement[14]==null){
			instElement[14]=Instantiate(prefabsElement[14]) as GameObject;
		}
		// Slot 15 is the rating prompt. Whether it appears depends on the hasRated attribute of
		// the first Player element in GameManager's own XML document, not on xmlDoc.
		if(instElement[15]==null){
			XmlNodeList elemList=gameManager.xmlDoc.GetElementsByTagName("Player");
			hasRated=bool.Parse(elemList.Item(0).Attributes["hasRated"].Value);
			if(!hasRated){
				instElement[15]=Instantiate(prefabsElement[15]) as GameObject;
			}
		}
		hasShownHint=false;
		// A new player is created on every call at Puzzles.playersPos, which the start zone set
		// during loadPuzzleFromXML. It replaces gameManager.Player, and its token texture is
		// loaded by the player's name.
		GameObject player = Instantiate(gameManager.getPlayerPrefab(),Puzzles.playersPos,Quaternion.identity) as GameObject;
		gameManager.Player = player.GetComponent<Actors>();
		gameManager.Player.otActor.image=(Texture2D) Resources.Load("tokens/token_"+gameManager.Player.theName);
		gameManager.Player.otActor.size=new Vector2(115,115);
		gameManager.Player.startScale=new Vector2(115,115);
		gameManager.Player.otActor.position = Puzzles.playersPos;
		// World 1, puzzle 2 starts the player 170 units left of and 130 units below the
		// zone-derived position.
		if(curWorld==1 && curPuzzle==2){
			gameManager.Player.otActor.position=new Vector2(gameManager.Player.otActor.position.x-170,gameManager.Player.otActor.position.y-130);
		}
		gameManager.Player.setChildPos();
		// movingDirection starts at the player's own position, so the player does not drift toward
		// a stale target.
		gameManager.Player.movingDirection=gameManager.Player.otActor.position;
		Puzzles.activated = true;
	}

	IEnumerator placePart(){
		yield return new WaitForSeconds(0.5f);
		gameManager.Player.sparkEffect.transform.localPosition=new Vector3(0,0,-1);
	}

	void loadWithWorldTexture(XmlNodeList puzzleList){
	}

	/// <summary>
	/// Builds one puzzle from the World&lt;_World&gt; node in two passes. The first pass counts
	/// node types so arrays can be sized; the second instantiates and places each object, using
	/// running indexes into those arrays. If no child has a matching ID, it returns to the main
	/// menu.
	/// </summary>
	void loadPuzzleFromXML(int ID, int _World){
		exists = false;
		hasShownHint=false;
		// Assumes a World<_World> element exists. Item(0) is null otherwise, and reading
		// ChildNodes from it throws.
		XmlNodeList worldList = xmlDoc.GetElementsByTagName("World"+_World.ToString());
		XmlNodeList puzzleList = worldList.Item(0).ChildNodes;
		foreach(XmlNode child in puzzleList){
			if(child.Attributes["ID"].Value==ID.ToString()){
				exists = true;
				timer=0;
				XmlNodeList childList = child.ChildNodes;
				// A per-level background texture, looked up by device type, world and ID. When one
				// is found it replaces the arena background and hides the table, and walls and
				// Hint nodes are skipped further down.
				Texture2D preText = null;
				if(gameManager.curDevice==GameManager.Device.ipad){
					preText=(Texture2D) Resources.Load("lvls/ipad/"+_World+"/"+ID);
				}else if(gameManager.curDevice==GameManager.Device.iphoneRet){
					preText=(Texture2D) Resources.Load("lvls/iphone/"+_World+"/"+ID);
				}
				if(preText!=null){
					GameObject arena = GameObject.Find("arena(Clone)");
					arena.transform.FindChild("fond").renderer.material.mainTexture=preText;
					arena.transform.FindChild("table").gameObject.SetActive(false); 
				}else{
					GameObject arena = GameObject.Find("arena(Clone)");
					arena.transform.FindChild("fond").renderer.material.mainTexture=baseArena;
					arena.transform.FindChild("table").gameObject.SetActive(true);
				}
				int nbSteps=0;
				int nbObstacles=0;
				int nbZones=0;
				int nbStars=0;
				int nbWalls=0;
				int nbLaser=0;
				// First pass. The counts must match exactly what the second pass writes: walls are
				// counted only without a background texture, and Hint steps only when their done
				// attribute is "False".
				foreach(XmlNode childpuzzle in childList){
					switch(childpuzzle.Name){
					    case "Stars":
						nbStars++;
						break;
					    case "Step":
						if(childpuzzle.ChildNodes.Item(0).InnerText=="Hint"){
							if(childpuzzle.Attributes["done"].Value=="False"){
								nbSteps++;
							}
						}else{
							nbSteps++;
						}
						break;
					    case "Player":
						nbZones++;
						break;
					    case "End":
						nbZones++;
						break;
					    case "wall":
						if(preText==null){
							nbWalls++;
						}
						break;
					    case "laserDoor":
						nbLaser++;
						break;
					}
					// Every obstacle type listed here uses one prefabDest slot, and each branch in
					// the second pass advances curObs once per node, including when it keeps an
					// existing object.
					if(childpuzzle.Name=="mover" || childpuzzle.Name=="rotator" || childpuzzle.Name=="prefabDest"
					     || childpuzzle.Name=="puncher" || childpuzzle.Name=="canon" || childpuzzle.Name=="cog" 
					     || childpuzzle.Name=="toggle" ||childpuzzle.Name=="collision" || childpuzzle.Name=="btnGravite"
					     || childpuzzle.Name=="liquid" || childpuzzle.Name=="rollingmat"){
						nbObstacles++;
					}




				}
				bestNumShot=int.Parse(child.Attributes["bestShot"].Value);
				Puzzles.numStars=nbStars;
				Puzzles.stepType = new string[nbSteps];
				Puzzles.textForNote = new string[nbSteps];
				Puzzles.shakeForNote = new bool[nbSteps];
				Puzzles.Positions = new Vector2[nbSteps];	
				// On a restart, the Zones and prefabDest arrays survive with their objects, so the
				// second pass can keep or replace them per slot.
				if(newLevel){
					Puzzles.prefabDest=new GameObject[nbObstacles];
					Puzzles.Zones = new zone[nbZones];
				}
				gameManager.partPouss.Stop();
				// Star storage has a fixed room for 30 entries; numStars holds the real count.
				Puzzles.stars=new collectible[30];
				Puzzles.wallsObject=new GameObject[nbWalls];
				Puzzles.laserDoors=new GameObject[nbLaser];
				Puzzles.collectedStars=0;
				Puzzles.shots=0;
				int cur=0;
				int curObs=0;
				int curStars=0;
				int curZone=0;
				int curWall=0;
				int curLaser=0;
				// Start time two seconds from now, handed to every puncher's init.
				float timeCatcher=Time.time+2f;
				foreach(XmlNode childpuzzle in childList){
					if(childpuzzle.Name=="Player"){
						XmlNodeList childList2=childpuzzle.ChildNodes;
						GameObject preZone;
						// A zone left in this slot from a restart is destroyed. Start and end
						// zones are always rebuilt, unlike some obstacles.
						if(Puzzles.Zones[curZone]!=null){
							Destroy(Puzzles.Zones[curZone].gameObject);
						}
						if(onIphone){
							preZone = ((GameObject)Instantiate(Resources.Load("Prefabs/zones/z"+childList2.Item(0).InnerText), Vector3.zero, Quaternion.identity));
							Puzzles.Zones[curZone] = preZone.GetComponent<zone>();
						}else{
							preZone = ((GameObject)Instantiate(Resources.Load("Prefabs/zones/z"+childList2.Item(0).InnerText), Vector3.zero, Quaternion.identity));
							Puzzles.Zones[curZone] = preZone.GetComponent<zone>();
						}
						Puzzles.Zones[curZone].GetComponent<OTSprite>().position = new Vector2(
							float.Parse(childpuzzle.Attributes["x"].Value),
							float.Parse(childpuzzle.Attributes["y"].Value));
						Puzzles.Zones[curZone].GetComponent<OTSprite>().rotation = float.Parse(childpuzzle.Attributes["rot"].Value);
						curZone++;
						// The zone marked player="True" sets the spawn point at its corner offset
						// by half its size. Example: zone at (340, -510), size 340 by 340, gives
						// (510, -680). That zone is activated and players goes up by one.
						if(bool.Parse(childpuzzle.Attributes["player"].Value)){
							Puzzles.playersPos = new Vector2((float.Parse(childpuzzle.Attributes["x"].Value)+( Puzzles.Zones[curZone-1].otThis.size.x/2)), float.Parse(childpuzzle.Attributes["y"].Value)- (Puzzles.Zones[curZone-1].otThis.size.y/2));
							Puzzles.Zones[curZone-1].setActive();
							Puzzles.players++;
						}
					}
					// Hint prefabs load from the iPhone or iPad folder depending on onIphone. They
					// are skipped when a background texture is in use.
					if(childpuzzle.Name=="Hint" && preText==null){
						if(onIphone){
							Puzzles.hint=(GameObject) Instantiate(Resources.Load("Prefabs/Hints/iPhone/"+childpuzzle.InnerText), Vector3.zero, Quaternion.identity);
						}else{
							Puzzles.hint=(GameObject) Instantiate(Resources.Load("Prefabs/Hints/iPad/"+childpuzzle.InnerText), Vector3.zero, Quaternion.identity);
						}
					}
					if(childpuzzle.Name=="End")
					{
						XmlNodeList childList2=childpuzzle.ChildNodes;
						GameObject preZone;
						if(Puzzles.Zones[curZone]!=null){
							Destroy(Puzzles.Zones[curZone].gameObject);
						}
						if(onIphone){
							preZone = ((GameObject)Instantiate(Resources.Load("Prefabs/zones/e"+childList2.Item(0).InnerText), Vector3.zero, Quaternion.identity));
							Puzzles.Zones[curZone] = preZone.GetComponent<zone>();
						}else{
							preZone = ((GameObject)Instantiate(Resources.Load("Prefabs/zones/e"+childList2.Item(0).InnerText), Vector3.zero, Quaternion.identity));
							Puzzles.Zones[curZone] = preZone.GetComponent<zone>();
						}
						Puzzles.Zones[curZone].GetComponent<OTSprite>().position = new Vector2(
							float.Parse(childpuzzle.Attributes["x"].Value),
							float.Parse(childpuzzle.Attributes["y"].Value));
						// The money loot point is placed at the end zone's corner, offset by half
						// its size, and 10 units closer in z.
						gameManager.moneyLootPosition.position=new Vector3(Puzzles.Zones[curZone].transform.position.x+Puzzles.Zones[curZone].otThis.size.x/2,Puzzles.Zones[curZone].transform.position.y-Puzzles.Zones[curZone].otThis.size.y/2,Puzzles.Zones[curZone].transform.position.z-10);
						Puzzles.Zones[curZone].GetComponent<OTSprite>().rotation = float.Parse(childpuzzle.Attributes["rot"].Value);
						Puzzles.Zones[curZone].end=true;
						curZone++;
					}
					if(childpuzzle.Name=="Stars"){
						GameObject preStar = (GameObject)Instantiate(starPrefab, Vector3.zero, Quaternion.identity);
						Puzzles.stars[curStars] = preStar.GetComponent<collectible>();
						Puzzles.stars[curStars].otThis.position = new Vector2(
							float.Parse(childpuzzle.Attributes["x"].Value),
							float.Parse(childpuzzle.Attributes["y"].Value));
						// A star moves only if it has a moveX attribute; moveY is then required as
						// well. Other stars stay still.
						if(childpuzzle.Attributes.GetNamedItem("moveX")!=null){
							Puzzles.stars[curStars].direction=new Vector2(float.Parse(childpuzzle.Attributes["moveX"].Value),float.Parse(childpuzzle.Attributes["moveY"].Value));
						}else{
							Puzzles.stars[curStars].direction=Vector2.zero;
						}
						curStars++;
					}
					// A Hint step is read only once ever: its done attribute turns "True" and the
					// file is saved immediately, so the first pass skips it on later loads. Other
					// steps are read on every load.
					if(childpuzzle.Name=="Step"){
						XmlNodeList childList2 = childpuzzle.ChildNodes;
						if(childList2.Item(0).InnerText=="Hint"){
							if(childpuzzle.Attributes["done"].Value=="False"){
								XmlElement elem = (XmlElement)childpuzzle;
								elem.SetAttribute("done","True");
								xmlDoc.Save(filepath);
								Puzzles.stepType[cur]=childList2.Item(0).InnerText;
								Puzzles.shakeForNote[cur]=bool.Parse(childList2.Item(1).Attributes["shake"].Value);
								Puzzles.textForNote[cur]=childList2.Item(1).InnerText;
								cur++;
							}
						}else{
							Puzzles.stepType[cur]=childList2.Item(0).InnerText;
							Puzzles.textForNote[cur]=childList2.Item(1).InnerText;
							cur++;
						}
					}
					if(childpuzzle.Name=="score"){
						Puzzles.maxScore = int.Parse(childpuzzle.InnerText);
					}
					// Door height is 170 times the length attribute; for example, length 3 gives
					// 170 by 510. Every child node of the door becomes a linked button that holds
					// a reference back to this door.
					if(childpuzzle.Name=="laserDoor"){
						GameObject laser=(GameObject) Instantiate(Resources.Load("Prefabs/laserDoor"));
						laserDoor doorLogic=laser.GetComponent<laserDoor>();
						doorLogic.otThis.size=new Vector2(170,170*int.Parse(childpuzzle.Attributes["length"].Value));
						doorLogic.otThis.position=new Vector2(float.Parse(childpuzzle.Attributes["x"].Value),float.Parse(childpuzzle.Attributes["y"].Value));
						doorLogic.otThis.rotation=int.Parse(childpuzzle.Attributes["rot"].Value);
						XmlNodeList buttons=childpuzzle.ChildNodes;
						doorLogic.btns=new btnLaser[buttons.Count];
						int curButton=0;
						foreach(XmlNode btnVariables in buttons){
							GameObject curButt=(GameObject) Instantiate(Resources.Load("Prefabs/btnLaser"));
							doorLogic.btns[curButton]=curButt.GetComponent<btnLaser>();
							doorLogic.btns[curButton].curDoor=doorLogic;
							doorLogic.btns[curButton].otThis.position=new Vector2(float.Parse(btnVariables.Attributes["x"].Value),float.Parse(btnVariables.Attributes["y"].Value));
							doorLogic.btns[curButton].otThis.rotation=float.Parse(btnVariables.Attributes["rot"].Value);
							curButton++;
						}
						Puzzles.laserDoors[curLaser]=laser;
						curLaser++;
					}
					// Diagonal wall pieces are shifted by 170 units: variant 1 up, variant 2 left
					// and up, variant 3 left. The "i" forms shift the same way.
					if(childpuzzle.Name=="wall" && preText==null){
						Puzzles.wallsObject[curWall] = (GameObject)Instantiate(Resources.Load("Prefabs/tiles/m"+childpuzzle.InnerText), Vector3.zero, Quaternion.identity);
						if("m"+childpuzzle.InnerText=="mDiag1" || "m"+childpuzzle.InnerText=="mDiag1i"){
							Puzzles.wallsObject[curWall].GetComponent<OTSprite>().position = new Vector2(
								float.Parse(childpuzzle.Attributes["x"].Value),
								float.Parse(childpuzzle.Attributes["y"].Value)+170);
						}else if("m"+childpuzzle.InnerText=="mDiag2" || "m"+childpuzzle.InnerText=="mDiag2i"){
							Puzzles.wallsObject[curWall].GetComponent<OTSprite>().position = new Vector2(
								float.Parse(childpuzzle.Attributes["x"].Value)-170,
								float.Parse(childpuzzle.Attributes["y"].Value)+170);
						}else if("m"+childpuzzle.InnerText=="mDiag3" || "m"+childpuzzle.InnerText=="mDiag3i"){
							Puzzles.wallsObject[curWall].GetComponent<OTSprite>().position = new Vector2(
								float.Parse(childpuzzle.Attributes["x"].Value)-170,
								float.Parse(childpuzzle.Attributes["y"].Value));
						}else{
							Puzzles.wallsObject[curWall].GetComponent<OTSprite>().position = new Vector2(
							float.Parse(childpuzzle.Attributes["x"].Value),
							float.Parse(childpuzzle.Attributes["y"].Value));
						}
						Puzzles.wallsObject[curWall].GetComponent<OTSprite>().depth=0;
						Puzzles.wallsObject[curWall].GetComponent<OTSprite>().rotation = float.Parse(childpuzzle.Attributes["rot"].Value);
						// Tiles whose look depends on rotation refresh their graphic after the
						// rotation is set.
						if(Puzzles.wallsObject[curWall].GetComponent<graphicDependsRot>()!=null){
							Puzzles.wallsObject[curWall].GetComponent<graphicDependsRot>().checkChange();
						}
						curWall++;
					}
					// Toggles, liquids and rolling mats are always replaced, even on a restart.
					// The prefab path comes from the length attribute, except for liquid, which
					// uses the node text.
					if(childpuzzle.Name=="toggle" || childpuzzle.Name=="liquid" || childpuzzle.Name=="rollingmat"){
						if(Puzzles.prefabDest[curObs]!=null){
							Destroy(Puzzles.prefabDest[curObs].gameObject);
						}
						string obstaclePath = childpuzzle.Name=="toggle" ? "Prefabs/toggle/toggle1"+childpuzzle.Attributes["length"].Value
							: childpuzzle.Name=="liquid" ? "Prefabs/liquid/liquid"+childpuzzle.InnerText : "Prefabs/obstacles/rollingmat"+childpuzzle.Attributes["length"].Value;
						Puzzles.prefabDest[curObs]=(GameObject)Instantiate(Resources.Load(obstaclePath), Vector3.zero, Quaternion.identity);
						Puzzles.prefabDest[curObs].GetComponent<OTSprite>().position = new Vector2(
							float.Parse(childpuzzle.Attributes["x"].Value),
							float.Parse(childpuzzle.Attributes["y"].Value));	
						Puzzles.prefabDest[curObs].GetComponent<OTSprite>().rotation = float.Parse(childpuzzle.Attributes["rot"].Value);	
						curObs++;
					}
					// A gravity button starts the partPouss particles, which were stopped earlier
					// in this load, and reads its four direction flags from the node attributes.
					if(childpuzzle.Name=="btnGravite"){
						gameManager.partPouss.Play();
						if(Puzzles.prefabDest[curObs]!=null){
							Destroy(Puzzles.prefabDest[curObs].gameObject);
						}
						Puzzles.prefabDest[curObs]=(GameObject)Instantiate(Resources.Load("Prefabs/obstacles/btnGravite"), Vector3.zero, Quaternion.identity);
						btnGrave pBtn=Puzzles.prefabDest[curObs].GetComponent<btnGrave>();
						pBtn.otThis.position = new Vector2(
							float.Parse(childpuzzle.Attributes["x"].Value),
							float.Parse(childpuzzle.Attributes["y"].Value));	
						pBtn.otThis.rotation = float.Parse(childpuzzle.Attributes["rot"].Value);
						pBtn.Up=bool.Parse(childpuzzle.Attributes["Up"].Value);
						pBtn.Down=bool.Parse(childpuzzle.Attributes["Down"].Value);
						pBtn.Left=bool.Parse(childpuzzle.Attributes["Left"].Value);
						pBtn.Right=bool.Parse(childpuzzle.Attributes["Right"].Value);
						curObs++;
					}
					// Invisible collision blocks, puncher, rotator, cog and mover are created only
					// when their slot is empty, so a restart keeps the existing instance and its
					// state.
					if(childpuzzle.Name=="collision"){
						if(Puzzles.prefabDest[curObs]==null){
							Puzzles.prefabDest[curObs]=(GameObject)Instantiate(Resources.Load("Prefabs/obstacles/invisible"), Vector3.zero, Quaternion.identity);
							Puzzles.prefabDest[curObs].GetComponent<OTSprite>().position = new Vector2(
								float.Parse(childpuzzle.Attributes["x"].Value),
								float.Parse(childpuzzle.Attributes["y"].Value));	
							Puzzles.prefabDest[curObs].GetComponent<OTSprite>().rotation = float.Parse(childpuzzle.Attributes["rot"].Value);	
							// Size is the xLenght and yLenght attributes times 170. The block is
							// hidden when a background texture is in use.
							Puzzles.prefabDest[curObs].GetComponent<OTSprite>().size=new Vector2(float.Parse(childpuzzle.Attributes["xLenght"].Value)*170,float.Parse(childpuzzle.Attributes["yLenght"].Value)*170);
						if(preText!=null){
							Puzzles.prefabDest[curObs].renderer.enabled=false;
						}
						}
						curObs++;
					}
					if(childpuzzle.Name=="puncher"){
						if(Puzzles.prefabDest[curObs]==null){
							GameObject leObstacle = (GameObject)Instantiate(Resources.Load("Prefabs/puncher"));
							puncher pPuncher=leObstacle.GetComponent<puncher>();
							pPuncher.otThis._position=new Vector2(
								
								float.Parse(childpuzzle.Attributes["x"].Value),
								float.Parse(childpuzzle.Attributes["y"].Value));
							pPuncher.changeGloveRot(int.Parse(childpuzzle.Attributes["rot"].Value));
							Puzzles.prefabDest[curObs]=leObstacle;
							pPuncher.init(new Vector2(0.5f,-0.5f),timeCatcher);
						}
						curObs++;
					} 
					if(childpuzzle.Name=="rotator")
					{
						if(Puzzles.prefabDest[curObs]==null){					
							// The position and rotation limits are written onto the loaded prefab
							// asset before it is instantiated, so the clone starts with them.
							GameObject _prefabDest = (GameObject)Resources.Load("Prefabs/obstacles/rotator");
							OTObject preObst = _prefabDest.GetComponent<OTSprite>();
							preObst._position = new Vector2(
								
								float.Parse(childpuzzle.Attributes["x"].Value),
								float.Parse(childpuzzle.Attributes["y"].Value));
							preObst.GetComponent<wallRotator>().startRot = int.Parse(childpuzzle.Attributes["startRot"].Value);
							preObst.GetComponent<wallRotator>().endRot = int.Parse(childpuzzle.Attributes["endRot"].Value);
							Puzzles.prefabDest[curObs] = (GameObject)Instantiate(_prefabDest, new Vector3(0,0,0), Quaternion.identity);
							Puzzles.prefabDest[curObs].GetComponent<wallRotator>().leStart(int.Parse(childpuzzle.Attributes["startRot"].Value));
						}
						curObs++;
					}
					if(childpuzzle.Name=="cog")
					{
						if(Puzzles.prefabDest[curObs]==null){					
							GameObject _prefabDest = (GameObject)Resources.Load("Prefabs/obstacles/cog");
							OTObject preObst = _prefabDest.GetComponent<OTSprite>();
							preObst._position = new Vector2(
								
								float.Parse(childpuzzle.Attributes["x"].Value),
								float.Parse(childpuzzle.Attributes["y"].Value));
							
							Puzzles.prefabDest[curObs] = (GameObject)Instantiate(_prefabDest, new Vector3(0,0,0), Quaternion.identity);
						}
						curObs++;
					}
					if(childpuzzle.Name=="mover")
					{
						if(Puzzles.prefabDest[curObs]==null){					
							GameObject _prefabDest = (GameObject)Resources.Load("Prefabs/obstacles/Mover");
							OTObject preObst = _prefabDest.GetComponent<OTSprite>();
							preObst._position = new Vector2(
	
								float.Parse(childpuzzle.Attributes["x"].Value),
								float.Parse(childpuzzle.Attributes["y"].Value));
							Puzzles.prefabDest[curObs] = (GameObject)Instantiate(_prefabDest, new Vector3(0,0,0), Quaternion.identity);
							Puzzles.prefabDest[curObs].GetComponent<wallMover>().isUp=bool.Parse(childpuzzle.Attributes["isUp"].Value);
							// isUp chooses the fixed axis passed to setCoordinate: the y attribute
							// for vertical movers, x otherwise. min and max must be integers.
							if(childpuzzle.Attributes["isUp"].Value=="True"){
								Puzzles.prefabDest[curObs].GetComponent<wallMover>().setCoordinate(int.Parse(childpuzzle.Attributes["min"].Value),int.Parse(childpuzzle.Attributes["max"].Value),float.Parse(childpuzzle.Attributes["y"].Value));
							}else{
								Puzzles.prefabDest[curObs].GetComponent<wallMover>().setCoordinate(int.Parse(childpuzzle.Attributes["min"].Value),int.Parse(childpuzzle.Attributes["max"].Value),float.Parse(childpuzzle.Attributes["x"].Value));
							}
							Puzzles.prefabDest[curObs].GetComponent<wallMover>().setRotation(Mathf.RoundToInt(float.Parse(childpuzzle.Attributes["rot"].Value)));
						}
						curObs++;
					}
					// Cannons are always rebuilt. The canonFond child is detached so that later
					// rotation of the cannon does not carry it; it takes the cannon's size and
					// sits one depth step away.
					if(childpuzzle.Name=="canon")
					{
						if(Puzzles.prefabDest[curObs]!=null){
							Destroy(Puzzles.prefabDest[curObs].gameObject);
						}					
						GameObject _prefabDest = (GameObject)Instantiate(Resources.Load("Prefabs/obstacles/canon"));
						OTSprite preObst = _prefabDest.GetComponent<OTSprite>();
						preObst._position = new Vector2(
						
							float.Parse(childpuzzle.Attributes["x"].Value),
						float.Parse(childpuzzle.Attributes["y"].Value));
						Puzzles.prefabDest[curObs] = _prefabDest;
						Canon pCanon=Puzzles.prefabDest[curObs].GetComponent<Canon>();
						pCanon.maxRotation=Mathf.RoundToInt(int.Parse(childpuzzle.Attributes["maxRot"].Value));
						pCanon.startRotation=Mathf.RoundToInt(int.Parse(childpuzzle.Attributes["startRot"].Value));
						pCanon.minRotation=Mathf.RoundToInt(int.Parse(childpuzzle.Attributes["minRot"].Value));
						pCanon.GetComponent<OTSprite>().rotation=pCanon.startRotation;
						Transform fond=pCanon.transform.FindChild("canonFond").transform;
						fond.transform.parent=null;
						fond.GetComponent<OTSprite>().size=preObst.size;
						fond.GetComponent<OTSprite>().position=new Vector2(float.Parse(childpuzzle.Attributes["x"].Value),float.Parse(childpuzzle.Attributes["y"].Value));
						fond.GetComponent<OTSprite>().depth=preObst.depth+1;
						curObs++;
					}
					// A destructible bar whose width is length times 170 and whose height is 54.
					if(childpuzzle.Name=="prefabDest")
					{
						if(Puzzles.prefabDest[curObs]!=null){
							Destroy(Puzzles.prefabDest[curObs].gameObject);
						}					
						GameObject _prefabDest = (GameObject)Resources.Load("Prefabs/obstacles/obstackeTest");
						Puzzles.prefabDest[curObs] = (GameObject)Instantiate(_prefabDest, new Vector3(0,0,0), Quaternion.identity);
						OTSprite preObst = Puzzles.prefabDest[curObs].GetComponent<OTSprite>();
						preObst._rotation = int.Parse(childpuzzle.Attributes["rot"].Value);
						preObst._position = new Vector2(
								float.Parse(childpuzzle.Attributes["x"].Value),
						float.Parse(childpuzzle.Attributes["y"].Value));
						destructible dest = Puzzles.prefabDest[curObs].GetComponent<destructible>();
						dest.startObs(0,false,new Vector2(int.Parse(childpuzzle.Attributes["length"].Value)*170f,54f));
						curObs++;
					}
				}
			}
		}
		if(!exists){
			gameManager.switchToMainMenu();
		}
	}

	/// <summary>
	/// Builds one level icon per puzzle in a world, from the stored bestShot, curBestShot, stars
	/// and ID attributes, laid out in rows of three. Example: the first icon sits at (centerX-336,
	/// 378) and the fourth at (centerX-336, 102).
	/// </summary>
	public GameObject[] getLevelIcons(int _world){
		XmlNodeList worldList = xmlDoc.GetElementsByTagName("World"+_world.ToString());
		XmlNodeList puzzles = worldList.Item(0).ChildNodes;
		GameObject[] tempArray=new GameObject[puzzles.Count];
		int curTemp=0;
		int posY=1;
		int posX=1;
		int trophyNum=gameManager.getNumTrophies();
		float centerX=gameManager.levelSelect.GetComponent<effectWhenActivated>().position.x;

		foreach(XmlNode puzzle in puzzles){
			GameObject element = OT.CreateObject("lvlIcon");
			levelIcon pLvl = element.GetComponent<levelIcon>();
			pLvl.otThis.spriteContainer=OT.ContainerByName("atlasInterface");
			pLvl.bestShot=int.Parse(puzzle.Attributes["bestShot"].Value );
			pLvl.curBestShot = int.Parse(puzzle.Attributes["curBestShot"].Value);
			pLvl.stars=int.Parse(puzzle.Attributes["stars"].Value );
			pLvl.world=_world;
			pLvl.lvl=int.Parse(puzzle.Attributes["ID"].Value )+1;
			 
			pLvl.otThis.position=new Vector2(centerX-600+posX*264,768-(114+posY*276));
			pLvl.otThis.size=new Vector2(0.01f,0.01f);
			// World 99 unlocks by trophy count rather than a stored flag. Every qualifying icon
			// writes unlocked="True" and saves the file again; other worlds read the unlocked
			// attribute.
			if(_world==99){
				if(trophyNum>=int.Parse(puzzle.Attributes["needed"].Value)){
					pLvl.unlocked=true;
					XmlElement elem = (XmlElement)puzzle;
					elem.SetAttribute("unlocked","True");
					xmlDoc.Save(filepath);
				}else{
					pLvl.unlocked=false;
				}
				pLvl.needTrophies=true;
				pLvl.needed=int.Parse(puzzle.Attributes["needed"].Value );
				pLvl.has = trophyNum;
			}else if(!bool.Parse(puzzle.Attributes["unlocked"].Value)){
				pLvl.unlocked=false;
			}else{
				pLvl.unlocked=true;
			}
			pLvl.showStars();
			posX=posX+1;
			if(posX>3){
				posX=1;
				posY=posY+1;
			}
			tempArray[curTemp]=element;
			curTemp=curTemp+1;
		}
		return tempArray;
	}

	public void PlayerMadeAPass(){


	}

	public void PlayerMadeAGoal(){

	}
	void goNextPuzzle(){

	}

	/// <summary>
	/// Writes the result of a finished level into xmlDoc and saves it. Stars only ever go up.
	/// curBestShot is recorded only on a 3-star run that either beats it or replaces 0. The trophy
	/// and player unlock need 3 stars and shots within bestShot, and are each given once. The next
	/// puzzle, or the next world's first one, is unlocked.
	/// </summary>
	void savePuzzleStat(){
		XmlNodeList worldList = xmlDoc.GetElementsByTagName("World"+curWorld.ToString());
		XmlNodeList puzzleList = worldList.Item(0).ChildNodes;
		// The puzzle is found by child position curPuzzle, not by its ID attribute.
		XmlElement elem = (XmlElement)puzzleList.Item(curPuzzle);
		prevStars=int.Parse(elem.Attributes["stars"].Value);
		if(int.Parse(elem.Attributes["stars"].Value)<Puzzles.collectedStars){
			elem.SetAttribute("stars",Puzzles.collectedStars.ToString());
		}
		if(int.Parse(elem.Attributes["curBestShot"].Value)>Puzzles.shots || int.Parse(elem.Attributes["curBestShot"].Value)==0){
			if(Puzzles.collectedStars==3){
			elem.SetAttribute("curBestShot",Puzzles.shots.ToString());
			}
		}
		elem.SetAttribute("completed","True");
		bestShot = int.Parse(elem.Attributes["bestShot"].Value);
		if(Puzzles.collectedStars>prevStars){
			gameManager.addStar(Puzzles.collectedStars-prevStars);
		}
		newTrophy=false;
		if(bool.Parse(elem.Attributes["gaveTrophy"].Value)==true){
			newTrophy=false;
		}
		if(Puzzles.shots<=int.Parse(elem.Attributes["bestShot"].Value) && bool.Parse(elem.Attributes["gaveTrophy"].Value)==false && Puzzles.collectedStars==3){
			gameManager.addTrophy();
			elem.SetAttribute("gaveTrophy",true.ToString());
			newTrophy=true;
		}
		unlockedP=string.Empty;
		// Only puzzles with a player attribute can unlock a character; gavePlayer must then be
		// present as well.
		if(elem.Attributes["player"]!=null){
			if(bool.Parse(elem.Attributes["gavePlayer"].Value)==false && Puzzles.collectedStars==3 && Puzzles.shots<=bestShot){
				unlockedP=elem.Attributes["player"].Value;
				elem.SetAttribute("gavePlayer",true.ToString());
			}
		}
			// When there is no following puzzle in this world, the first puzzle of world
			// curWorld+1 is unlocked instead, if that world exists and the current world is not 6.
			if(puzzleList.Item(curPuzzle+1)!=null){
				elem = (XmlElement)puzzleList.Item(curPuzzle+1);
				elem.SetAttribute("unlocked","True");
			}else if(curWorld!=6 && xmlDoc.GetElementsByTagName("World"+(curWorld+1).ToString()).Count>0){
				worldList = xmlDoc.GetElementsByTagName("World"+(curWorld+1).ToString());
				puzzleList = worldList.Item(0).ChildNodes;
				elem = (XmlElement)puzzleList.Item(0);
				elem.SetAttribute("unlocked","True");
			}
				
		if(curPuzzle==11 && curWorld!=99 && curWorld!=6 && !gameManager.cManager.hasPlayed(curWorld+1)){
			gameManager.cManager.unlockCutscene("cIntro"+(curWorld+1).ToString());
			gameManager.nextCutscene=curWorld+1;
		}
		xmlDoc.Save(filepath);
	}

	/// <summary>
	/// Shows the result screen. savePuzzleStat must run before showStars because it sets prevStars,
	/// bestShot, unlockedP and newTrophy. Counters are reset afterwards, and the player vanishes
	/// with a particle effect.
	/// </summary>
	void activateFinishScreen(){
		if(Puzzles.collectedStars==3){
			gameManager.aManager.completeLvl(curWorld,curPuzzle,gameManager.Player.theName,timer);
		}
		curOffset=Vector2.zero;
		savePuzzleStat();
		puzzleEndMenu.otThis.visible=true;
		puzzleEndMenu.activationEffect.doStart();
		finishScreen=true;
		puzzleEndMenu.showStars(Puzzles.collectedStars,Puzzles.shots,bestShot,prevStars,unlockedP,newTrophy);
		Puzzles.collectedStars = 0;
		Puzzles.shots = 0;
		gameManager.partPlayerDisapear.transform.position=gameManager.Player.transform.position;
		gameManager.partPlayerDisapear.Simulate(0.0005f,true);
		gameManager.partPlayerDisapear.Play();
		gameManager.hidePlayers();
		gameManager.canPlay = false;
		// Reads as (world 2 and puzzle above 6) or any world above 2. In those cases the rating
		// prompt appears once timePlaying passes 1320 and the player has not rated yet;
		// timePlaying is then reset.
		if(curWorld==2 && curPuzzle>6 || curWorld>2){
			if(gameManager.timePlaying>1320 && !hasRated){
				gameManager.timePlaying=0;
				gameManager.showRater();
			}
		}
	}

	public void resetOffset(){
		curOffset=Vector2.zero;
	}
	
	/// <summary>
	/// Runs only in the challenge state. It advances the level timer, plays the end sequence, sets
	/// button visibility and whether the player can play, handles the step info panel, and either
	/// runs a pending reset or steps the puzzle logic.
	/// </summary>
	void Update () {
		
		if(gameManager.curState==GameManager.States.challenge){
			if(timerStarted){
				timer+=Time.deltaTime;
			}
			// Ending the level spins the player at 1000 degrees per second. The particles, camera
			// shake and applause start only on the first frame, guarded by hasEndedOnce, and the
			// finish screen opens once the 2-second countdown is used up.
			if(Puzzles.ended && !finishScreen){
				if(gameManager.Player.otActor!=null){
					gameManager.Player.otActor.rotation+=1000*Time.deltaTime;
				}
				if(!hasEndedOnce){
					endPart.Play();
					gameManager.camEffect.shakeSlap(1f,3f);
					gameManager.canPlay=false;
					hasEndedOnce=true;
					timeBeforeFinish=2f;
					applaudSource.clip=applauseSound;
					if(gameManager.playSFX){
						applaudSource.Play();
					}
				}
				if(Puzzles.ended && !finishScreen && timeBeforeFinish<=0){
					activateFinishScreen();
				}else{
					timeBeforeFinish-=Time.deltaTime;
				}
			}
			if(finishScreen){
				gameManager.btnReset.shown=false;
				gameManager.btnMain.shown=false;
			}else if(gameManager.curState==GameManager.States.challenge){
				// stopPlay blocks input. Input is allowed again only when gameManager.clicked is
				// set.
				if(inPuzzleMode){
					if(Puzzles.stopPlay){
						gameManager.canPlay=false;
					}else if(gameManager.clicked){
						gameManager.canPlay=true;
					}
				}
				if(!Puzzles.ended){
					hasEndedOnce=false;
				}else{
					gameManager.btnReset.shown=false;
					gameManager.btnMain.shown=false;
				}
				// Reset and menu buttons show only when gameManager.clicked is set and no info
				// panel is open. This overrides the hiding done just above for an ended level.
				if(gameManager.clicked && !showInfo){
					gameManager.btnReset.shown=true;
					gameManager.btnMain.shown=true;
				}else{
					gameManager.btnReset.shown=false;
					gameManager.btnMain.shown=false;
				}
				// The info panel closes on a click or after 6 seconds open, and play resumes with
				// beforeCan back at 0.
				if(gameManager.clicked && showInfo){
					if(Input.GetMouseButtonDown(0) || timeAutoSkipInfo>6){
						effectPlayer.clip=shotShowHide;
						if(gameManager.playSFX){
							effectPlayer.Play ();
						}
						shotShower.Hide();
						showInfo=false;
						gameManager.canPlay=true;
						beforeCan=0;
					}else{
						timeAutoSkipInfo+=Time.deltaTime;
					}
				}
				if(!showInfo && beforeCan<3){
					beforeCan+=Time.deltaTime;
				}
				if(!reseting){
					// The same step check as in doReset. It catches steps that become current
					// during play, and timeAutoSkipInfo restarts so the 6-second auto-close counts
					// from now.
					if(Puzzles.curStep!=-1 && Puzzles.stepType[Puzzles.curStep]!="Hint" && !hasShownHint){
						showInfo=true;
						timeAutoSkipInfo=0f;
						hasShownHint=true;
						effectPlayer.clip=shotShowSound;
						if(gameManager.playSFX){
							effectPlayer.Play ();
						}
						shotShower.Show(bestNumShot);
					}
					// Puzzle logic advances only in puzzle mode, after gameManager.clicked is set,
					// and with no info panel open.
					if(inPuzzleMode && gameManager.clicked && !showInfo){
						Puzzles.PuzzleUpdate();
					}
				}else{
					// While a reset is pending, time adds up until timeToReset is reached, then
					// doReset rebuilds the level and clears reseting.
					curTimeReset+=Time.deltaTime;
					if(curTimeReset>=timeToReset){
						doReset();
					}
				}
			}
		}
	}
		
}
