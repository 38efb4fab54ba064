/*
 * Runs an in-game level editor: the user places puzzle pieces in the scene, selects, drags,
 * rotates and deletes them, and saves or loads levels as XML under Application.dataPath. Every
 * placed piece goes through addObject, which appends it to puzzleElement and tags it with an
 * editorObject whose slot equals its index. removeObject keeps slots in step with indices. save
 * turns pieces back into XML by matching the leading letters of each GameObject name, and load
 * rebuilds them from the same element names. OnGUI draws the placement palette and the per-piece
 * property panels, and LateUpdate handles the mouse and keyboard editing.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class levelEditor : MonoBehaviour {

	/// <summary>
	/// World identifier typed in the GUI; save and load prefix it with "World" to form the XML
	/// element name, so "2" gives "World2".
	/// </summary>
	public string curWorld = "World";
	/// <summary>
	/// Level identifier compared as a plain string with the ID attribute of each Puzzle element
	/// under the world node.
	/// </summary>
	public string curLvl = "lvl";
	/// <summary>
	/// True while the placement palette is shown; in that state LateUpdate ignores editing input,
	/// and addObject clears it after each placement.
	/// </summary>
	private bool showChoice = false;
	private XmlDocument xmlDoc = new XmlDocument();
	/// <summary>
	/// Sized to prefabsElement, but showEditor only instantiates the element at index 0.
	/// </summary>
	private GameObject[] instElement;
	private GameObject smallArena;
	public GameObject[] prefabsElement;
	private bool inLarge;
	/// <summary>
	/// Every piece placed in the editor, in slot order; its length must stay equal to numObj,
	/// because addObject and removeObject size their new arrays from numObj.
	/// </summary>
	public GameObject[] puzzleElement;
	/// <summary>
	/// Count of pieces in puzzleElement, used as the next slot number; addObject and removeObject
	/// move it up and down by one.
	/// </summary>
	public int numObj = 0;
	RaycastHit clickHit;
	Ray clickRay;
	/// <summary>
	/// Currently selected piece; null means nothing is selected, which hides the selection sprite
	/// and changes how a left click is handled.
	/// </summary>
	editorObject curObject;
	/// <summary>
	/// Layers the editor raycasts can hit when picking pieces with the mouse.
	/// </summary>
	public LayerMask mask;
	/// <summary>
	/// The zone piece written with player="True" on save; load and the "make Start Zone" button set
	/// it.
	/// </summary>
	public GameObject startZone;
	/// <summary>
	/// Highlight sprite that LateUpdate moves onto the selected piece or hides.
	/// </summary>
	public OTSprite selection;
	string filepath;
	/// <summary>
	/// Star (collectible) pieces currently placed; the palette hides its "add Star" button once
	/// this reaches 3.
	/// </summary>
	public int numStar =0;

	/// <summary>
	/// Cleared at the start of each OnGUI pass and set by some GUI buttons and by addObject, so
	/// LateUpdate can skip mouse clicks that were meant for the interface.
	/// </summary>
	bool clickedInterface = false;
	/// <summary>
	/// Set when a click selects a piece, so that the same click does not also drag it; LateUpdate
	/// clears it at the end of each frame.
	/// </summary>
	bool justChanged = false;

	/// <summary>
	/// Builds the editor arena first, then loads the existing XML file if one is there; when there
	/// is no file, xmlDoc stays empty and the first save creates its root.
	/// </summary>
	void Start () {
		showEditor ();
		filepath = Application.dataPath+"/xmlPuzzles.xml";
		// Turning off the resolver keeps Load from fetching external resources such as DTDs
		// referenced by the file.
		xmlDoc.XmlResolver = null;
		if(File.Exists(filepath)){
			xmlDoc.Load(filepath);
		}
	}

	/// <summary>
	/// Clears the scene, finds the Puzzle with ID curLvl under the first World element, and
	/// recreates one piece per child element. Index i is meant to equal the slot of the piece the
	/// current element just added, so each branch can reach that piece as puzzleElement[i]; this
	/// relies on reset emptying the array first so slots start at 0. Elements that add nothing undo
	/// the i++ at the end of the loop, and laser doors move i on once per button.
	/// </summary>
	public void load () {
		reset ();
		XmlNodeList nodeWorld = xmlDoc.GetElementsByTagName("World"+curWorld.ToString());
		XmlNode curLevel = null;
		bool found = false;
		// Only the first matching World element is searched; if none exists, or no Puzzle carries
		// the ID, the level stays empty after the reset.
		if(nodeWorld.Count>0){
			XmlNodeList curPuzzles = nodeWorld.Item(0).ChildNodes;
			foreach(XmlNode indivPuz in curPuzzles){
				if(indivPuz.Attributes["ID"].Value == curLvl){
					found=true;
					Debug.Log("Found");
					curLevel = indivPuz;
					break;
				}
			}
		}
		if(found && curLevel!=null){
			XmlNodeList xml = curLevel.ChildNodes;
			int i = 0;
			foreach(XmlNode indivLevel in xml){

				if(indivLevel.Name=="Player"){
					XmlNodeList stateNodes = indivLevel.ChildNodes;
					// The first child's text is the zone size, for example "22", which becomes
					// createZone(22) and loads Prefabs/zones/z22.
					addObject(createZone(int.Parse(stateNodes.Item(0).InnerText)));
					puzzleElement[i].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					puzzleElement[i].GetComponent<OTSprite>().rotation = float.Parse(indivLevel.Attributes["rot"].Value);
					// "True" matches bool.ToString output, which is what save writes into this
					// attribute.
					if(indivLevel.Attributes["player"].Value == "True")
						startZone = puzzleElement[i];
				}
				if(indivLevel.Name=="End"){
					XmlNodeList stateNodes = indivLevel.ChildNodes;
					addObject(createEnd(int.Parse(stateNodes.Item(0).InnerText)));
					puzzleElement[i].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					puzzleElement[i].GetComponent<OTSprite>().rotation = float.Parse(indivLevel.Attributes["rot"].Value);
				}
				if(indivLevel.Name == "Stars"){
					addObject(createStar());
					puzzleElement[i].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					// moveX is optional, so older Stars elements without it keep the collectible's
					// default direction.
					if(indivLevel.Attributes.GetNamedItem("moveX")!=null)
						puzzleElement[i].GetComponent<collectible>().direction = new Vector2(float.Parse(indivLevel.Attributes["moveX"].Value),float.Parse(indivLevel.Attributes["moveY"].Value));
				}
				// Step, score, Hint and triangle create no piece, so decrementing here cancels the
				// i++ at the end of the loop and keeps i aligned with the next slot.
				if(indivLevel.Name == "Step"){
					i--;
				}
				if(indivLevel.Name == "score"){
					i--;
				}
				
				if(indivLevel.Name == "Hint"){
					i--;
				}
				
				if(indivLevel.Name == "triangle"){
					i--;
				}
				
				// The door is created without buttons; each btn child then adds its own button
				// piece right after the door, so a door with two buttons takes slots i, i+1 and
				// i+2.
				if(indivLevel.Name=="laserDoor"){
					addObject(createLaserNoBtn());
					laserDoor curDoor = puzzleElement[i].GetComponent<laserDoor>();
					// Length is in 170-unit steps along y, so length="3" gives a size of 170 by
					// 510, which is the inverse of save's size.y/170.
					curDoor.otThis.size = new Vector2(170,int.Parse(indivLevel.Attributes["length"].Value)*170);
					curDoor.otThis.position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					curDoor.otThis.rotation = int.Parse(indivLevel.Attributes["rot"].Value);
					XmlNodeList indivBtn = indivLevel.ChildNodes;
					curDoor.btns = new btnLaser[indivBtn.Count];
					int j = 0;
					foreach (XmlNode curBtn in indivBtn) {
						// Moves i onto the slot the next button will get, since addObject places
						// it right after the door or the previous button.
						i++;
						addObject(createBtn(curDoor));
						curDoor.btns[j] = puzzleElement[i].GetComponent<btnLaser>();
						curDoor.btns[j].curDoor = curDoor;
						curDoor.btns[j].otThis.position = new Vector2(float.Parse(curBtn.Attributes["x"].Value) ,float.Parse(curBtn.Attributes["y"].Value));
						curDoor.btns[j].otThis.rotation = float.Parse(curBtn.Attributes["rot"].Value);
						j++;
					}
					
				}
				if(indivLevel.Name=="btnGravite"){
					addObject(createBtnGrav());
					btnGrave curBtnG = puzzleElement[i].GetComponent<btnGrave>();
					curBtnG.otThis.position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					curBtnG.otThis.rotation = int.Parse(indivLevel.Attributes["rot"].Value);
					curBtnG.Up=bool.Parse(indivLevel.Attributes["Up"].Value);
					curBtnG.Down=bool.Parse(indivLevel.Attributes["Down"].Value);
					curBtnG.Left=bool.Parse(indivLevel.Attributes["Left"].Value);
					curBtnG.Right=bool.Parse(indivLevel.Attributes["Right"].Value);
				}
				// Wall text that does not start with "D" names the tile directly (for example "T"
				// loads editor/tiles/mT); anything starting with "D" loads the single Diag tile.
				if(indivLevel.Name=="wall"){
					if(indivLevel.InnerText.Substring(0,1) != "D")
						addObject(createWall(indivLevel.InnerText));
					else
						addObject(createWall("Diag"));
					// The Diag1/2/3 variants, with or without the trailing "i", get a fixed shift
					// of 170 on x and/or y; these assignments use numObj-1, the slot addObject
					// just filled.
					if("m"+indivLevel.InnerText == "mDiag1" || "m"+indivLevel.InnerText == "mDiag1i")
						puzzleElement[numObj-1].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value)  , float.Parse(indivLevel.Attributes["y"].Value)+170);
					else if("m"+indivLevel.InnerText == "mDiag2" || "m"+indivLevel.InnerText == "mDiag2i")
						puzzleElement[numObj-1].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) -170 , float.Parse(indivLevel.Attributes["y"].Value)+170);
					else if("m"+indivLevel.InnerText == "mDiag3" || "m"+indivLevel.InnerText == "mDiag3i")
						puzzleElement[numObj-1].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) -170 , float.Parse(indivLevel.Attributes["y"].Value));
					else	
						puzzleElement[numObj-1].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value)  , float.Parse(indivLevel.Attributes["y"].Value));
					
					// For non-diagonal walls this adds back the offset save subtracts for
					// 90/180/270 rotations: a wall at x=340 with rot 180 is saved as x=170 and
					// restored to 340, and likewise y gets 170 taken off for 90 or 180.
					Vector2 tmp = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					if(indivLevel.InnerText.Substring(0,1) != "D"){
						if(Mathf.RoundToInt(float.Parse(indivLevel.Attributes["rot"].Value))==180 || Mathf.RoundToInt(float.Parse(indivLevel.Attributes["rot"].Value))==270)
							tmp.x = tmp.x+170;
						if(Mathf.RoundToInt(float.Parse(indivLevel.Attributes["rot"].Value))==90 || Mathf.RoundToInt(float.Parse(indivLevel.Attributes["rot"].Value))==180)
							tmp.y = tmp.y-170;			
					}
					puzzleElement[i].GetComponent<OTSprite>().position = tmp;
					
					if(indivLevel.InnerText.Substring(0,1) != "D")
						puzzleElement[i].GetComponent<OTSprite>().rotation = float.Parse(indivLevel.Attributes["rot"].Value);
					else{
						// For diagonal text longer than five characters, the character after
						// "Diag" is a quarter-turn count, so "Diag1i" gives 90 degrees.
						if(indivLevel.InnerText.Length>5)
							puzzleElement[i].GetComponent<OTSprite>().rotation = (int.Parse(indivLevel.InnerText.Substring(4,1)))*90;
					}
				}
				if(indivLevel.Name=="toggle"){
					// The length attribute selects the toggle prefab, so length="3" loads
					// Prefabs/toggle/toggle13.
					addObject(createToggle(int.Parse(indivLevel.Attributes["length"].Value)));
					puzzleElement[i].GetComponent<OTSprite>().position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					puzzleElement[i].GetComponent<OTSprite>().rotation = float.Parse(indivLevel.Attributes["rot"].Value);
				}
				if(indivLevel.Name=="puncher"){
					addObject(createPuncher());
					puncher curPuncher = puzzleElement[i].GetComponent<puncher>();
					// The puncher is rotated through its transform, while the position goes
					// through the sprite; the same rotation offsets as walls undo what save
					// subtracted.
					curPuncher.transform.rotation = Quaternion.Euler(0,0,int.Parse(indivLevel.Attributes["rot"].Value));
					Vector2 tmp = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					if(int.Parse(indivLevel.Attributes["rot"].Value)==180 || int.Parse(indivLevel.Attributes["rot"].Value)==270)
						tmp.x = tmp.x+170;
					if(int.Parse(indivLevel.Attributes["rot"].Value)==90 || int.Parse(indivLevel.Attributes["rot"].Value)==180)
						tmp.y = tmp.y-170;
					curPuncher.otThis._position = tmp;
				}
				if(indivLevel.Name=="rollingmat"){
					// Length picks the prefab rollingmat2 or rollingmat3, matching the digit save
					// reads from the object name.
					addObject(createRolling(int.Parse(indivLevel.Attributes["length"].Value)));
					OTObject currooling = puzzleElement[i].GetComponent<OTAnimatingSprite>();
					currooling._position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					currooling._rotation = int.Parse(indivLevel.Attributes["rot"].Value);
				}
				if(indivLevel.Name=="cog"){
					addObject(createCog());
					OTObject curcog = puzzleElement[i].GetComponent<OTSprite>();
					curcog._position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
				}
				if(indivLevel.Name=="mover"){
					addObject(createMover());
					OTObject curmover = puzzleElement[i].GetComponent<OTSprite>();
					wallMover curWallMover = puzzleElement[i].GetComponent<wallMover>();
					curmover._position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					// min, max and isUp are copied back into wallMover as saved; rot is parsed as
					// a float because save writes it without rounding.
					curWallMover.minValue = float.Parse(indivLevel.Attributes["min"].Value);
					curWallMover.maxValue = float.Parse(indivLevel.Attributes["max"].Value);
					curmover.rotation = float.Parse(indivLevel.Attributes["rot"].Value);
					curWallMover.isUp = bool.Parse(indivLevel.Attributes["isUp"].Value);
				}
				if(indivLevel.Name=="rotator"){
					addObject(createRotator());
					OTObject curRotator = puzzleElement[i].GetComponent<OTSprite>();
					curRotator._position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					// Only the start and end angles are stored; the sprite's own rotation is not
					// set here.
					curRotator.GetComponent<wallRotator>().startRot = int.Parse(indivLevel.Attributes["startRot"].Value);
					curRotator.GetComponent<wallRotator>().endRot = int.Parse(indivLevel.Attributes["endRot"].Value);
				}
				if(indivLevel.Name=="collision"){
					addObject(createInvisibleCol());
					OTObject curCollision = puzzleElement[i].GetComponent<OTSprite>();
					curCollision.rotation = float.Parse(indivLevel.Attributes["rot"].Value);
					curCollision._position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value) ,float.Parse(indivLevel.Attributes["y"].Value));
					// The size attributes are counts of 170-unit cells; their spelling must match
					// what save writes or the lookup fails.
					curCollision.size = new Vector2(float.Parse(indivLevel.Attributes["xLenght"].Value)*170,float.Parse(indivLevel.Attributes["yLenght"].Value)*170);
				}
				if(indivLevel.Name == "canon"){
					addObject(createCanon());
					OTSprite curOTS = puzzleElement[i].GetComponent<OTSprite>();
					curOTS._position = new Vector2(float.Parse(indivLevel.Attributes["x"].Value),float.Parse(indivLevel.Attributes["y"].Value));
					Canon curCanon = puzzleElement[i].GetComponent<Canon>();
					// The angles are stored as integers, and the sprite starts at startRotation
					// rather than at the saved rot attribute.
					curCanon.maxRotation = Mathf.RoundToInt(int.Parse(indivLevel.Attributes["maxRot"].Value));
					curCanon.startRotation = Mathf.RoundToInt(int.Parse(indivLevel.Attributes["startRot"].Value));
					curCanon.minRotation = Mathf.RoundToInt(int.Parse(indivLevel.Attributes["minRot"].Value));
					puzzleElement[i].GetComponent<OTSprite>().rotation = curCanon.startRotation;
				}
				if(indivLevel.Name == "prefabDest"){
					addObject(createDestructible());
					OTSprite curDestr = puzzleElement[i].GetComponent<OTSprite>();
					curDestr._position =new Vector2 (float.Parse(indivLevel.Attributes["x"].Value),float.Parse(indivLevel.Attributes["y"].Value));
					// Width is length times 170, with the height fixed at 35, matching the
					// one-unit steps of the destructible panel in OnGUI.
					curDestr._size= new Vector2(int.Parse(indivLevel.Attributes["length"].Value)*170,35);
					curDestr._rotation=int.Parse(indivLevel.Attributes["rot"].Value);
				}
				
				if(indivLevel.Name == "liquid"){
					// The element text is the two-digit size code, so "32" loads
					// Prefabs/liquid/liquid32.
					addObject(createLiquid(int.Parse(indivLevel.InnerText)));
					OTSprite curLiquid = puzzleElement[i].GetComponent<OTSprite>();
					curLiquid._position =new Vector2 (float.Parse(indivLevel.Attributes["x"].Value),float.Parse(indivLevel.Attributes["y"].Value));
					curLiquid._rotation=int.Parse(indivLevel.Attributes["rot"].Value);
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Deletes every placed piece through removeObject. foreach enumerates the array as it was when
	/// the loop began, so the new arrays removeObject assigns do not disturb the loop; each call
	/// uses the slot the piece holds at that moment, since slots are renumbered after every
	/// removal.
	/// </summary>
	public void reset(){
		foreach (GameObject currentObj in puzzleElement) {
			removeObject(currentObj.GetComponent<editorObject>().slot);
		}
		numStar = 0;
	}
	
	/// <summary>
	/// Builds a fresh Puzzle element from the current scene and stores it under the World element,
	/// replacing a Puzzle with the same ID or appending a new one, then writes the whole document
	/// to disk. Pieces are grouped by type, one pass over puzzleElement per type, so the child
	/// order is fixed by type and not by placement order.
	/// </summary>
	public void save () {
		// Progress attributes are always written with starting values, so saving over an existing
		// level resets any values it held there.
		XmlElement curLevel = xmlDoc.CreateElement("Puzzle");
		curLevel.SetAttribute("ID",curLvl);
		curLevel.SetAttribute("stars","0");
		curLevel.SetAttribute("completed","False");
		curLevel.SetAttribute("bestShot","5");
		curLevel.SetAttribute("curBestShot","0");
		curLevel.SetAttribute("unlocked","True");
		curLevel.SetAttribute("gaveStar","False");
		curLevel.SetAttribute("gaveTrophy","False");
		
		if(inLarge)
			curLevel.SetAttribute("Large","True");
		
		// Pieces whose name starts with "z" are zones; the text keeps the two size digits after
		// the "z", so "z23(Clone)" is stored as "23".
		foreach (GameObject currentObj in puzzleElement) {
			//Sauvegarde du Start
			if(currentObj.name.Substring(0,1)=="z"){
				XmlElement curState = xmlDoc.CreateElement("Player");
				if(currentObj == startZone)
					curState.SetAttribute("player","True");
				else{
					curState.SetAttribute("player","False");
				}
				curState.InnerText = currentObj.name.Substring(1,2);
				
				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				
				curLevel.AppendChild(curState);
			}
		}
		
		// End zones use the same layout as Player, minus the player flag.
		foreach (GameObject currentObj in puzzleElement) {
			if(currentObj.name.Substring(0,1)=="e"){
				XmlElement curState = xmlDoc.CreateElement("End");
				curState.InnerText = currentObj.name.Substring(1,2);
				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				
				curLevel.AppendChild(curState);
			}
		}
		
		// Each level gets one Step of type waitForGoal with empty note and position children; load
		// skips Step elements.
		XmlElement curStep = xmlDoc.CreateElement("Step");
		XmlElement curNote = xmlDoc.CreateElement("TextForNote");
		XmlElement curCheck = xmlDoc.CreateElement("Positions");
		XmlElement curType = xmlDoc.CreateElement("Type");
		curType.InnerText = "waitForGoal";
		curStep.AppendChild(curType);
		curStep.AppendChild(curNote);
		curStep.AppendChild(curCheck);
		curLevel.AppendChild(curStep);
		
		foreach(GameObject currentObj in puzzleElement){
			// The two characters after the first six of the name are the size code, so a name such
			// as "liquid22(Clone)" saves "22".
			if(currentObj.name.Substring(0,3)=="liq"){
				XmlElement curState = xmlDoc.CreateElement("liquid");
				curState.InnerText = currentObj.name.Substring(6,2);
				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				
				
				curLevel.AppendChild(curState);
			}
		}
		
		
		foreach(GameObject currentObj in puzzleElement){
			// Saves the four direction flags through bool.ToString, which load reads back with
			// bool.Parse.
			if(currentObj.name.Substring(0,4)=="btnG"){
				XmlElement curState = xmlDoc.CreateElement("btnGravite");
				curState.InnerText = "btnGravite";
				btnGrave curBtn = currentObj.gameObject.GetComponent<btnGrave>();
				curState.SetAttribute("Up",curBtn.Up.ToString());
				curState.SetAttribute("Down",curBtn.Down.ToString());
				curState.SetAttribute("Left",curBtn.Left.ToString());
				curState.SetAttribute("Right",curBtn.Right.ToString());
				
				
				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				
				
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			// The stored point removes the rotation offset that load adds back: for rot 180 or
			// 270, x is written 170 lower, and for 90 or 180, y is written 170 higher.
			if(currentObj.name.Substring(0,4)=="punc"){
				XmlElement curState = xmlDoc.CreateElement("puncher");
				if(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==180 || Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==270)
					curState.SetAttribute("x",(currentObj.gameObject.transform.position.x-170).ToString());
				else
					curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				
				if(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==90 || Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==180)
					curState.SetAttribute("y",(currentObj.gameObject.transform.position.y+170).ToString());
				else
					curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				
				
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			// Position is rounded to whole units here, and length is the sprite width counted in
			// 170-unit cells.
			if(currentObj.name.Substring(0,4)=="togg"){
				XmlElement curState = xmlDoc.CreateElement("toggle");

				curState.SetAttribute("x",Mathf.RoundToInt(currentObj.gameObject.transform.position.x).ToString());
				curState.SetAttribute("y",Mathf.RoundToInt(currentObj.gameObject.transform.position.y).ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				curState.SetAttribute("length",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().size.x/170).ToString());
				
				curLevel.AppendChild(curState);
			}
		}
		foreach(GameObject currentObj in puzzleElement){
			// Invisible colliders store their size as rounded cell counts on each axis, so a 340
			// by 510 box saves xLenght 2 and yLenght 3.
			if(currentObj.name.Substring(0,3)=="inv"){
				XmlElement curState = xmlDoc.CreateElement("collision");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				curState.SetAttribute("xLenght",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().size.x/170).ToString());
				curState.SetAttribute("yLenght",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().size.y/170).ToString());
				
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			// Every name starting with "m" is a wall tile. The TiC, Cer and diagonal tiles keep
			// their raw position, and the other tiles get the same rotation offsets as the
			// puncher.
			if(currentObj.name.Substring(0,1)=="m"){
				XmlElement curState = xmlDoc.CreateElement("wall");
				Debug.Log(currentObj.name);
				if(currentObj.name.Length>4){
					if(currentObj.name.Substring(1,3)=="TiC" || currentObj.name.Substring(1,3)=="Cer" || currentObj.name.Substring(1,3)=="Dia" || currentObj.name.Substring(1,3)=="dia"){
						curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
						curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
					}
					else{
						if(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==180 || Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==270)
							curState.SetAttribute("x",(currentObj.gameObject.transform.position.x-170).ToString());
						else
							curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
						if(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==90 || Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==180)
							curState.SetAttribute("y",(currentObj.gameObject.transform.position.y+170).ToString());
						else
							curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
					}
				}else{
					if(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==180 || Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==270)
						curState.SetAttribute("x",(currentObj.gameObject.transform.position.x-170).ToString());
					else
						curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
					if(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==90 || Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)==180)
						curState.SetAttribute("y",(currentObj.gameObject.transform.position.y+170).ToString());
					else
						curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				}
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				// Diagonals save rot as 0 and fold the angle into the text instead: the name minus
				// its leading "m" and the seven characters of "(Clone)", followed by the number of
				// quarter turns. A "mDiag(Clone)" turned 270 degrees gives "Diag3".
				if(currentObj.name.Substring(1,3)=="Dia" || currentObj.name.Substring(1,3)=="dia"){
					curState.SetAttribute("rot","0");
					curState.InnerText = currentObj.gameObject.name.Substring(1,currentObj.gameObject.name.Length-8)+(Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation)/90).ToString();
				}
				else{
					curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
					// Non-diagonal walls store only a tile code picked by name prefix; the "T"
					// test comes before the longer ones, so any name whose second character is T
					// saves as "T".
					if(currentObj.name.Substring(1,1)=="+")
						curState.InnerText = "+";
					else if(currentObj.name.Substring(1,1)=="T")
						curState.InnerText = "T";
					else if(currentObj.name.Substring(1,3)=="2GD")
						curState.InnerText = "2GD";
					else if(currentObj.name.Substring(1,4)=="Coin")
						curState.InnerText = "Coin";
					else if(currentObj.name.Substring(1,5)=="Plein")
						curState.InnerText = "Plein";
					else if(currentObj.name.Substring(1,7)=="3Droite")
						curState.InnerText = "3Droite";
				}
				
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			if(currentObj.name.Substring(0,3)=="can"){
				XmlElement curState = xmlDoc.CreateElement("canon");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				curState.SetAttribute("maxRot",currentObj.gameObject.GetComponent<Canon>().maxRotation.ToString());
				curState.SetAttribute("minRot",currentObj.gameObject.GetComponent<Canon>().minRotation.ToString());
				curState.SetAttribute("startRot",currentObj.gameObject.GetComponent<Canon>().startRotation.ToString());
				curLevel.AppendChild(curState);
			}
		}
		foreach(GameObject currentObj in puzzleElement){
			// Triangles are written with position and rotation, while load only skips this
			// element.
			if(currentObj.name.Substring(0,3)=="tri"){
				XmlElement curState = xmlDoc.CreateElement("triangle");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				curLevel.AppendChild(curState);
			}
		}
		
		
		foreach(GameObject currentObj in puzzleElement){
			// Each door saves its length as size.y in 170 units, and one nested btn element per
			// entry of its btns array; button pieces are not saved on their own.
			if(currentObj.name.Substring(0,3)=="las"){
				
				XmlElement curState = xmlDoc.CreateElement("laserDoor");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTAnimatingSprite>().rotation).ToString());
				curState.SetAttribute("length",(currentObj.GetComponent<OTAnimatingSprite>().size.y/170).ToString());
				foreach(btnLaser tmp in currentObj.gameObject.GetComponent<laserDoor>().btns){
					print ("Btn");
					XmlElement curBtn = xmlDoc.CreateElement("btn");
					
					curBtn.SetAttribute("x",tmp.transform.position.x.ToString());
					curBtn.SetAttribute("y",tmp.transform.position.y.ToString());
					curBtn.SetAttribute("rot",Mathf.RoundToInt(tmp.gameObject.GetComponent<OTSprite>().rotation).ToString());
					curState.AppendChild(curBtn);
				}
				curLevel.AppendChild(curState);
			}
		}
		
		
		foreach(GameObject currentObj in puzzleElement){
			// Collectibles become Stars elements with their move direction, which load treats as
			// optional.
			if(currentObj.name.Substring(0,3)=="col"){
				
				XmlElement curState = xmlDoc.CreateElement("Stars");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("moveX",currentObj.gameObject.GetComponent<collectible>().direction.x.ToString());
				curState.SetAttribute("moveY",currentObj.gameObject.GetComponent<collectible>().direction.y.ToString());
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			// Destructible width is saved in 170-unit cells, the inverse of load's length times
			// 170.
			if(currentObj.name.Substring(0,3)=="obs"){
				
				XmlElement curState = xmlDoc.CreateElement("prefabDest");
				
				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTSprite>().rotation).ToString());
				curState.SetAttribute("length",(currentObj.gameObject.GetComponent<OTSprite>().size.x/170).ToString());
				
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			if(currentObj.name.Substring(0,3)=="cog"){
				
				XmlElement curState = xmlDoc.CreateElement("cog");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			// Unlike most pieces, the mover's rotation is written unrounded.
			if(currentObj.name.Substring(0,3)=="Mov"){
				
				XmlElement curState = xmlDoc.CreateElement("mover");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",currentObj.gameObject.GetComponent<OTSprite>().rotation.ToString());
				curState.SetAttribute("min",currentObj.gameObject.GetComponent<wallMover>().minValue.ToString());
				curState.SetAttribute("max",currentObj.gameObject.GetComponent<wallMover>().maxValue.ToString());
				curState.SetAttribute("isUp",currentObj.gameObject.GetComponent<wallMover>().isUp.ToString());
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			if(currentObj.name.Substring(0,3)=="rot"){
				
				XmlElement curState = xmlDoc.CreateElement("rotator");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("startRot",currentObj.gameObject.GetComponent<wallRotator>().startRot.ToString());
				curState.SetAttribute("endRot",currentObj.gameObject.GetComponent<wallRotator>().endRot.ToString());
				curLevel.AppendChild(curState);
			}
		}
		
		foreach(GameObject currentObj in puzzleElement){
			// The character at index 10 of the name is the mat length, so "rollingmat3(Clone)"
			// saves "3".
			if(currentObj.name.Substring(0,3)=="rol"){
				
				XmlElement curState = xmlDoc.CreateElement("rollingmat");

				curState.SetAttribute("x",currentObj.gameObject.transform.position.x.ToString());
				curState.SetAttribute("y",currentObj.gameObject.transform.position.y.ToString());
				curState.SetAttribute("rot",Mathf.RoundToInt(currentObj.gameObject.GetComponent<OTAnimatingSprite>().rotation).ToString());
				curState.SetAttribute("length",((currentObj.name.Substring(10,1))));
				
				curLevel.AppendChild(curState);
			}
		}
		
		// Merges the level into the document: the first matching World gets its same-ID Puzzle
		// replaced or the new Puzzle appended; otherwise a new World element is created.
		XmlNodeList nodeWorld = xmlDoc.GetElementsByTagName("World"+curWorld.ToString());
		if(nodeWorld.Count>0){
			bool found = false;
			XmlNodeList curPuzzles = nodeWorld.Item(0).ChildNodes;
			foreach(XmlNode indivPuz in curPuzzles){
				if(indivPuz.Attributes["ID"].Value == curLvl){
					found=true;
					nodeWorld.Item(0).ReplaceChild(curLevel,indivPuz);
					break;
				}
			}
			if(!found)
				nodeWorld.Item(0).AppendChild(curLevel);
		}else{
			XmlElement indivWorld = xmlDoc.CreateElement("World"+curWorld.ToString());
			indivWorld.AppendChild(curLevel);
			// With an empty document the new World becomes the root, and World elements created
			// later are appended under that root.
			if(xmlDoc.DocumentElement != null)
				xmlDoc.DocumentElement.AppendChild(indivWorld);
			else
				xmlDoc.AppendChild(indivWorld);
		}
		
		xmlDoc.Save(filepath);
	}
	
	/// <summary>
	/// Creates the arena from the first prefab in prefabsElement and keeps it as smallArena; Start
	/// calls this before loading the XML.
	/// </summary>
	public void showEditor(){
		instElement = new GameObject[prefabsElement.Length];
		instElement[0] = Instantiate(prefabsElement[0]) as GameObject;
		smallArena = instElement[0];
	}
	
	/// <summary>
	/// Draws the property panel for the selected piece, chosen by its name prefix, and, while
	/// showChoice is set, the palette with world and level fields, Save, Load and one button per
	/// piece type. Text fields show the current value and write it back only when the text parses
	/// as an integer, so input that does not parse is replaced by the stored value on the next
	/// pass.
	/// </summary>
	void OnGUI(){
		clickedInterface = false;
		if(curObject!=null){
			if(curObject.name.Substring(0,3)=="inv"){
				// Each button grows or shrinks the collider by one 170-unit cell on one axis;
				// nothing keeps the size above zero here.
				if(GUI.Button(new Rect(0,25,100,25),"X + 170")){
					curObject.otThis.size = new Vector2(curObject.otThis.size.x+170,curObject.otThis.size.y);
				}
				if(GUI.Button(new Rect(0,50,100,25),"X - 170")){
					curObject.otThis.size = new Vector2(curObject.otThis.size.x-170,curObject.otThis.size.y);
				}
				if(GUI.Button(new Rect(100,25,100,25),"Y + 170")){
					curObject.otThis.size = new Vector2(curObject.otThis.size.x,curObject.otThis.size.y+170);
				}
				if(GUI.Button(new Rect(100,50,100,25),"Y - 170")){
					curObject.otThis.size = new Vector2(curObject.otThis.size.x,curObject.otThis.size.y-170);
				}
			}
			if(curObject.name.Substring(0,4)=="btnG"){
				btnGrave curBtnG = curObject.gameObject.GetComponent<btnGrave>();
				// Up/Down and Left/Right are each kept mutually exclusive: the toggle that was
				// just turned on wins, and the other is cleared right after the toggle that
				// changed.
				curBtnG.Up = GUI.Toggle(new Rect(0,25,50,25),curBtnG.Up,"Up");
				if(curBtnG.Up && curBtnG.Down)
					curBtnG.Down = false;
				curBtnG.Down = GUI.Toggle(new Rect(50,25,50,25),curBtnG.Down,"Down");
				if(curBtnG.Up && curBtnG.Down)
					curBtnG.Up = false;
				curBtnG.Left = GUI.Toggle(new Rect(100,25,50,25),curBtnG.Left,"Left");
				if(curBtnG.Right && curBtnG.Left)
					curBtnG.Right = false;
				curBtnG.Right = GUI.Toggle(new Rect(150,25,50,25),curBtnG.Right,"Right");
				if(curBtnG.Right && curBtnG.Left)
					curBtnG.Left = false;
			}
			if(curObject.name.Substring(0,3)=="col"){
				int i;
				string tmpX = curObject.GetComponent<collectible>().direction.x.ToString();
				GUI.TextField(new Rect(0,0,100,25),"Move to X: ");
				// Only whole numbers are accepted, so the collectible's direction is always set to
				// an integer value.
				if(int.TryParse(GUI.TextArea(new Rect(100,0,100,25),tmpX),out i)){
					curObject.GetComponent<collectible>().direction.x = i;
				}
				
				i=0;
				string tmpY = curObject.GetComponent<collectible>().direction.y.ToString();
				GUI.TextField(new Rect(0,25,100,25),"Move to Y: ");
				if(int.TryParse(GUI.TextArea(new Rect(100,25,100,25),tmpY),out i)){
					curObject.GetComponent<collectible>().direction.y = i;
				}
			}
			
			
			
			if(curObject.name.Substring(0,5)=="canon"){
				int i=0;
				GUI.TextField(new Rect(0,0,100,25),"start Rotation");
				string stringC = curObject.GetComponent<Canon>().startRotation.ToString();
				// Start, min and max angles are edited one by one; nothing here keeps start
				// between min and max.
				if(int.TryParse(GUI.TextArea(new Rect(100,0,100,25),stringC),out i)){
					curObject.GetComponent<Canon>().startRotation = i;
				}
				i=0;
				
				GUI.TextField(new Rect(0,25,100,25),"min Rotation");
				string stringB = curObject.GetComponent<Canon>().minRotation.ToString();
				if(int.TryParse(GUI.TextArea(new Rect(100,25,100,25),stringB),out i)){
					curObject.GetComponent<Canon>().minRotation = i;
				}
				i=0;
				
				GUI.TextField(new Rect(0,50,100,25),"max Rotation");
				string stringA = curObject.GetComponent<Canon>().maxRotation.ToString();
				if(int.TryParse(GUI.TextArea(new Rect(100,50,100,25),stringA),out i)){
					curObject.GetComponent<Canon>().maxRotation = i;
				}
			}else if(curObject.name.Substring(0,1)=="z"){
				// The chosen zone becomes the one save flags with player="True"; any zone can be
				// picked, replacing the previous choice.
				if(GUI.Button(new Rect(0,25,100,25),"make Start Zone")){
					clickedInterface=true;
					startZone = curObject.gameObject;
				}
			}else if(curObject.name.Substring(0,3)=="rot"){
				int i=0;
				GUI.TextField(new Rect(0,0,100,25),"start Rotation");
				string stringA = curObject.GetComponent<wallRotator>().startRot.ToString();
				// A new start angle is also applied to the sprite, so the editor shows the rotator
				// at its starting angle.
				if(int.TryParse(GUI.TextArea(new Rect(100,0,100,25),stringA),out i)){
					curObject.GetComponent<wallRotator>().startRot = i;
					curObject.GetComponent<OTSprite>().rotation = i;
				}
				i=0;
				GUI.TextField(new Rect(0,25,100,25),"end Rotation");
				string stringB = curObject.GetComponent<wallRotator>().endRot.ToString();
				if(int.TryParse(GUI.TextArea(new Rect(100,25,100,25),stringB),out i)){
					curObject.GetComponent<wallRotator>().endRot = i;
				}
			}else if(curObject.name.Substring(0,2)=="ob"){
				if(GUI.Button(new Rect(0,25,100,25),"+1 Length")){
					clickedInterface=true;
					// Width moves in whole 170-unit steps with the height held at 35, so 340
					// becomes 510; the minus button does nothing at a single cell.
					curObject.otThis.size = new Vector2((curObject.otThis.size.x/170+1)*170,35);
				}
				if(GUI.Button(new Rect(0,50,100,25),"-1 Length")){
					if(curObject.otThis.size.x/170>1){
						clickedInterface=true;
						curObject.otThis.size = new Vector2((curObject.otThis.size.x/170-1)*170,35);
					}
				}
			}else if(curObject.name.Substring(0,2)=="Mo"){
				int i=0;
				GUI.TextField(new Rect(0,25,100,25),"Min");
				string stringA = curObject.GetComponent<wallMover>().minValue.ToString();
				if(int.TryParse(GUI.TextArea(new Rect(100,25,100,25),stringA),out i)){
					curObject.GetComponent<wallMover>().minValue = i;
				}
				i=0;
				GUI.TextField(new Rect(0,50,100,25),"Max");
				string stringB = curObject.GetComponent<wallMover>().maxValue.ToString();
				if(int.TryParse(GUI.TextArea(new Rect(100,50,100,25),stringB),out i)){
					curObject.GetComponent<wallMover>().maxValue = i;
				}
				// Both toggles drive isUp, the second inverted, so they act as a pair of choices
				// between up/down and left/right movement.
				curObject.GetComponent<wallMover>().isUp = GUI.Toggle(new Rect(0,75,100,25),curObject.GetComponent<wallMover>().isUp,"UpDown");
				curObject.GetComponent<wallMover>().isUp = !GUI.Toggle(new Rect(0,100,100,25),!(curObject.GetComponent<wallMover>().isUp),"LeftRight");
			}
		}
		
			if(showChoice){
				if(GUI.Button(new Rect(0,500,200,25),"Switch Large")){
					clickedInterface = true;
				}
				
				GUI.TextArea(new Rect(0,525,150,25),"World Number -->");
				GUI.TextArea(new Rect(0,550,150,25),"Level Number -->");
				// World and level identifiers are edited as free text and used as-is by save and
				// load.
				curWorld = GUI.TextArea(new Rect(150,525,100,25),curWorld);
				curLvl = GUI.TextArea(new Rect(150,550,100,25),curLvl);
	
				if(GUI.Button(new Rect(0,575,200,25),"Save")){
					save();
				}
				if(GUI.Button(new Rect(200,575,200,25),"Load")){
					load();
				}
				// Each wall button passes the tile code that createWall turns into an editor/tiles
				// path.
				if(GUI.Button(new Rect(0,0,100,25),"addWall T")){
					addObject(createWall("T"));
				}
				if(GUI.Button(new Rect(0,25,100,25),"addWall 2")){
					addObject(createWall("2GD"));
				}
				if(GUI.Button(new Rect(0,50,100,25),"addWall 3")){
					addObject(createWall("3Droite"));
				}
				if(GUI.Button(new Rect(0,75,100,25),"addWall Coin")){
					addObject(createWall("Coin"));
				}
				if(GUI.Button(new Rect(0,100,100,25),"addWall Plein")){
					addObject(createWall("Plein"));
				}
				if(GUI.Button(new Rect(0,125,100,25),"addWall +")){
					addObject(createWall("+"));
				}
				
				if(GUI.Button(new Rect(100,25,100,25),"addToggle 1X2")){
					addObject(createToggle(2));
				}
				if(GUI.Button(new Rect(100,50,100,25),"addToggle 1X3")){
					addObject(createToggle(3));
				}
				if(GUI.Button(new Rect(100,75,100,25),"addToggle 1X4")){
					addObject(createToggle(4));
				}
				if(GUI.Button(new Rect(100,100,100,25),"addToggle 1X5")){
					addObject(createToggle(5));
				}
				
				// Zone buttons pass width and height as a two-digit code, so 34 loads
				// Prefabs/zones/z34.
				if(GUI.Button(new Rect(200,0,100,25),"addZone 2X2")){
					addObject(createZone(22));
				}
				if(GUI.Button(new Rect(200,25,100,25),"addZone 2X3")){
					addObject(createZone(23));
				}
				if(GUI.Button(new Rect(200,50,100,25),"addZone 2X4")){
					addObject(createZone(24));
				}
				if(GUI.Button(new Rect(200,75,100,25),"addZone 2X5")){
					addObject(createZone(25));
				}
				if(GUI.Button(new Rect(200,100,100,25),"addZone 3X2")){
					addObject(createZone(32));
				}
				if(GUI.Button(new Rect(200,125,100,25),"addZone 3X3")){
					addObject(createZone(33));
				}
				if(GUI.Button(new Rect(200,150,100,25),"addZone 3X4")){
					addObject(createZone(34));
				}
				if(GUI.Button(new Rect(200,175,100,25),"addZone 4X2")){
					addObject(createZone(42));
				}
				if(GUI.Button(new Rect(200,200,100,25),"addZone 4X3")){
					addObject(createZone(43));
				}
				
				if(GUI.Button(new Rect(300,0,100,25),"addEnd 2X2")){
					addObject(createEnd(22));
				}
				if(GUI.Button(new Rect(300,25,100,25),"addEnd 2X4")){
					addObject(createEnd(24));
				}
				if(GUI.Button(new Rect(300,50,100,25),"addEnd 3X2")){
					addObject(createEnd(32));
				}
				
				// Liquid size codes follow the same two-digit pattern and select the matching
				// liquid prefab.
				if(GUI.Button(new Rect(400,0,100,25),"addLiq 1X1")){
					addObject(createLiquid(11));
				}
				if(GUI.Button(new Rect(400,25,100,25),"addLiq 2X1")){
					addObject(createLiquid(21));
				}
				if(GUI.Button(new Rect(400,50,100,25),"addLiq 2X2")){
					addObject(createLiquid(22));
				}
				if(GUI.Button(new Rect(400,75,100,25),"addLiq 3X2")){
					addObject(createLiquid(32));
				}
				if(GUI.Button(new Rect(400,100,100,25),"addLiq 3X3")){
					addObject(createLiquid(33));
				}
				if(GUI.Button(new Rect(400,125,100,25),"addLiq 4X1")){
					addObject(createLiquid(41));
				}
				if(GUI.Button(new Rect(400,150,100,25),"addLiq 5X1")){
					addObject(createLiquid(51));
				}
				if(GUI.Button(new Rect(400,175,100,25),"addLiq 5X4")){
					addObject(createLiquid(54));
				}
				
				if(GUI.Button(new Rect(500,0,100,25),"addRollingMat 2")){
					addObject(createRolling(2));
				}
				if(GUI.Button(new Rect(500,25,100,25),"addRollingMat 3")){
					addObject(createRolling(3));
				}
				
				if(GUI.Button(new Rect(600,0,100,25),"add Cog")){
					addObject(createCog());
				}
				if(GUI.Button(new Rect(600,25,100,25),"add Canon")){
					addObject(createCanon());
				}
				// createLaser itself adds a button piece through addObject before the door, so one
				// click places two pieces.
				if(GUI.Button(new Rect(600,50,100,25),"add Laser")){
					addObject(createLaser());
				}
				if(GUI.Button(new Rect(600,75,100,25),"add Destruc")){
					addObject(createDestructible());
				}
				if(GUI.Button(new Rect(600,100,100,25),"add Puncher")){
					addObject(createPuncher());
				}
				// The star button is hidden once three stars exist; numStar goes down when a star
				// is deleted with a right click.
				if(numStar<3)
					if(GUI.Button(new Rect(600,125,100,25),"add Star")){
						addObject(createStar());
					}
				
				if(GUI.Button(new Rect(700,0,100,25),"add invisibleCol")){
					addObject(createInvisibleCol());
				}
				if(GUI.Button(new Rect(700,25,100,25),"add Gravité Btn")){
					addObject(createBtnGrav());
				}
				if(GUI.Button(new Rect(700,50,100,25),"add Rotator")){
					addObject(createRotator());
				}
				if(GUI.Button(new Rect(700,75,100,25),"add Mover")){
					addObject(createMover());
				}
			}
	}

	private GameObject createMover(){
		return Instantiate(Resources.Load("Prefabs/obstacles/Mover"),Vector3.zero,Quaternion.identity) as GameObject;
	}
	private GameObject createRotator(){
		return Instantiate(Resources.Load("Prefabs/obstacles/rotator"),Vector3.zero,Quaternion.identity) as GameObject;
	}
	/// <summary>
	/// The tile code is appended to "m", so "Coin" loads editor/tiles/mCoin; saved wall names
	/// depend on this prefix.
	/// </summary>
	private GameObject createWall(string wall){
		GameObject tmp = Instantiate(Resources.Load("editor/tiles/m"+wall),Vector3.zero,Quaternion.identity)as GameObject;
		return tmp;
	}
	
	private GameObject createInvisibleCol(){
		return Instantiate(Resources.Load("Prefabs/obstacles/invisible"),Vector3.zero,Quaternion.identity) as GameObject;
	}
	
	private GameObject createBtnGrav(){
		return Instantiate(Resources.Load("Prefabs/obstacles/btnGravite"),Vector3.zero,Quaternion.identity) as GameObject;
	}
	
	/// <summary>
	/// The prefab name is "toggle1" followed by the length, so length 5 loads toggle15.
	/// </summary>
	private GameObject createToggle(int dimension){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/toggle/toggle1"+dimension.ToString()),Vector3.zero,Quaternion.identity) as GameObject;
		return tmp;
	}
	
	/// <summary>
	/// The zone's runtime behaviours are disabled so the piece stays inert while being edited.
	/// </summary>
	private GameObject createZone(int dimension){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/zones/z"+dimension.ToString()),Vector3.zero,Quaternion.identity) as GameObject;
		tmp.GetComponent<effectWhenActivated>().enabled = false;
		tmp.GetComponent<zone>().enabled=false;
		return tmp;
	}
	
	private GameObject createEnd(int dimension){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/zones/e"+dimension.ToString()),Vector3.zero,Quaternion.identity) as GameObject;
		tmp.GetComponent<effectWhenActivated>().enabled = false;
		tmp.GetComponent<zone>().enabled=false;
		return tmp;
	}
	public GameObject createCog(){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/obstacles/cog"),Vector3.zero,Quaternion.identity) as GameObject;
		return tmp;
	}
	
	private GameObject createCanon(){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/obstacles/canon"),Vector3.zero,Quaternion.identity) as GameObject;
		return tmp;
	}
	
	private GameObject createLiquid(int dimension){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/liquid/liquid"+dimension.ToString()),Vector3.zero,Quaternion.identity) as GameObject;
		return tmp;
	}
	
	/// <summary>
	/// Creates a door with one new button: the existing btns entries are copied into an array one
	/// longer and the new button goes last. Because addObject runs for the button here, the
	/// button's slot comes before the door's, which the caller adds afterwards.
	/// </summary>
	private GameObject createLaser(){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/laserDoor")) as GameObject;
		tmp.GetComponent<dependOffsetPuzzle>().enabled = false;
		btnLaser[] tmpBtn = new btnLaser[tmp.GetComponent<laserDoor>().btns.Length+1];
		int i = 0;
		foreach(btnLaser curBtn in tmp.GetComponent<laserDoor>().btns){
			tmpBtn[i] = curBtn;
			i++;
		}
		addObject(createBtn(tmp.GetComponent<laserDoor>()));
		// numObj-1 is the slot addObject just gave the button.
		tmpBtn[i] = puzzleElement[numObj-1].GetComponent<btnLaser>();
		tmp.GetComponent<laserDoor>().btns = tmpBtn;
		
		return tmp;
	}
	/// <summary>
	/// Used by load, which adds the saved buttons itself after the door.
	/// </summary>
	private GameObject createLaserNoBtn(){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/laserDoor")) as GameObject;
		return tmp;
	}
	
	/// <summary>
	/// The button is linked to its door and has its offset behaviour turned off before it is
	/// placed.
	/// </summary>
	private GameObject createBtn(laserDoor _door){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/btnLaser")) as GameObject;
		tmp.GetComponent<btnLaser>().curDoor = _door;
		tmp.GetComponent<dependOffsetPuzzle>().enabled = false;
		tmp.AddComponent<editorObject>();
		return tmp;
	}
	
	private GameObject createDestructible(){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/obstackeTest")) as GameObject;
		// Destructibles start unrotated whatever rotation the prefab holds.
		tmp.GetComponent<OTSprite>().rotation = 0;
		return tmp;
	}
	
	/// <summary>
	/// Counts each star as it is created, including stars created by load, for the three-star
	/// limit.
	/// </summary>
	private GameObject createStar(){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/collectible"),Vector3.zero,Quaternion.identity) as GameObject;
		numStar++;
		return tmp;
	}
	
	private GameObject createPuncher(){
		// The puncher behaviour is switched off so it does not run in the editor.
		GameObject tmp = Instantiate(Resources.Load("Prefabs/puncher")) as GameObject;
		tmp.GetComponent<puncher>().enabled=false;
		return tmp;
	}
	
	private GameObject createRolling(int dimension){
		GameObject tmp = Instantiate(Resources.Load("Prefabs/obstacles/rollingmat"+dimension.ToString())) as GameObject;
		return tmp;
	}
	
	/// <summary>
	/// Registers a new piece: gives it an editorObject with the next slot, copies puzzleElement
	/// into an array one longer, puts the piece last, selects it and closes the palette. The copy
	/// loop needs numObj to equal puzzleElement.Length before the call, or the array indices fall
	/// out of step. Setting clickedInterface stops the palette click from also being handled as a
	/// scene click.
	/// </summary>
	public void addObject(GameObject _obj){
		clickedInterface=true;
		_obj.AddComponent<editorObject>();
		_obj.GetComponent<editorObject>().slot = numObj;
		numObj++;
		GameObject[] tmpArray = new GameObject[numObj];
		int i = 0;
		foreach(GameObject curObj in puzzleElement){
			tmpArray[i] = curObj;
			i++;
		}
		
		tmpArray[numObj-1] = _obj;
		puzzleElement = tmpArray;
		curObject = puzzleElement[numObj-1].GetComponent<editorObject>();
		
		showChoice = false;
	}
	
	/// <summary>
	/// Drops the piece at _slot, destroys its GameObject and renumbers the slots of the remaining
	/// pieces to match their new indices. _slot must be a valid index: the new array is one
	/// shorter, so a slot that matches no piece overruns it.
	/// </summary>
	public void removeObject(int _slot){
		GameObject[] tmpArray = new GameObject[numObj-1];
		numObj--;
		int i=0;
		foreach(GameObject curObj in puzzleElement){
			if(i != _slot){
				tmpArray[i] = curObj;
				curObj.GetComponent<editorObject>().slot = i;
				i++;
			}else{
				
				Destroy(curObj);
				// After the skipped piece, i stays at the removed index, so clearing _slot keeps
				// the next piece from matching and being destroyed too.
				_slot =-1;
			}
		}
		puzzleElement = tmpArray;
	}
	
	/// <summary>
	/// Handles editing input after the frame's updates: Space toggles the palette, and while the
	/// palette is hidden it pans the large view, picks, rotates, deletes and drags pieces. Clicks
	/// flagged by clickedInterface are ignored for selecting, deleting and dragging.
	/// </summary>
	void LateUpdate () {
		
		// Opening the palette clears the selection, so the property panel and the highlight
		// disappear.
		if(Input.GetKeyDown(KeyCode.Space) && !showChoice){
			curObject = null;
			
			
			showChoice = true;
		}else if(Input.GetKeyDown(KeyCode.Space) && showChoice){
			showChoice = false;
		}
		
		if(!showChoice){
			// Key 0 leaves the editor by loading scene1.
			if(Input.GetKeyDown(KeyCode.Alpha0)){
				Application.LoadLevel("scene1");
			}
			// In large mode the arrow keys move the view by 170 units per press; when a piece is
			// selected, the same keys also rotate it.
			if(inLarge){
				Vector2 tmp = OT.view.position;
			if(Input.GetKeyDown (KeyCode.RightArrow))
				tmp.x+=170;
			if(Input.GetKeyDown (KeyCode.LeftArrow))
				tmp.x-=170;
			OT.view.position = tmp;
			}
			//Outil de sélection
			if(curObject==null)selection.visible = false;
			else{
				selection.visible = true;
				selection.position = curObject.otThis.position;
			}
			
			if(curObject != null){
				if(Input.GetMouseButtonDown(0) && !clickedInterface){
					// The ray is cast from the clicked screen point straight along +z, limited to
					// the layers in mask.
					clickRay = Camera.mainCamera.ScreenPointToRay(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
					if (Physics.Raycast(clickRay.origin, Vector3.forward, out clickHit, Mathf.Infinity, mask)){
						// With a piece already selected, a click on anything that is not an editor
						// piece keeps the current selection.
						if(clickHit.collider.gameObject.GetComponent<editorObject>()!=null){
							curObject = clickHit.collider.gameObject.GetComponent<editorObject>();
							justChanged = true;
						}
					}
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
					editorObject tmp = curObject.gameObject.GetComponent<editorObject>();
					if(tmp != null){
						// Arrow keys or A and D turn the selected piece in 45-degree steps, left
						// adding and right subtracting.
						tmp.otThis.rotation += 45;
					}
				}
				if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
					editorObject tmp = curObject.gameObject.GetComponent<editorObject>();
					if(tmp != null){
						tmp.otThis.rotation -= 45;
					}
				}
			}else{
				
				if(Input.GetMouseButtonDown(0)){
					
					clickRay = Camera.mainCamera.ScreenPointToRay(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
					if (Physics.Raycast(clickRay.origin, Vector3.forward, out clickHit, Mathf.Infinity, mask)){
						Debug.Log (clickHit.collider.gameObject.tag);
						// With nothing selected, the hit object becomes the selection even when it
						// has no editorObject, which leaves curObject null.
						curObject = clickHit.collider.gameObject.GetComponent<editorObject>();
						justChanged = true;
					}
				}
			}
			
			
			// A right click deletes the piece under the cursor and selects it first; it lowers
			// numStar for stars and fixes up laser links before calling removeObject.
			if(Input.GetMouseButtonDown(1) && !clickedInterface){
				clickRay = Camera.mainCamera.ScreenPointToRay(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
				if (Physics.Raycast(clickRay.origin, Vector3.forward, out clickHit, Mathf.Infinity, mask)){
					
					editorObject tmp = clickHit.collider.gameObject.GetComponent<editorObject>();
					if(tmp != null){
						
						curObject = tmp;
						if(clickHit.collider.gameObject.name.Substring(0,3) == "col"){
							numStar--;
						}
						if(clickHit.collider.gameObject.name.Substring(0,4) == "lase"){
							// Deleting a door first removes each of its buttons; removeObject
							// renumbers slots as it goes, so tmp.slot still points at the door
							// afterwards.
							foreach(btnLaser tmpBtn in clickHit.collider.gameObject.GetComponent<laserDoor>().btns){
								removeObject(tmpBtn.GetComponent<editorObject>().slot);
							}
							clickHit.collider.gameObject.GetComponent<laserDoor>().btns = new btnLaser[0];
						}
						if(clickHit.collider.gameObject.name.Substring(0,4) == "btnL"){
							laserDoor curDoor = clickHit.collider.gameObject.GetComponent<btnLaser>().curDoor;
							// A deleted button is taken out of its door's btns array so save does
							// not write it.
							curDoor.btns = System.Array.FindAll(curDoor.btns, curBtn => curBtn.gameObject != clickHit.collider.gameObject);
						}
						
						//Remove
						removeObject(tmp.slot);
						
					}
				}
			}
			
			// A middle click rotates any editor piece under the cursor by 45 degrees without
			// changing the selection.
			if(Input.GetMouseButtonDown(2) && !clickedInterface){
				clickRay = Camera.mainCamera.ScreenPointToRay(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
				if (Physics.Raycast(clickRay.origin, Vector3.forward, out clickHit, Mathf.Infinity, mask)){
					editorObject tmp = clickHit.collider.gameObject.GetComponent<editorObject>();
					if(tmp != null){
						tmp.otThis.rotation += 45;
					}
				}
			}
			
			// Holding the left button drags the selected piece to the mouse. justChanged skips the
			// frame in which the click selected it.
			if(Input.GetMouseButton(0) && curObject!=null && !clickedInterface && !justChanged){
				
				Vector2 tmp = OT.view.mouseWorldPosition;
				
				if(curObject.name.Substring(0,3) != "col"){
					// Positions snap to a 42.5-unit grid, a quarter of 170: x=100 gives
					// 100/42.5≈2.35, rounds to 2, and lands on 85. Collectibles are left
					// unsnapped.
					tmp.x = Mathf.RoundToInt(tmp.x/42.5f)*42.5f;
					tmp.y = Mathf.RoundToInt(tmp.y/42.5f)*42.5f;
				}
				curObject.otThis.position = tmp;
				
			}
			justChanged=false;
		}
	}
}
