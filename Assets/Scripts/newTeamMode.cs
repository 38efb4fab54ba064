/*
 * Runs the team selection screen: it reads player entries from an XML file in persistent storage,
 * lays each out as a coaster token in a horizontally scrollable grid of three rows, and lets a tap
 * select a token and a second tap equip it. showTeamMode builds the interface and calls
 * showTokens; Update then handles dragging, tapping and the timed exit, and hideTeam saves the XML
 * and destroys what was built. Unlock and "new" flags are attributes on each player element, so
 * getNumTokens, getRandomUnlockToken, unlockPlayer and hasNew work from the document whether or
 * not the screen is shown.
 */
using UnityEngine;
using System.Xml;

public class newTeamMode : MonoBehaviour {
	
	string filepath;
	XmlDocument xmlDoc = new XmlDocument(); 
	coastersInv[] Coasters;
	
	public bool started = false;
	
	public GameObject newIcon;
	
	public OTSprite equipIcon;
	
	public GameManager gManager;
	
	public Vector2 sizeCoasters;
	public int DepthCoasters;
	public Vector2 offsetRec;
	public float curOffsetX;
	public float activeOffsetX;
	public Vector2 offsetEquipIcon;
	
	public int locked;
	public int selected;
	public int normal;	
	
	public GameObject[] prefabInterface;
	GameObject[] instInterface;
	
	Vector2 mousePosDown;
	float prevOffsetX;
	
	public Rect posDescription;
	public Rect posGoal;
	public Rect posName;
	
	Ray clickRay;
	RaycastHit clickHit;
	
	int selectedSlot;
	int equipedSlot;
	
	/// <summary>
	/// A value of -1 means no exit is pending; tapping the back button sets it to 1 and Update
	/// counts it down to the menu switch.
	/// </summary>
	float timeBeforeQuit = 1f;

	public OTTextSprite titleText;
	public OTTextSprite descText;
	public OTTextSprite unlockText;

	public int background;
	public int selectedBackground;
	OTSprite shower;
	OTSprite otTapToEquip;
	public OTContainer tokenCont;
	public bool selectedFrame;
	
	public AudioSource sonEquip;
	public AudioSource sonSelect;

	// Use this for initialization
	void Start () {
		
		// The description and goal rects are stored as screen fractions and converted to pixels
		// here; the description gets 43 extra pixels at screen heights 1536 or 909.
		posDescription.x = Screen.width * posDescription.x;
		posDescription.y = Screen.height * posDescription.y;
		
		if (Screen.height == 1536 || Screen.height == 909) {
			posDescription.y += 43;
		}
		
		posGoal.x = Screen.width * posGoal.x;
		posGoal.y = Screen.height * posGoal.y;
		
		filepath = Application.persistentDataPath+"/xmlPlayers.xml";
		// With no resolver, the document loads without fetching any external resources it
		// references.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);
	}
	
	public void showTeamMode () {
		
		int i = 0;
		timeBeforeQuit = -1;
		instInterface = new GameObject[prefabInterface.Length];

		foreach(GameObject prefab in prefabInterface) {
			instInterface[i] = (GameObject) Instantiate(prefab);
			// Text sprites are found by the first three letters of each instance name, so every
			// interface prefab name needs at least three characters; the tap-to-equip sprite is
			// fixed at index 7 and the token preview at index 2.
			if (instInterface[i].name.Substring(0, 3) == "tit") {
				titleText = instInterface[i].GetComponent<OTTextSprite>();
			}
			if (instInterface[i].name.Substring(0, 3) == "des") {
				descText = instInterface[i].GetComponent<OTTextSprite>();
			}
			if (instInterface[i].name.Substring(0, 3) == "ach") {
				unlockText = instInterface[i].GetComponent<OTTextSprite>();
			}
			if (i == 7) {
				otTapToEquip = instInterface[i].GetComponent<OTSprite>();
			}
			i++;
		}
		
		shower = instInterface[2].GetComponent<OTSprite>();
		
		GameObject ins = (GameObject) Instantiate(Resources.Load("Prefabs/menuPub/equipIcon"));
		
		otTapToEquip.alpha = 0;
		
		equipIcon = ins.GetComponent<OTSprite>();
		
		showTokens ();
		
		started = true;
		
	}
	
