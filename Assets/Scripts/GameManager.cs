/*
 * Runs the game's top-level flow from one MonoBehaviour. Start loads a save XML from the
 * persistent data path into xmlDoc, copies its Player attributes into counters and tutorial flags,
 * and builds the main menu. Each frame, Update either waits on the title screen, advances a timed
 * two-step state switch, or routes mouse presses by collider tag to gameplay objects and mouse
 * releases, through btnUp, to menu buttons. switchState saves stats, starts a music crossfade and
 * tears down the current state; Update activates nextState one second later and clears switching
 * one second after that. Settings, stars, trophies and tutorial flags are written back to the same
 * XML file as they change, and the puzzle, team, cutscene and achievement managers read shared
 * flags such as canPlay and clicked.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;

/// <summary>
/// Every XML read and write here goes through the first Player element of xmlDoc, so the save file
/// must contain at least one Player element before Start runs.
/// </summary>
public class GameManager : MonoBehaviour {
	public float timeMouseDown;
	public OTSprite moveIcon;
	public OTSprite circleShower;
	public OTSprite circleShowerUnder;
	public Actors Player;
	public cameraEffect camEffect;
	public bool isGoal;
	public float curTimeGoal = 0f;
	public puzzleManager pManager;
	public newTeamMode tManager;
	public musicManager mManager;
	public achivementsManager aManager;
	public cutsceneManager cManager;
	public unlockShower uShower;
	public copyXML xManager;
	public GameObject[] mainMenuPrefabs;
	/// <summary>
	/// Parallel to mainMenuPrefabs: slot i holds the clone of prefab i, or null when activateState
	/// skipped that prefab. updateMainMenu punches slot 4, and index 4 always falls in the
	/// unconditional branch.
	/// </summary>
	public GameObject[] activeStateObjects;
	public GameObject[] optionBtns;
	public GameObject[] optionMenuBtns;
	/// <summary>
	/// switching stays true for the whole two-step transition started by switchState; while it is
	/// set, Update ignores input and only advances the transition timer.
	/// </summary>
	public bool switching = false;
	/// <summary>
	/// True during the first step of a transition. When that step ends, Update activates nextState
	/// and clears it; it is set back to true when the second step ends, ready for the next switch.
	/// </summary>
	public bool hiding = false;
	/// <summary>
	/// Written by switchState and read only when Update finishes the first transition step.
	/// </summary>
	private States nextState;
	public GUIStyle writingStyle;
	public GUIStyle hintStyle;
	/// <summary>
	/// Set on a press and on each qualifying release in btnUp, cleared on release in Update;
	/// updateMainMenu drags the menu only while it is set and the button is held.
	/// </summary>
	public bool mouseDown;
	public Transform moneyLootPosition;
	public int curStars;
	public int curTrophies;
	public int numCatch;
	public int numThrow;
	public int numRebound;
	public int numCompleted;
	public int numStrongThrow;
	public int numRetry;
	public int curTokens;
	/// <summary>
	/// Set once in Start; every save in this class writes the whole document back to this path.
	/// </summary>
	private string filepath;
	public OTSprite t2;
	public LayerMask mask;
	public bool stopped;
	public bool onLevelSelect;
	/// <summary>
	/// Icons returned by pManager.getLevelIcons. hideLevelChoice and the main-menu branch of
	/// hideState destroy them and reset this to an empty array, never to null, so their foreach
	/// loops stay valid.
	/// </summary>
	private GameObject[]levelIcons;
	/// <summary>
	/// Target scroll offset for the main menu. updateMainMenu keeps x within bounds that depend on
	/// progress and holds y at 300 except while dragging; the level-select and option-menu branches
	/// of Update pin it to fixed values.
	/// </summary>
	public Vector2 goalOffsetMenu;
	/// <summary>
	/// Start only ever assigns iphoneRet or ipadRet.
	/// </summary>
	public enum Device {
		ipadRet = 0, ipad= 1,iphoneRet =2, iphone5 =3, iphone = 4
	}
	/// <summary>
	/// Moves with the pointer during a drag so each frame applies only that frame's movement.
	/// </summary>
	Vector2 posMouseDown;
	/// <summary>
	/// Fixed at press time. btnUp treats a release within 100 world units of it as a click, so a
	/// longer drag never triggers a button.
	/// </summary>
	Vector2 posMouseDownCheckClick;
	bool inLevelSelect = false;
	bool inOptionMenu = false;
	public GameObject levelSelect;
	public GameObject transitionPage1L;
	public GameObject transitionPage1R;
	public GameObject transitionPage2;
	public GameObject transitionPage3;
	public GameObject btnCollection;
	public GameObject btnCredit;
	public GameObject btnOption;
	public GameObject layoutChiffre;
	private GameObject playerPrefab;
	public btnSliderReset btnReset;
	public btnSliderMainmenu btnMain;
	public XmlDocument xmlDoc = new XmlDocument();
	public float timeBeforeMovingActors = 1f;
	float timeInLevelSelect = 0f;
	float timeOnTitleScreen = 0f;
	public bool moveCameraPuzzle = false;
	public Material blackTransition;
	public float timeNotClicked = 0f;
	public float timePlaying = 0f;
	public OTContainer Tiles1;
	public OTContainer Tiles2;
	public bool clicked = true;
	public bool onTitleScreen = true;
	public bool canPlay = true;
	public enum States{
		titleScreen,mainMenu,puzzleMenu,challenge,team
		}
	/// <summary>
	/// Tag of the collider hit on the last press. btnUp acts only when the release lands on a
	/// collider with the same tag.
	/// </summary>
	string tagDown = string.Empty;
	 Vector2 tempVect2;
	/// <summary>
	/// Reuses one Vector2 field to avoid building a new one each call; Vector2 is a struct, so each
	/// caller receives its own copy.
	/// </summary>
	public Vector2 setTempVec2(float X,float Y){
		tempVect2.x = X;
		tempVect2.y = Y;
		return tempVect2;
	}
	public States curState = States.mainMenu;
	public Device curDevice;
	public OTSprite curMaisonBack;
	public OTSprite languetteLvl;
	public bool playMusic;
	public bool playSFX;
	public bool doorsShown = false;
	public bool world5un;
	public bool world6un;
	public bool ratingShown = false;
	/// <summary>
	/// Set to the folder prefix only when the screen height is exactly 640.
	/// </summary>
	public string dir = string.Empty;
	float timeBetRay = 0.02f;
	/// <summary>
	/// Countdown between attention pulses on the new-item button; starts at 1 second and is
	/// re-armed to 0.8 seconds after each pulse.
	/// </summary>
	float timeBeforePopInv = 1f;
	/// <summary>
	/// Non-zero while a move to team mode is pending; Update counts it down and calls
	/// switchState(States.team) when it reaches zero.
	/// </summary>
	public float timeBeforeTeam;
	/// <summary>
	/// Set when a press lands on an actor and cleared on release; while set, Update feeds the drag
	/// to Player every frame.
	/// </summary>
	bool clickedOnActor = false;
	/// <summary>
	/// -1 means no pending cutscene; otherwise the number appended to "cIntro" when Update plays it
	/// after the doors open.
	/// </summary>
	public int nextCutscene = -1;
	/// <summary>
	/// Set by OnApplicationPause. The social coroutines clear it before opening an app link and
	/// check it one second later to see whether the app was left.
	/// </summary>
	bool leftApp = false;
	/// <summary>
	/// Busy flag shared by the social, rating and achievements buttons: it blocks repeat presses
	/// until the matching coroutine clears it.
	/// </summary>
	bool hasFacebook = false;
	/// <summary>
	/// Refreshed from tManager each time the main menu is activated; it drives the pulsing of
	/// activeStateObjects[4] and suppresses the punch on the first shop button.
	/// </summary>
	bool hasNew = false;
	public string mainSong,touneMonde1,swooshLevelSelect,swooshLevelSelectHide;
	public AudioSource song,effect,errorSound,soundDoorOpen;

	public int framepub1,framepub2,framepub3,framepub4,framepub5,framepub6;
	public int frameOption;

	public ParticleSystem partPouss;
	public ParticleSystem partTrophy;
	public ParticleSystem partPlayerDisapear;
	public float timeBeforeEnterPuzzle = 0.8f;
	/// <summary>
	/// -1 means no level entry is pending. Choosing an unlocked level icon sets it to
	/// timeBeforeEnterPuzzle (0.8), and Update counts it down to switchToPuzzle.
	/// </summary>
	public float curBeforeEnterPuzzle  = -1f;
	public loadingScript scriptForLoading;
	public bool isNexus;
	private RaycastHit clickHit;
	private Ray clickRay;
	public OTTextSprite textNamePub;
	/// <summary>
	/// Tutorial flags loaded from same-named Player attributes minus "Once"; HasDoneTutorial
	/// persists them under those attribute names.
	/// </summary>
	public bool hasThrownOnce,hasMovedOnce,hasLanguetteOnce,hasCaughtOnce,hasLaunchedOnce,hasCanceledOnce,hasCanonOnce;
	public bool hasMoverOnce,hasRotatorOnce,hasPuncherOnce,hasGravityOnce,hasCaughtBisOnce,hasBreakableOnce,hasToggleOnce;
	void Start () {
		pManager.enabled = false;
		// Default is iphoneRet. A height of 640 keeps it and sets dir; 1024 or 2048 switches to
		// ipadRet; any other height keeps the default.
		curDevice = Device.iphoneRet;
		if(Screen.height == 640){
			dir = "Iphone/";
		}else if(Screen.height == 1024 ||  Screen.height == 2048){
			curDevice = Device.ipadRet;
		}
		OT.objectPooling = true;
		// Pools 12 level icon objects ahead of time so opening a level choice does not create them
		// from scratch.
		OT.PreFabricate("lvlIcon",12);
		Application.targetFrameRate = 0;
		t2.visible = false;
		filepath = Application.persistentDataPath + "/xmlGameManager.xml";
		// With no resolver, Load does not fetch external DTDs or entities referenced by the file.
		xmlDoc.XmlResolver = null;
		// Load throws if the save file is missing or malformed, so this file has to exist before
		// the scene starts.
		xmlDoc.Load(filepath);
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		// Every attribute from stars through hasGravity is required: a missing one makes .Value
		// throw, and a value that does not parse makes int.Parse or bool.Parse throw, stopping
		// Start here.
		curStars = int.Parse(playerList.Item(0).Attributes["stars"].Value);
		curTrophies= int.Parse(playerList.Item(0).Attributes["trophies"].Value);
		numCatch= int.Parse(playerList.Item(0).Attributes["numCatch"].Value);
		numThrow= int.Parse(playerList.Item(0).Attributes["numThrow"].Value);
		numRebound= int.Parse(playerList.Item(0).Attributes["numRebound"].Value);
		numCompleted= int.Parse(playerList.Item(0).Attributes["completedPuzzle"].Value);
		numStrongThrow= int.Parse(playerList.Item(0).Attributes["numStrongThrow"].Value);
		numRetry= int.Parse(playerList.Item(0).Attributes["numRetry"].Value);
		playMusic= bool.Parse(playerList.Item(0).Attributes["music"].Value);
		playSFX = bool.Parse(playerList.Item(0).Attributes["sfx"].Value);
		hasMovedOnce = bool.Parse (playerList.Item(0).Attributes["hasMoved"].Value);
		hasThrownOnce = bool.Parse (playerList.Item(0).Attributes["hasThrown"].Value);
		hasLanguetteOnce = bool.Parse (playerList.Item(0).Attributes["hasLanguette"].Value);
		hasCaughtOnce = bool.Parse (playerList.Item(0).Attributes["hasCaught"].Value);
		hasLaunchedOnce = bool.Parse (playerList.Item(0).Attributes["hasLaunched"].Value);
		hasCanceledOnce = bool.Parse (playerList.Item(0).Attributes["hasCanceled"].Value);
		hasCanonOnce = bool.Parse (playerList.Item(0).Attributes["hasCanon"].Value);
		hasMoverOnce = bool.Parse (playerList.Item(0).Attributes["hasMover"].Value);
		hasRotatorOnce = bool.Parse (playerList.Item(0).Attributes["hasRotator"].Value);
		hasPuncherOnce = bool.Parse (playerList.Item(0).Attributes["hasPuncher"].Value);
		hasGravityOnce = bool.Parse (playerList.Item(0).Attributes["hasGravity"].Value);
		// These three flags are optional in the save and stay false when their attribute is
		// absent.
		if(playerList.Item(0).Attributes["hasCaughtBis"] != null){
			hasCaughtBisOnce = bool.Parse (playerList.Item(0).Attributes["hasCaughtBis"].Value);
		}
		if(playerList.Item(0).Attributes["hasBreakable"] != null){
			hasBreakableOnce = bool.Parse (playerList.Item(0).Attributes["hasBreakable"].Value);
		}
		if(playerList.Item(0).Attributes["hasToggle"] != null){
			hasToggleOnce = bool.Parse (playerList.Item(0).Attributes["hasToggle"].Value);
		}
		// Builds the main menu state first, then hides both button groups so neither panel shows
		// until it is opened.
		activateState(States.mainMenu);
		hideMenu();
		hideOption();
		// Starts empty rather than null, because hideState and hideLevelChoice iterate it without
		// a null check.
		levelIcons = new GameObject[]{};
		loadPlayersPrefab();
		partPouss.Stop();
		AdBuddizBinding.init();
		AdBuddizBinding.showAd();
		// Centres the level-select panel's shown x position on the screen width and keeps its y
		// and z.
		levelSelect.GetComponent<effectWhenActivated>().position = new Vector3((Screen.width/2f),levelSelect.GetComponent<effectWhenActivated>().position.y,levelSelect.GetComponent<effectWhenActivated>().position.z);
		if(playMusic){
			// The intro track is loaded directly here; later changes go through the changeMusic
			// crossfade.
			song.clip = (AudioClip)Resources.Load ("Sons/new/m_london_fog");
			song.Play();
		}
	}
	public void loadPlayersPrefab(){
		playerPrefab = (GameObject)Resources.Load("Prefabs/players/tPlayer");
	}
	/// <summary>
	/// Subscribes on enable and unsubscribes on disable, so the ad failure handler is attached only
	/// while the component is active. Removing a new delegate works because delegates compare equal
	/// by target and method.
	/// </summary>
	void OnEnable(){
		AdBuddizManager.didFailToShowAd += new AdBuddizManager.DidFailToShowAd(DidFailToShowAd);
	}
	void OnDisable(){
		AdBuddizManager.didFailToShowAd -= new AdBuddizManager.DidFailToShowAd(DidFailToShowAd);
	}
	void DidFailToShowAd(string AdBuddizError)
	{
		Debug.Log(AdBuddizError);
	}
	/// <summary>
	/// Shows the shop button group with a title wobble and a scale punch on each button. The first
	/// button is not punched while hasNew is true.
	/// </summary>
	void showMenu(){
		int index = 0;
		iTween.PunchScale (textNamePub.gameObject, new Vector3 (0.0006f, 0.0006f, 0.0f), 0.5f);
		textNamePub.rotation = UnityEngine.Random.Range(-4.0f,4.0f);
		textNamePub.text = "Gent's Shop";
		foreach(GameObject obj in optionMenuBtns){
			obj.renderer.enabled = true;
			if(obj.collider != null)
				obj.collider.enabled = true;
			if(index == 0){
				if(!hasNew)
					iTween.PunchScale(obj, new Vector3(0.2f,0.2f,0),0.8f);
			}else{
				iTween.PunchScale(obj, new Vector3(0.2f,0.2f,0),0.8f);
			}
			index ++;
		}
	}
	void hideMenu(){
		foreach(GameObject obj in optionMenuBtns){
			obj.renderer.enabled = false;
			if(obj.collider != null)
				obj.collider.enabled = false;
		}
	}
	/// <summary>
	/// Shows the settings button group and punches every button, with the same title wobble as
	/// showMenu.
	/// </summary>
	void showOption(){
		iTween.PunchScale (textNamePub.gameObject, new Vector3 (0.0006f, 0.0006f, 0.0f), 0.5f);
		textNamePub.rotation = UnityEngine.Random.Range(-4.0f,4.0f);
		textNamePub.text = "Gent's Workbench";
		foreach(GameObject obj in optionBtns){
			obj.renderer.enabled = true;
			if(obj.collider != null)
				obj.collider.enabled = true;
			iTween.PunchScale(obj, new Vector3(0.2f,0.2f,0),0.8f);
		}
	}
	void hideOption(){
		foreach(GameObject obj in optionBtns){
			obj.renderer.enabled = false;
			if(obj.collider != null){
				obj.collider.enabled = false;
			}
		}
	}
	/// <summary>
	/// Loads the player prefab when it is not cached or its name differs from the saved curPlayer,
	/// then sets the prefab's Actors name to curPlayer without its first character. For example,
	/// changePlayer("Bob") stores "tBob", so the name set here is "Bob".
	/// </summary>
	public GameObject getPlayerPrefab(){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		if(playerPrefab != null){
			if(playerList.Item(0).Attributes["curPlayer"].Value != playerPrefab.name){
				playerPrefab = (GameObject)Resources.Load("Prefabs/players/tPlayer");
			}
		}else{
			playerPrefab = (GameObject)Resources.Load("Prefabs/players/tPlayer");
		}
		playerPrefab.GetComponent<Actors>().theName = playerList.Item(0).Attributes["curPlayer"].Value.Remove(0,1);
		
		return playerPrefab;
	}
	/// <summary>
	/// Sets the named Player attribute to "True" and saves. Start reads these attributes on the
	/// next launch; the in-memory has...Once fields are not changed here.
	/// </summary>
	public void HasDoneTutorial(string _tuto){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute(_tuto,"True");
		xmlDoc.Save(filepath);
	}
	/// <summary>
	/// Reports a world achievement only while the "world" + n attribute is "False". The attribute
	/// is set to "True" and saved only inside the success callback, so a failed report is retried
	/// on a later call. The attribute must exist, or .Value throws.
	/// </summary>
	public void checkAchievementWorld(int _world){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		if(playerList.Item(0).Attributes["world" +_world.ToString()].Value == "False"){
			Social.ReportProgress("world"+_world.ToString(), 100.0f, result => {
				if(result){
					XmlElement elt = (XmlElement)playerList.Item(0);
					elt.SetAttribute("world"+_world.ToString(),"True");
					xmlDoc.Save(filepath);
				}
			});
		}
	}
	/// <summary>
	/// Crossfades music: lowers volume a step each frame until it is at most 0.02, swaps in the
	/// clip from Sons/new/ and loops it, then raises volume toward 0.28 until it reaches 0.27. Each
	/// stop threshold sits just short of its target, so the loops end even though each step moves
	/// only part of the way.
	/// </summary>
	IEnumerator changeMusic(string _songFile){
		while(song.volume > 0.02f){
			song.volume = iTween.FloatUpdate(song.volume,0f,5f);
			// check every frame here, if we are done.
			yield return new WaitForEndOfFrame();
		}
		song.clip = (AudioClip)Resources.Load ("Sons/new/" + _songFile);
		song.Play();
		song.loop = true;
		while(song.volume < 0.27f){
			song.volume = iTween.FloatUpdate(song.volume,0.28f,5f);
			// check every frame here, if we are done.
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
	}
	/// <summary>
	/// Builds the given state and records it in curState, which hideState later uses to tear that
	/// state down.
	/// </summary>
	void activateState(States _next){
		switch(_next){
		case States.mainMenu :
			partPouss.Stop();
			destroyPlayers();
			int index = 0;
			hasNew = tManager.hasNew();
			pManager.inPuzzleMode = false;
			// Every prefab is cloned except index 21, only on the title screen, and index 23, only
			// when the twelfth level of World6 in the puzzle save is completed.
			activeStateObjects = new GameObject[mainMenuPrefabs.Length];
			XmlNodeList wrld6 = null,worldList6 = null;
			foreach(GameObject obj in mainMenuPrefabs){
				if(index == 23){
					wrld6 = pManager.xmlDoc.GetElementsByTagName("World6");
					worldList6 = wrld6.Item(0).ChildNodes;
					if(worldList6.Item(11).Attributes["completed"].Value == "True"){
						activeStateObjects[index] = (GameObject)Instantiate(obj);
					}
				}else if(index == 21){
					if(onTitleScreen){
						activeStateObjects[index] = (GameObject)Instantiate(obj);
					}
				}else{
					activeStateObjects[index] = (GameObject)Instantiate(obj);
				}
				index++;
			}
			curTokens = tManager.getNumTokens();
			// worldList6 is assigned only when the loop reaches index 23, so mainMenuPrefabs must
			// hold at least 24 prefabs for this check. The first matching rule wins: the World6
			// cutscene, then exactly 216 stars, then exactly 72 trophies, each only if that
			// cutscene has not been played.
			if(worldList6.Item(11).Attributes["completed"].Value == "True" && !cManager.hasPlayed(11)){
				cManager.unlockCutscene("cIntro11");
				nextCutscene = 11;
			}else if(curStars == 216 && !cManager.hasPlayed(9)){
				cManager.unlockCutscene("cIntro9");
				nextCutscene = 9;
			}else if(curTrophies == 72 && !cManager.hasPlayed(10)){
				cManager.unlockCutscene("cIntro10");
				nextCutscene = 10;
			}
			btnCollection.renderer.enabled = false;
			btnCollection.collider.enabled = false;
			break;
		case States.challenge :
			// Enables the puzzle manager and its puzzles before showing puzzle mode; canPlay
			// starts false, and nothing in this class sets it back to true.
			pManager.enabled = true;
			pManager.Puzzles.enabled = true;
			canPlay = false;
			pManager.showPuzzleMode();
			break;
		case States.team :
			canPlay = false;
			tManager.showTeamMode();
			break;
		}
		curState = _next;
	}
	/// <summary>
	/// Closes the transition doors and picks a random token for the loading screen. The hide
	/// effects' started flags are cleared first so the close animation can run again.
	/// </summary>
	public void showDoors(){
		doorsShown = true;
		scriptForLoading.changeToken(tManager.getRandomUnlockToken());
		transitionPage1R.GetComponent<effectWhenHidden>().started = false;
		transitionPage1L.GetComponent<effectWhenHidden>().started = false;
		transitionPage1L.GetComponent<effectWhenActivated>().doStart();
		transitionPage1R.GetComponent<effectWhenActivated>().doStart();
	}
	/// <summary>
	/// Opens the doors by stopping the show effects and running the hide effects. It also ends any
	/// switch in progress and leaves level select, then plays the door sound if sound effects are
	/// on.
	/// </summary>
	public void hideDoors(){
		doorsShown = false;
		transitionPage1L.GetComponent<effectWhenActivated>().started = false;
		transitionPage1R.GetComponent<effectWhenActivated>().started = false;
		transitionPage1R.GetComponent<effectWhenHidden>().Hide();
		transitionPage1L.GetComponent<effectWhenHidden>().Hide();
		switching = false;
		inLevelSelect = false;
		if(playSFX)
			soundDoorOpen.Play();
	}
	/// <summary>
	/// Tears down curState: the main menu destroys its clones and level icons; challenge and team
	/// hide their managers and block clicks until Update re-enables them. UnloadUnusedAssets then
	/// frees assets that only the destroyed objects used.
	/// </summary>
	void hideState(){
		switch(curState){
		case States.mainMenu :
			foreach(GameObject obj in activeStateObjects){
				if(obj != null){
					Destroy(obj);
				}
			}
			foreach(GameObject lvlObj in levelIcons){
				Destroy(lvlObj);
			}
			levelIcons = new GameObject[]{};
			break;
		case States.challenge :
			if(!onTitleScreen){
				clicked = false;
			}
			canPlay = false;
			pManager.hidePuzzleMode();
			break;
		case States.team :
			tManager.hideTeam();
			clicked = false;
			break;
		}
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Saves stats and hides both slider buttons on every call, even when the switch is refused.
	/// The switch starts only when _next differs from curState and no switch is already running;
	/// Update then waits one second before activating _next.
	/// </summary>
	public void switchState(States _next){
		saveStats();
		btnReset.shown = false;
		btnMain.shown = false;
		if(_next != curState && !switching){
			switch(_next){
			case States.challenge :
				if(playMusic){
					// The integer overload returns 0 to 99, so values 51 to 99 choose the first
					// track: 49 chances in 100.
					if(Mathf.RoundToInt(UnityEngine.Random.Range(0,100)) > 50){
						StartCoroutine(changeMusic("m_gentlemen_club"));
					}else{
						StartCoroutine(changeMusic("m_midtempo_lounge"));
					}
				}
				break;
			case States.mainMenu :
				if(playMusic){
					StartCoroutine(changeMusic("m_london_fog"));
					song.Play();
				}
				break;
			case States.team :
				if(playMusic){
					StartCoroutine(changeMusic("m_foggy_lounge"));
				}
				break;
			}
			
			hideState();
			nextState = _next;
			switching = true;
			hiding = true;
		}
	}
	public void destroyPlayers(){
		if(Player != null){
			GameObject.Destroy(Player.gameObject);
			
		}
	}
	/// <summary>
	/// Reads the saved value rather than the cached curStars, so it reflects what is on disk in
	/// xmlDoc.
	/// </summary>
	public int getNumStars(){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		return int.Parse(playerList.Item(0).Attributes["stars"].Value);
	}
	public int getNumTrophies(){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		return int.Parse(playerList.Item(0).Attributes["trophies"].Value);
	}
	public void hidePlayers(){
		if(Player != null){
			Destroy(Player.gameObject);
		}
	}
	/// <summary>
	/// Opens the shop panel only when the level-select panel is not mid-hide and the shop is not
	/// already open. Resetting timeInLevelSelect keeps the outside-tap close in btnUp from firing
	/// for 1.3 seconds.
	/// </summary>
	public void showOptionMenu(){
		if (levelSelect.GetComponent<effectWhenHidden> ().started == false && !inOptionMenu) {
			
			inOptionMenu = true;
			if (playSFX) {
				effect.clip = (AudioClip)Resources.Load ("Sons/" + swooshLevelSelect);
				effect.Play ();
			}
			levelSelect.GetComponent<effectWhenHidden> ().started = false;
			levelSelect.GetComponent<effectWhenActivated> ().doStart ();
			timeInLevelSelect = 0f;
			hideOption ();
			showMenu ();
			layoutChiffre.renderer.enabled = false;
		}

	}
	/// <summary>
	/// Fills the level-select panel for a world when the panel is not mid-hide: hides both button
	/// groups, cancels any pending level entry by setting -1, and loads the world's icons. btnUp
	/// starts the panel animation afterwards.
	/// </summary>
	public void showLevelChoice(int _world){
		if(levelSelect.GetComponent<effectWhenHidden>().started == false){
			iTween.PunchScale (textNamePub.gameObject, new Vector3 (0.0006f, 0.0006f, 0.0f), 0.5f);
			textNamePub.rotation = UnityEngine.Random.Range(-4.0f,4.0f);
			layoutChiffre.renderer.enabled = true;
			hideMenu();
			hideOption();
			curBeforeEnterPuzzle = -1;
			levelIcons = pManager.getLevelIcons(_world);
			pManager.curWorld = _world;
			inLevelSelect = true;
		}
	}
	/// <summary>
	/// Only a "Goal" action in puzzle mode is forwarded; other actions are ignored.
	/// </summary>
	public void announceFromPlayer(string Action){
		if(pManager.inPuzzleMode && Action == "Goal"){
			pManager.Puzzles.PlayerMadeAGoal();
		}	
 	}
	void updateGameplay(){
		
		if(canPlay && Input.GetMouseButtonUp(0)){
			mouseDown = false;
		}
	}
	/// <summary>
	/// The new-item pulse waits out timeBeforePopInv, then each frame has a 65% chance to punch and
	/// re-arm for 0.8 seconds; on a miss it tries again the next frame.
	/// </summary>
	void updateMainMenu(){
		if(hasNew){
			if(timeBeforePopInv > 0){
				timeBeforePopInv -= Time.deltaTime;
			}else{
				if(UnityEngine.Random.Range(0f,1f) > 0.35f){
					timeBeforePopInv = 0.8f;
					iTween.PunchScale(activeStateObjects[4].gameObject,new Vector3(UnityEngine.Random.Range(15f,30f),UnityEngine.Random.Range(15f,30f),0),0.5f);
				}
			}
		}
		if(!onTitleScreen && !inLevelSelect){
			// The right bound is 2600. Lerping by deltaTime*30 at 60 frames per second closes half
			// the gap each frame.
			if(goalOffsetMenu.x > 2600f){
				goalOffsetMenu = Vector2.Lerp (goalOffsetMenu, setTempVec2(2600f,300f), Time.deltaTime * 30f);
			}
			// While a cutscene plays, its name pins the offset to a fixed x; otherwise x is pulled
			// back up to a left bound that depends on the worlds unlocked: -244, 650, or 1392.
			if(cManager.curCut != null){
				switch(cManager.curCut.name){
				case "cIntro1(Clone)":
					goalOffsetMenu = setTempVec2(2382f,300f);
				break;
				case "cIntro2(Clone)":
					goalOffsetMenu = setTempVec2(1673f,300f);
				break;
				case "cIntro3(Clone)":
				case "cIntro4(Clone)":
					goalOffsetMenu = setTempVec2(1580f,300f);
				break;
				case "cIntro5(Clone)":
					goalOffsetMenu = setTempVec2(650f,300f);
				break;
				case "cIntro6(Clone)":
					goalOffsetMenu = setTempVec2(-244f,300f);
				break;
				}
			}else{
				if(world6un){
					if(goalOffsetMenu.x < -244f)
						goalOffsetMenu = Vector2.Lerp (goalOffsetMenu, setTempVec2(-244f,300f), Time.deltaTime * 30f);
				}else if(world5un){
					if(goalOffsetMenu.x < 650f)
						goalOffsetMenu = Vector2.Lerp (goalOffsetMenu, setTempVec2(650f,300f), Time.deltaTime * 30f);
				}else{
					if(goalOffsetMenu.x < 1392f)
						goalOffsetMenu = Vector2.Lerp (goalOffsetMenu, setTempVec2(1392f,300f), Time.deltaTime * 30f);
				}
			}
			// Dragging moves x by 1.8 times and y by one sixth of the pointer movement. For
			// example, moving the pointer 100 units left lowers x by 180. Releasing snaps y back
			// to 300.
			if(Input.GetMouseButton(0) && mouseDown){
				if(posMouseDown != OT.view.mouseWorldPosition)
					goalOffsetMenu = setTempVec2(goalOffsetMenu.x - (posMouseDown.x - OT.view.mouseWorldPosition.x)*1.8f,goalOffsetMenu.y -(posMouseDown.y - OT.view.mouseWorldPosition.y)/ 6f);
				posMouseDown = OT.view.mouseWorldPosition;
			}else{
				goalOffsetMenu = setTempVec2(goalOffsetMenu.x,300f);
			}
		}
	}
	/// <summary>
	/// Updates the saved stars and curStars separately, so both must already agree. The achievement
	/// manager is notified before the file is saved.
	/// </summary>
	public void addStar(int _num){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute("stars",(int.Parse(elt.Attributes["stars"].Value) + _num).ToString());
		curStars += _num;
		aManager.changeStars();
		xmlDoc.Save(filepath);
	}
	/// <summary>
	/// Same as addStar for one trophy, except the file is saved before the achievement manager is
	/// notified.
	/// </summary>
	public void addTrophy(){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute("trophies",(int.Parse(elt.Attributes["trophies"].Value) + 1).ToString());
		curTrophies ++;
		xmlDoc.Save(filepath);
		aManager.changeTrophies();
	}
	/// <summary>
	/// Writes only the six gameplay counters; stars, trophies and settings are saved by their own
	/// methods.
	/// </summary>
	public void saveStats(){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute("numCatch",numCatch.ToString());
		elt.SetAttribute("numThrow",numThrow.ToString());
		elt.SetAttribute("numRebound",numRebound.ToString());
		elt.SetAttribute("completedPuzzle",numCompleted.ToString());
		elt.SetAttribute("numStrongThrow",numStrongThrow.ToString());
		elt.SetAttribute("numRetry",numRetry.ToString());
		xmlDoc.Save(filepath);
	}
	
	public void switchToPuzzle(){
		
		// Moves the camera back to the origin in x and y and keeps its depth.
		OT.view.camera.transform.position = new Vector3(0f,0f,OT.view.camera.transform.position.z);
		switchState(States.challenge);
		
	}
	public void switchToMainMenu(){
		circleShower.visible = false;
		circleShowerUnder.visible = false;
		OT.view.camera.transform.position = new Vector3(0f,0f,OT.view.camera.transform.position.z);
		switchState(States.mainMenu);
		// Restarts the transition step timer at one second for this switch.
		curTimeSwitchStep = 1f;
	}
	public void switchToTeam(){
		switchState(States.team);
		curTimeSwitchStep = 1f;
	
	}
	/// <summary>
	/// Stores the name with a "t" prefix, which getPlayerPrefab strips again.
	/// </summary>
	public void changePlayer(string _name){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute("curPlayer","t" + _name);
		xmlDoc.Save(filepath);
	}
	/// <summary>
	/// Saves the setting and then stops or restarts the current song immediately.
	/// </summary>
	public void changeMusicSetting(bool _music){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute("music",_music.ToString());
		xmlDoc.Save(filepath);
		playMusic = _music;
		if(!_music){
			song.Stop();
		}else{
			song.Play();
		}
	}
	public void changeSFXSetting(bool _sfx){
		XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
		XmlElement elt = (XmlElement)playerList.Item(0);
		elt.SetAttribute("sfx",_sfx.ToString());
		xmlDoc.Save(filepath);
		playSFX = _sfx;
	}
	/// <summary>
	/// Closes the shop panel if it is open. The reset button is set back to frame 24 so its two-tap
	/// confirmation starts over next time.
	/// </summary>
	void hideOptionMenu(){
		
		if(inOptionMenu){
			levelSelect.transform.FindChild("pitonReset").GetComponent<OTSprite>().frameIndex = 24;
			hideWhiteBack(curMaisonBack);
			levelSelect.GetComponent<effectWhenActivated>().started = false;
			levelSelect.GetComponent<effectWhenHidden>().Hide();
			inOptionMenu = false;
			hideMenu();
			if(playSFX){
				effect.clip = (AudioClip)Resources.Load("Sons/" + swooshLevelSelectHide );
				effect.Play();
			}
		}
	}
	/// <summary>
	/// Always hides the highlighted house background; the panel, icons and sound are handled only
	/// if level select is open.
	/// </summary>
	void hideLevelChoice(){
		hideWhiteBack(curMaisonBack);
		if(inLevelSelect){
			inLevelSelect = false;
			levelSelect.GetComponent<effectWhenActivated>().started = false;
			levelSelect.GetComponent<effectWhenHidden>().Hide();
			foreach(GameObject lvlObj in levelIcons){
				Destroy(lvlObj);
			}
			levelIcons = new GameObject[]{};
			if(playSFX){
				effect.clip = (AudioClip)Resources.Load("Sons/" + swooshLevelSelectHide );
				effect.Play();
			}
		}
	}
	/// <summary>
	/// Shows and punches a highlight sprite unless the panel is mid-hide, and remembers it in
	/// curMaisonBack so the hide methods can clear it.
	/// </summary>
	public void showWhiteBack(OTSprite c){
		if(levelSelect.GetComponent<effectWhenHidden>().started == false){
			c.visible = true;
			c.renderer.enabled = true;
			c.transform.localScale = new Vector3(1.1f,1.1f,1);
			iTween.PunchScale (c.gameObject, new Vector3 (1f, 1f, 0.0f), 0.6f);
			curMaisonBack = c;
		}
	}
	public void hideWhiteBack(OTSprite c){
		if(c!= null)
			c.visible = false;
	}
	/// <summary>
	/// Release handler, called every frame by Update. It acts only on a release while clicks are
	/// allowed and no cutscene plays, when the ray hits a collider within 100 world units of the
	/// press point and that collider's tag equals tagDown.
	/// </summary>
	public void btnUp(){
			
		if(Input.GetMouseButtonUp(0) && clicked && !cManager.playing){
			mouseDown = true;
			posMouseDown = OT.view.mouseWorldPosition;
			clickRay = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(clickRay.origin, clickRay.direction, out clickHit) && clicked ) {
				if(Vector2.Distance(posMouseDownCheckClick,OT.view.mouseWorldPosition) < 100f){
					if(tagDown == "PitonPuzzle" && clickHit.collider.tag == "PitonPuzzle"){
						// A house opens only when no level choice is open and the house is
						// unlocked; its object name selects world 1 to 6, the pub title and the
						// panel frame.
						if(!inLevelSelect && clickHit.collider.gameObject.GetComponent<maisonScript>().unlocked){
							bool hasFound = false;
							if(curState == States.mainMenu){
								if(clickHit.collider.gameObject.GetComponent<OTSprite>().name == "villageMainMaison1(Clone)"){
									textNamePub.text = "Smallbridge's tavern";
									showLevelChoice(1);
									levelSelect.GetComponent<OTSprite>().frameIndex = framepub1;
									showWhiteBack(clickHit.collider.gameObject.GetComponent<maisonScript>().background);
								}else if(clickHit.collider.gameObject.GetComponent<OTSprite>().name == "villageMainMaison2(Clone)"){
									textNamePub.text = "raptor's den";
									showLevelChoice(2);
									levelSelect.GetComponent<OTSprite>().frameIndex = framepub2;
									showWhiteBack(clickHit.collider.gameObject.GetComponent<maisonScript>().background);
								}else if(clickHit.collider.gameObject.GetComponent<OTSprite>().name == "villageMainMaison3(Clone)"){
									textNamePub.text = "The iron barrel";
									showLevelChoice(3);
									levelSelect.GetComponent<OTSprite>().frameIndex = framepub3;
									showWhiteBack(clickHit.collider.gameObject.GetComponent<maisonScript>().background);
								}else if(clickHit.collider.gameObject.GetComponent<OTSprite>().name == "villageMainMaison4(Clone)"){
									textNamePub.text = "The King's keg";
									showLevelChoice(4);
									levelSelect.GetComponent<OTSprite>().frameIndex = framepub4;
									showWhiteBack(clickHit.collider.gameObject.GetComponent<maisonScript>().background);
								}else if(clickHit.collider.gameObject.GetComponent<OTSprite>().name == "villageUsineMaison(Clone)"){
									textNamePub.text = "The factory";
									showLevelChoice(5);
									levelSelect.GetComponent<OTSprite>().frameIndex = framepub5;
									showWhiteBack(clickHit.collider.gameObject.GetComponent<maisonScript>().background);
								}else if(clickHit.collider.gameObject.GetComponent<OTSprite>().name == "villageManoirMaison(Clone)"){
									textNamePub.text = "Gent's mansion";
									showLevelChoice(6);
									levelSelect.GetComponent<OTSprite>().frameIndex = framepub6;
									showWhiteBack(clickHit.collider.gameObject.GetComponent<maisonScript>().background);
								}
							}
							// Starts the panel animation if it is not mid-hide, and resets
							// timeInLevelSelect to arm the delayed outside-tap close.
							if(!hasFound){
								if(levelSelect.GetComponent<effectWhenHidden>().started == false){
									inLevelSelect = true;
									if(playSFX){
										effect.clip = (AudioClip)Resources.Load("Sons/" + swooshLevelSelect);
										effect.Play();
									}
									levelSelect.GetComponent<effectWhenHidden>().started = false;
									levelSelect.GetComponent<effectWhenActivated>().doStart();
									levelSelect.transform.localScale = new Vector3(1285.162f, 1558.015f,1);
									timeInLevelSelect = 0;
								}
							}
						}
					}
					// Returning to the menu is refused while team mode reports started; otherwise
					// clicks are blocked and the doors close before the switch.
					if(tagDown == "PitonRetour" && clickHit.collider.tag == "PitonRetour"){
						if(!tManager.started){
							clicked = false;
							showDoors();
							switchState(GameManager.States.mainMenu);
						}
					}
					// Two-tap reset: the first tap moves the button off frame 24 and punches it; a
					// tap on any other frame calls overwriteFiles.
					if(tagDown == "PitonResetGame" && clickHit.collider.tag == "PitonResetGame"){
						if(clickHit.transform.GetComponent<OTSprite>().frameIndex == 24){
							clickHit.transform.GetComponent<OTSprite>().frameIndex ++;
							iTween.PunchScale(clickHit.transform.gameObject,new Vector3(0.1f,0.1f,0),0.6f);
						}else{
							xManager.overwriteFiles();
						}
					}
					if(tagDown == "PitonOption" && clickHit.collider.tag == "PitonOption"){
						if(levelSelect.GetComponent<effectWhenHidden>().started == false && !inLevelSelect){
							showOptionMenu();
							showWhiteBack(clickHit.collider.transform.GetChild(0).GetComponent<OTSprite>());
							levelSelect.GetComponent<OTSprite>().frameIndex = frameOption;
							levelSelect.transform.localScale = new Vector3(1285.162f, 1558.015f,1);
						}
					}
					if(tagDown == "PitonShowOption" && clickHit.collider.tag == "PitonShowOption"){
						if(inLevelSelect){
							hideLevelChoice();
						}else{
							showOption();
							hideMenu();
						}
					}
					if(tagDown == "PitonRetourMenu" && clickHit.collider.tag == "PitonRetourMenu"){
						hideOption();
						showMenu();
					}
					if(tagDown == "Facebook" && clickHit.collider.tag == "Facebook"){
						
						// Each social button sets the busy flag before starting its coroutine,
						// which clears it after the link attempt.
						if(!hasFacebook){
							iTween.PunchScale (clickHit.collider.collider.gameObject, new Vector3 (0.05f, 0.05f, 0.0f), 0.5f);
							hasFacebook = true;
							StartCoroutine(showFacebook());
						}
					}
					if(tagDown == "Twitter" && clickHit.collider.tag == "Twitter"){
						if(!hasFacebook){
							iTween.PunchScale (clickHit.collider.collider.gameObject, new Vector3 (0.05f, 0.05f, 0.0f), 0.5f);
							hasFacebook = true;
							StartCoroutine(showTwitter());
						}
					}
					if(tagDown == "rater" && clickHit.collider.tag == "rater"){
						if(!hasFacebook){
							Debug.Log(clickHit.collider.name.Substring(0,3));
							iTween.PunchScale (clickHit.collider.collider.gameObject, new Vector3 (0.05f, 0.05f, 0.0f), 0.5f);
							// The rating button is chosen by the first three characters of its
							// object name, so that name must be at least three characters long.
							// "noR" marks the game rated and saves; "yes" also opens the store
							// page; "lat" only hides the prompt and saves nothing.
							if(clickHit.collider.name.Substring(0,3) == "noR"){
								hasFacebook = true;
								StartCoroutine(hideRaterRoutine());
								XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
								XmlElement elt = (XmlElement)playerList.Item(0);
								pManager.hasRated = true;
								elt.SetAttribute("hasRated","True");
								xmlDoc.Save(filepath);
								if(playSFX){
									effect.clip = (AudioClip)Resources.Load("Sons/shot7");
									effect.Play();
								}
							}else if(clickHit.collider.name.Substring(0,3) == "yes"){
								hasFacebook = true;
								pManager.hasRated = true;
								StartCoroutine(hideRaterRoutine());
								StartCoroutine(showRaterRoutine());
								XmlNodeList playerList = xmlDoc.GetElementsByTagName("Player");
								XmlElement elt = (XmlElement)playerList.Item(0);
								elt.SetAttribute("hasRated","True");
								if(playSFX){
									effect.clip = (AudioClip)Resources.Load("Sons/shot7");
									effect.Play();
								}
								xmlDoc.Save(filepath);
							}else if(clickHit.collider.name.Substring(0,3) == "lat"){
								if(playSFX){
									effect.clip = (AudioClip)Resources.Load("Sons/shot7");
									effect.Play();
								}
								hasFacebook = true;
								StartCoroutine(hideRaterRoutine());
							}
						}
					}
					// Unlike the other social buttons, this one is not gated by hasFacebook; the
					// flag is held for one second after opening the achievements view.
					if(tagDown == "gamecenter" && clickHit.collider.tag == "gamecenter"){
						iTween.PunchScale (clickHit.collider.collider.gameObject, new Vector3 (0.05f, 0.05f, 0.0f), 0.5f);
						Social.ShowAchievementsUI();
						hasFacebook = true;
						StartCoroutine(showGamcenter());
					}
					if(tagDown == "PitonMusic" && clickHit.collider.tag == "PitonMusic"){
						clickHit.collider.GetComponent<btnMusicOn>().isClicked();
					}
					if(tagDown == "Credit" && clickHit.collider.tag == "Credit"){
						// Loads scene index 2 at once; the current state is not saved first.
						Application.LoadLevel(2);
					}
					if(tagDown == "PitonSound" && clickHit.collider.tag == "PitonSound"){
						clickHit.collider.GetComponent<btnMusicSFXOn>().isClicked();
					}
					// Closes the doors and the shop, then waits 0.6 seconds through timeBeforeTeam
					// before switching to team mode.
					if(tagDown == "PitonTeam" && clickHit.collider.tag == "PitonTeam"){
						timeBeforeTeam = 0.6f;
						clicked = false;
						showDoors();
						hideOptionMenu();
					}
					if(tagDown == "lvlIcon" && clickHit.collider.tag == "lvlIcon"){
						// A second icon tap is ignored while an entry countdown is already
						// running. Icon levels are one-based, so level 1 becomes puzzle index 0.
						if(curBeforeEnterPuzzle == -1){
							if(clickHit.collider.gameObject.GetComponent<levelIcon>().unlocked){
								curBeforeEnterPuzzle = timeBeforeEnterPuzzle;
								levelIcon lvlIco = clickHit.collider.gameObject.GetComponent<levelIcon> ();
								pManager.curPuzzle = lvlIco.lvl - 1;
								pManager.curWorld = lvlIco.world;
								iTween.PunchScale (clickHit.collider.gameObject, new Vector3 (30f, 30f, 0.0f), 0.8f);
								if(playSFX){
									effect.clip = (AudioClip)Resources.Load("Sons/shot7");
									effect.Play();
								}
								showDoors();
								
							}
						}
					}
					// Once a panel has been open for more than 1.3 seconds, a click that started
					// on anything but that panel's own buttons closes it.
					if(timeInLevelSelect > 1.3f){
						if(inLevelSelect){
							if(tagDown != "lvlIcon" && tagDown != "Respawn"){
								hideLevelChoice();
							}
						}else if(inOptionMenu){
							if(tagDown != "gamecenter" && tagDown != "PitonTeam" && tagDown != "PitonShowOption" && tagDown != "PitonMusic" && tagDown != "PitonSound" && tagDown != "PitonResetGame" && tagDown != "PitonRetourMenu" && tagDown != "Twitter" && tagDown != "Facebook" && tagDown != "Credit"){
								hideOptionMenu();
							}
						}	
					}
				}
			}
		}
	}
	/// <summary>
	/// Slides rating element 15 of the puzzle manager to the centre of the screen if it exists, and
	/// marks the rating prompt as shown.
	/// </summary>
	public void showRater(){
				if(pManager.instElement[15] != null){
					iTween.PunchScale(pManager.instElement[15].gameObject,new Vector3(30f,30f,0),0.5f);
					iTween.MoveTo(pManager.instElement[15].gameObject,new Vector3(0,0,pManager.instElement[15].transform.position.z),1f);
				}
			ratingShown = true;
	}
	/// <summary>
	/// Waits 0.4 seconds, slides the rating element off to x = -3000, then clears the busy and
	/// shown flags.
	/// </summary>
	IEnumerator hideRaterRoutine(){
		yield return new WaitForSeconds(0.4f);
		if(pManager.instElement[15] != null){
		iTween.MoveTo(pManager.instElement[15].gameObject,new Vector3(-3000,0,pManager.instElement[15].transform.position.z),1f);
		}
		hasFacebook = false;
		ratingShown = false;
	}
	public void hideRater(){
	}
	/// <summary>
	/// Spawns a ripple prefab and hands it the start position, radii, duration and starting alpha.
	/// </summary>
	public void createRipple(Vector2 _pos,float _startRad,float _endRad,float _time,float _startedAlpha){
		GameObject ripple = (GameObject)Instantiate(Resources.Load("Prefabs/ripple"));
		ripple.GetComponent<rippleEffect>().startRipple(_pos,_startRad,_endRad,_time,_startedAlpha);
	}
	/// <summary>
	/// Tries the app link first, then waits one second. If OnApplicationPause ran in that time, the
	/// web page is skipped; otherwise the web page is opened.
	/// </summary>
	IEnumerator showFacebook() {
		leftApp = false;
		Application.OpenURL("fb://profile/000000000000000");
		yield return new WaitForSeconds(1f);
		if(leftApp){
			leftApp = false;
		}else{
			Application.OpenURL("https://www.facebook.com/ExampleStudio");
		}
		hasFacebook = false;
	}
	IEnumerator showGamcenter() {
		yield return new WaitForSeconds(1f);
		
		hasFacebook = false;
	}
	/// <summary>
	/// Same pattern as showFacebook: app link first, web page only if the app was not left within
	/// one second.
	/// </summary>
	IEnumerator showTwitter() {
		leftApp = false;
		Application.OpenURL("twitter://user?screen_name=examplestudio");
		yield return new WaitForSeconds(1f);
		if(leftApp){
			leftApp = false;
		}else{
			Application.OpenURL("https://www.twitter.com/ExampleStudio");
		}
		hasFacebook = false;
	}
	/// <summary>
	/// Opens the store page and releases the busy flag after 0.1 seconds.
	/// </summary>
	IEnumerator showRaterRoutine() {
		string urlString = "market://details?id=com.example.app";
		Application.OpenURL(urlString);
		yield return new WaitForSeconds(0.1f);
		hasFacebook = false;
	}
	void OnApplicationPause(){
		leftApp = true;
	}
	void OpenTwitterLink()
	{
	}
	/// <summary>
	/// Seconds left in the current transition step; each of the two steps lasts one second.
	/// </summary>
	float curTimeSwitchStep = 1f;
		// Update is called once per frame
	public void Update () {
		if(!onTitleScreen){
			if(!switching){
				// After a switch, clicks stay blocked until 0.6 seconds pass or the player taps.
				// On the timed path a pending cutscene plays in the main menu; on the tap path
				// puzzle mode shows its shot info. Both paths open the doors.
				if(!clicked){
					if(timeNotClicked < 0.6f){
						timeNotClicked += Time.deltaTime;
					}else{
						clicked = true;
						timeNotClicked = 0;
						if(curState == States.mainMenu & nextCutscene != -1){
							cManager.playCut("cIntro" + nextCutscene.ToString());
						}
						hideDoors();
					}
					if(Input.GetMouseButtonDown(0)){
						clicked = true;
						if(curState == States.challenge){
							pManager.shotShower.Show(pManager.bestNumShot);
							pManager.showInfo = true;
						}
						hideDoors();
					}
				}
				
				// A press records both start points and tagDown, then dispatches by the hit
				// collider's tag; actor, zone and terrain presses require Player to exist.
				if(Input.GetMouseButtonDown(0) && clicked) {
					mouseDown = true;
					posMouseDownCheckClick = OT.view.mouseWorldPosition;
					posMouseDown = OT.view.mouseWorldPosition;
					clickRay = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(clickRay.origin, clickRay.direction, out clickHit) && clicked ) {
						tagDown = clickHit.collider.tag ;
						
						if(clickHit.collider.tag == "puncher"){
							clickHit.collider.transform.parent.gameObject.GetComponent<puncher>().Click();
						}else if(clickHit.collider.tag == "outerActor"){
							if(canPlay ){
							if(!Player.inCanon){
								clickedOnActor = true;
								clickHit.collider.transform.parent.gameObject.GetComponent<Actors>().clickOn();
							}									
							}
						}else if(clickHit.collider.tag == "Zones"){
							if(!Player.inCanon){
								if(Player.curZone != null){
									if(clickHit.collider.gameObject == Player.curZone.gameObject){
										Player.ClickOnZone();
									}
								}
							}
						}
						else if(clickHit.collider.tag == "Crinque" || clickHit.collider.tag == "Ice" || clickHit.collider.tag == "walls"){
								if(hasMovedOnce){
									if(canPlay && curState == States.challenge && !pManager.showInfo && pManager.beforeCan > 0.5f){
									if(clickHit.collider.tag == "Crinque"){
										Player.clickOnHandle(Player.otActor.position);
									}else{
										if(Player.stopped && !Player.inCanon){
											iTween.PunchScale(circleShower.gameObject,new Vector3(10f,10f,0),0.6f);
											circleShower.position = OT.view.mouseWorldPosition;
											circleShower.visible = true;
											circleShowerUnder.visible = true;
											circleShowerUnder.position = OT.view.mouseWorldPosition;
											circleShowerUnder.size = new Vector2(150f,150f);
										}
										Player.clickOnHandle(OT.view.mouseWorldPosition);
									}
									}
								}
						}else if(clickHit.collider.tag == "btnSliderReset" && canPlay){
							clickHit.collider.gameObject.GetComponent<btnSliderReset>().clickOn();
						}else if(clickHit.collider.tag == "btnSliderMainmenu" && canPlay){
							clickHit.collider.gameObject.GetComponent<btnSliderMainmenu>().clickOn();
						}else if(clickHit.collider.tag == "btnRotator" && canPlay){
							clickHit.collider.gameObject.transform.parent.gameObject.GetComponent<wallRotator>().Clicked();
						}else if(clickHit.collider.tag == "wallMover" && canPlay){
							clickHit.collider.gameObject.GetComponent<wallMover>().Clicked();
						}else if(clickHit.collider.tag == "outerCanon" && canPlay){
							clickHit.collider.transform.parent.gameObject.GetComponent<Canon>().Shoot();
						}
					}
				}
				// Runs after the press handling so a release in the same frame sees the current
				// tagDown.
				btnUp();
				if(Input.GetMouseButtonUp(0) && mouseDown){
					mouseDown = false;
					moveCameraPuzzle = false;
					clickedOnActor = false;
				}
				// Steers the player every frame while the press that started on an actor is held.
				if(clickedOnActor){
					Player.setMoveDirection();
					Player.updateMouseDown();
				}
				if(timeBeforeTeam != 0){
					timeBeforeTeam -= Time.deltaTime;
					if(timeBeforeTeam <= 0f){
						switchState(States.team);
						timeBeforeTeam = 0f;
					}
				}
				// With a level choice open, the menu offset is pinned to the chosen world's house,
				// and any pending level entry counts down to switchToPuzzle.
				if(inLevelSelect){
					timeInLevelSelect += Time.deltaTime;
					if(pManager.curWorld == 1){
						goalOffsetMenu = setTempVec2(1598f,300f);
					}else if(pManager.curWorld == 2){
						goalOffsetMenu = setTempVec2(1160f,300f);
					}else if(pManager.curWorld == 3){
						goalOffsetMenu = setTempVec2(660f,300f);
					}else if(pManager.curWorld == 4){
						goalOffsetMenu = setTempVec2(300f,300f);
					}else if(pManager.curWorld == 5){
						goalOffsetMenu = setTempVec2(-523f,300f);
					}else if(pManager.curWorld == 6){
						goalOffsetMenu = setTempVec2(-1350f,300f);
					}
					if(curBeforeEnterPuzzle > 0){
						curBeforeEnterPuzzle -= Time.deltaTime;
						if(curBeforeEnterPuzzle <= 0){
							switchToPuzzle();
							clicked = false;
							inLevelSelect = false;
							levelSelect.GetComponent<effectWhenHidden>().Hide();
						}
					}
				}else if(inOptionMenu){
					goalOffsetMenu = setTempVec2(2200,300f);
					timeInLevelSelect += Time.deltaTime;
				}
				switch(curState){
				case States.mainMenu :
					if(!doorsShown){
						// Eases the view zoom toward 0 while the doors are open.
						OT.view.zoom = iTween.FloatUpdate(OT.view.zoom,0f,10f);
					}
					updateMainMenu();
					break;
				case States.challenge :
					// Playing time accumulates only until the game has been rated.
					if(!pManager.hasRated){
						timePlaying += Time.deltaTime;
					}
					updateGameplay();
					break;
				}
			}else{
				// Two one-second steps: after switchState, the first step ends with
				// activateState(nextState), about one second in; the second ends about a second
				// later by clearing switching. Both steps restart the timer at 1.
				if(curTimeSwitchStep > 0){
					curTimeSwitchStep -= Time.deltaTime;
				}else{
					if(hiding){
						hiding = false;
						curTimeSwitchStep = 1f;
						activeStateObjects = null;
						activateState(nextState);
					}else{
						switching = false;
						hiding = true;
						curTimeSwitchStep = 1f;
					}
				}
			}
		}else{
			// Title-screen taps are ignored for the first 1.5 seconds; the first later tap plays
			// the first intro cutscene and leaves the title screen.
			if(Input.GetMouseButtonDown(0) && timeOnTitleScreen > 1.5f){
				cManager.playCut("cIntro1");
				onTitleScreen = false;
			}
			else{
				timeOnTitleScreen += Time.deltaTime;
			}
		}
	}
}