	public void hideTeam () {
		
		xmlDoc.Save(filepath);
		
		started = false;
		
		foreach(coastersInv coaster in Coasters) {
			if(coaster.newIcon != null) Destroy(coaster.newIcon.gameObject);
			Destroy(coaster.otThis.gameObject);
		}
		
		foreach(GameObject prefab in instInterface) {
			Destroy(prefab);
		}
		
		Destroy(equipIcon.gameObject);
	}
	
	public int getNumTokens () {
		
		int num = 0;
		
		XmlNodeList playerUnlocks = xmlDoc.GetElementsByTagName ("player");
		
		foreach(XmlNode node in playerUnlocks) {
			
			// Every player element needs an Unlocked attribute; this count sizes the array in
			// getRandomUnlockToken.
			if (node.Attributes["Unlocked"].Value == "True") {
				num++;
			}
		}
		
		return num;
	}
	
	public string getRandomUnlockToken () {
		
		string[] tokens = new string[getNumTokens()];
		int j = 0;
		
		XmlNodeList playerUnlocks = xmlDoc.GetElementsByTagName ("player");
		
		foreach(XmlNode node in playerUnlocks) {
			
			if (node.Attributes["Unlocked"].Value == "True") {
				tokens[j] = node.ChildNodes[0].InnerText;
				j++;
			}
		}
		
		// The range -0.49 to Length-0.51 rounds to each index with near-equal odds: with three
		// tokens, -0.49..2.49 rounds to 0, 1 or 2. At least one unlocked player is required.
		return tokens[(Mathf.RoundToInt(Random.Range(-0.49f, tokens.Length-0.51f)))];
	}
	
	public void unlockPlayer (string _name) {
		
		XmlNodeList playerUnlocks = xmlDoc.GetElementsByTagName ("player");
		
		foreach(XmlNode node in playerUnlocks) {

			if (node.ChildNodes[0].InnerText == _name) {
				
				XmlElement elem = (XmlElement) node;
				// Marks the player as unlocked and new, and saves immediately so the unlock
				// persists even if the screen is never opened.
				elem.SetAttribute("Unlocked", "True");
				elem.SetAttribute("New", "True");  
				
				gManager.uShower.addUnlock(_name);
			}
		}
		xmlDoc.Save(filepath);
	}
	
	void OnGUI () {
		
		if (started && gManager.clicked) {
		
			// Text refreshes only while no exit is pending or during its first 0.4 s, so it stops
			// changing once the doors are shown.
			if (timeBeforeQuit == -1 || timeBeforeQuit >= 0.6f) {
		
				if (!Coasters[selectedSlot].locked) {
					titleText.text = Coasters[selectedSlot].shownName;
					descText.text = Coasters[selectedSlot].description;
				}
				else {
					titleText.text = "???";
					descText.text = "???";
				}
				
				unlockText.text = Coasters[selectedSlot].goal;
			}
		}
	}
	
	public void selectSlot () {

		// Enlarges and highlights the selected slot's backing; the tap-to-equip hint follows the
		// selection only when it isn't the equipped slot.
		Coasters[selectedSlot].childBack.frameIndex = selectedBackground;
		Coasters[selectedSlot].childBack.size = new Vector2(1.4f, 1.4f);
		iTween.PunchScale(Coasters[selectedSlot].childBack.gameObject, new Vector3(1.8f, 1.8f, 0f), 1f);
		
		if (selectedSlot != equipedSlot) {
			
			otTapToEquip.position = Coasters[selectedSlot].otThis.position;
			otTapToEquip.alpha = 1;
			
			iTween.PunchScale(otTapToEquip.gameObject, new Vector3(30,60,0), 0.5f);
		}
		else {
			otTapToEquip.alpha = 0;
		}
		
		// If the preview's container isn't loaded yet, selectedFrame stays false and Update calls
		// this again each frame until it is.
		if (shower.spriteContainer != null) {
			selectedFrame = true;
			
			if (!Coasters[selectedSlot].locked) {
				// Locked slots show the empty token and hide the equip hint.
				shower.frameIndex = shower.spriteContainer.GetFrameIndex("token_"+Coasters[selectedSlot].tokenName);
			}
			else {
				otTapToEquip.alpha = 0;
				shower.frameIndex = shower.spriteContainer.GetFrameIndex("token_zEmpty");
			}
			iTween.PunchScale(shower.gameObject, new Vector3(200f, 200f, 0f), 1f);
		}
		else {
			selectedFrame = false;
		}
		
		shower.size = new Vector2(415, 415);
		
	}
	
	public void unselectSlot () {
		// The null check covers slots not yet created, as when showTokens calls this while the
		// array is still being filled.
		if (Coasters[selectedSlot] != null) {
			Coasters[selectedSlot].childBack.frameIndex = background;
			Coasters[selectedSlot].childBack.size = new Vector2(1.2f, 1.2f);
			iTween.Stop(Coasters[selectedSlot].childBack.gameObject);
			iTween.PunchScale(Coasters[selectedSlot].childBack.gameObject, new Vector3(-1f, -1f, 0f), 1f);
		}
	}	

	public void showTokens () {
		
		XmlNodeList players = xmlDoc.GetElementsByTagName ("player");
		
		// Each player's child nodes are read by position: 0 is the token name, 1 the shown name, 2
		// the description and 3 the goal.
		Coasters = new coastersInv[players.Count];
		
		int i = 0;
		
		foreach(XmlNode node in players) {
			
			XmlNodeList playerChildNodes = node.ChildNodes;
			
			GameObject inst = (GameObject) Instantiate(Resources.Load("Prefabs/teamMode/CoasterInv"));
			Coasters[i] = inst.GetComponent<coastersInv>();
            
            GameObject newInst;
			if (node.Attributes["New"].Value == "True") {
				newInst = (GameObject) Instantiate(newIcon);
			}
            else
			{
                newInst = null;
            }
			
			// The entry matching the current player prefab's name becomes both selected and
			// equipped, and the scroll offset is set to minus its column's x so that column starts
			// in view.
			if (playerChildNodes.Item(0).InnerText == gManager.getPlayerPrefab().GetComponent<Actors>().theName) {

				unselectSlot ();
				curOffsetX = -((  (sizeCoasters.x + 140) * ( (float)(i - i % 3)/3 )  ) + offsetRec.x);
				selectedSlot = i;
				equipedSlot = i;
			}
			
			if (node.Attributes["Unlocked"].Value == "True") {
				
				// Slots fill columns top to bottom, three per column: slot i goes to column (i -
				// i%3)/3 and row i%3, counted down from the top; for example, slot 4 sits in
				// column 1, middle row, at x = sizeCoasters.x + 140 + offsetRec.x.
				Coasters[i].createCoaster(new Vector2((  (sizeCoasters.x + 140) * ( (float)(i - i % 3)/3 )  ) + offsetRec.x, offsetRec.y + (sizeCoasters.y + 133) * 2 - (sizeCoasters.y + 133) * (i % 3)), playerChildNodes.Item(0).InnerText, DepthCoasters, sizeCoasters, newInst, tokenCont);
			}
			else {
				
				Coasters[i].createCoaster(new Vector2((  (sizeCoasters.x + 140) * ( (float)(i - i % 3)/3 )  ) + offsetRec.x, offsetRec.y + (sizeCoasters.y + 133) * 2 - (sizeCoasters.y + 133) * (i % 3)), playerChildNodes.Item(0).InnerText, DepthCoasters, sizeCoasters, newInst, tokenCont);
				Coasters[i].locked = true;
				
			}
			
			Coasters[i].slot = i;
			Coasters[i].goal = playerChildNodes.Item(3).InnerText;
			Coasters[i].shownName = playerChildNodes.Item(1).InnerText;	
			Coasters[i].description = playerChildNodes.Item(2).InnerText;	
			Coasters[i].otThis.gameObject.tag = "Coaster";	
			Coasters[i].changeSize(2);
			
			i++;
		}
		
		selectSlot();
		xmlDoc.Save(filepath);
	}
	
	public void equipPlayer (int Slot) {
		
		// Locked tokens can't be equipped; GameManager switches the player by token name, and
		// Update moves the equip icon to the new slot.
		if (!Coasters[selectedSlot].locked) {
			gManager.changePlayer(Coasters[selectedSlot].tokenName);
			equipedSlot = selectedSlot;
			iTween.PunchScale(equipIcon.gameObject, new Vector3(-60f, -40f, 0f), 1f);
			otTapToEquip.alpha = 0;
		}
	}
	
	private void unNew (int slot) {
		
		XmlNodeList players = xmlDoc.GetElementsByTagName ("player");
		
		foreach(XmlNode node in players) {
				
			// Clears the new flag in memory only; the change reaches the file on the next save,
			// such as in hideTeam.
			if (node.ChildNodes[0].InnerText == Coasters[slot].tokenName) {
				XmlElement elem = (XmlElement) node;
				elem.SetAttribute("New", "False");
			}
		}
	}
	
	public bool hasNew () {
		
		XmlNodeList players = xmlDoc.GetElementsByTagName ("player");
		
		bool IsNew = false;
		foreach(XmlNode node in players) {
			
			if (node.Attributes["New"].Value == "True") {
				IsNew = true;
				break;
			}
        }
		return IsNew;
	}
	// Update is called once per frame
	void Update () {
	
		if (started) {
		
			if (timeBeforeQuit >= 0f) {
				timeBeforeQuit -= Time.deltaTime;
				// During the 0.1 s window between 0.6 and 0.5, showDoors is called on every frame
				// that lands there; at zero the main menu takes over.
				if (timeBeforeQuit <= 0.6f && timeBeforeQuit >= 0.5f) {
					gManager.showDoors();
				}
				if (timeBeforeQuit <= 0f) {
					gManager.switchToMainMenu();
				}
			}
			
			if (selectedSlot != equipedSlot) {
			otTapToEquip.position = Coasters[selectedSlot].otThis.position;
			}
		
			if (!selectedFrame) {
				selectSlot();
			}
			
			equipIcon.position = Coasters[equipedSlot].otThis.position;
			
			if (Input.GetMouseButtonDown(0)) {
				
				mousePosDown = OT.view.mouseWorldPosition;
				prevOffsetX = curOffsetX;
				
			}
			
			if (Input.GetMouseButton(0)) {

				// While the button is held, the grid offset follows the pointer's horizontal world
				// movement since the press.
				curOffsetX = prevOffsetX - (mousePosDown.x - OT.view.mouseWorldPosition.x);
				
			}
			
			// Beyond 100 or below -5000 the offset eases back toward the bound each frame, and
			// activeOffsetX eases toward curOffsetX so the grid glides behind the finger.
			if (curOffsetX > 100) {
				curOffsetX = iTween.FloatUpdate(curOffsetX, 100f, 35f);
			}
			if (curOffsetX < -5000) {
				curOffsetX = iTween.FloatUpdate(curOffsetX, -5000f, 35f);
			}
			activeOffsetX = iTween.FloatUpdate(activeOffsetX, curOffsetX, 10);
			
			if (Input.GetMouseButtonUp(0)) {

				float move = prevOffsetX - curOffsetX;
				
				if (move < 0 ) {
					move*= -1;
				}
				
				// A release after less than 50 units of scrolling counts as a tap and is raycast
				// into the scene.
				if (move < 50) {
					
					clickRay = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
	    
					if (Physics.Raycast(clickRay.origin, clickRay.direction, out clickHit)) {
						// The back button starts the exit countdown only if none is already
						// running.
						if (clickHit.collider.gameObject.tag == "PitonRetour" && timeBeforeQuit == -1) {

							iTween.PunchScale(clickHit.collider.gameObject, new Vector3(30f, 30f, 0f), 0.5f);
							timeBeforeQuit = 1f;
							
							if (gManager.playSFX) {
								gManager.effect.clip = (AudioClip) Resources.Load("Sons/shot7");
								gManager.effect.Play();
							}
						}
						
						foreach (coastersInv coaster in Coasters) {
						
							if (coaster.otThis.gameObject == clickHit.collider.gameObject) {
								
								// Tapping the already-selected, unequipped slot equips it; any
								// other tap moves the selection, and the first tap on a new token
								// removes its badge and clears its flag.
								if (equipedSlot != selectedSlot && selectedSlot == coaster.slot) {
									
									equipPlayer(selectedSlot);
									
									if (gManager.playSFX) {
										sonEquip.Play();
									}
									
								} else {
									
									unselectSlot();
									selectedSlot = coaster.slot;
									selectSlot ();
									
									if (gManager.playSFX) {
										sonSelect.Play();
									}
									
									if (Coasters[selectedSlot].newIcon != null) {
										Destroy(Coasters[selectedSlot].newIcon.gameObject);
										unNew(selectedSlot);
									}
								}
								
							
							}
							
							
						}
					}
				}
			}
			
			// Every coaster is repositioned by the eased offset and updated from here each frame.
			foreach (coastersInv coaster in Coasters) {
			
				coaster.updatePos(activeOffsetX);
				
				coaster.Update();
			}
						
		}
	}
}
