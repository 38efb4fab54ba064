/*
 * Drives a level-end shot-count panel and an in-game par indicator. Start turns the
 * screen-fraction fields into pixel positions, with fixed pixel nudges at widths 1136 and 960.
 * Show resets the panel and starts the shown phase. In that phase Update slides the panel and the
 * level tab into place for timePlace seconds, then reveals one shotShowers icon every timeShot
 * seconds up to numShot. Outside that phase, during a playable challenge, Update parks the tab,
 * places the panel by its distance from the player, and picks the par sprite frame from the shots
 * left against the best count. Otherwise everything slides back to hidden.
 */
using UnityEngine;

public class numShotShower : MonoBehaviour
{
	//array de damages
	public GameObject[] shotShowers;
	
	/// <summary>
	/// Number of icons Update reveals. curShot indexes shotShowers with it, so it must not exceed
	/// shotShowers.Length.
	/// </summary>
	public int numShot;
	bool shown;
	
	/// <summary>
	/// These are fractions of the screen. Start multiplies x by Screen.width and y by
	/// Screen.height, so 0.5 on a 960-wide screen gives 480 px.
	/// </summary>
	public Vector2 pourHidden;
	public Vector2 pourShown;
	public Vector2 pourNumPar;
	public Vector2 sizePar;
	
	public Vector2 pourShownLvl;
	public Vector2 pourHiddenLanguette;
	
	/// <summary>
	/// Indexed by shots left (bestNumShot minus shots taken), so it needs an entry for each
	/// positive difference that can occur.
	/// </summary>
	public Vector2[] sizeNumber;
	
	Vector2 posHidden;
	Vector2 posShown;
	Vector2 posNumPar;
	Vector2 posShownLAnguette;
	Vector2 posHiddenLanguette;
	
	public float timePlace;
	public float timeShot;
	
	float curTimePlace;
	float curTimeShot;
	int curShot;
	
	public AudioSource son;
	
	public AudioSource trophyBreak;
	
	public Vector3 tempVec3;
	
	public GameManager gManager;
	
	public OTSprite numShotPar;
	public OTSprite otLanguetteLvl;
	
	//pour gérer le son du trophée cassé;
	bool shownTrophy;
	
	public OTTextSprite textLvl;
	
	// Use this for initialization
	void Start ()
	{
		posHidden = new Vector2(pourHidden.x*Screen.width, pourHidden.y*Screen.height);
		posHiddenLanguette = new Vector2(pourHiddenLanguette.x*Screen.width, pourHiddenLanguette.y*Screen.height);
		// The extra pixel offsets apply only at exactly 1136 or 960 pixels wide. Every other width
		// uses the plain fraction positions.
		if(Screen.width == 1136)
		{
			posShown = new Vector2( (pourShown.x*Screen.width)+35, pourShown.y*Screen.height);
			posShownLAnguette = new Vector2( (pourShownLvl.x*Screen.width)-35, pourShownLvl.y*Screen.height);
			posNumPar = new Vector2( (pourNumPar.x*Screen.width)-15, pourNumPar.y*Screen.height);
		}
		else if(Screen.width == 960)
		{
			posShown = new Vector2((pourShown.x*Screen.width)+15, pourShown.y*Screen.height);
			posShownLAnguette = new Vector2( (pourShownLvl.x*Screen.width)-15, pourShownLvl.y*Screen.height);
			posNumPar = new Vector2((pourNumPar.x*Screen.width)-8, pourNumPar.y*Screen.height);
		}
		else
		{
			posShownLAnguette  = new Vector2( (pourShownLvl.x*Screen.width), pourShownLvl.y*Screen.height);
			posShown = new Vector2(pourShown.x*Screen.width, pourShown.y*Screen.height);
			posNumPar = new Vector2(pourNumPar.x*Screen.width, pourNumPar.y*Screen.height);
		}
		
	}
	
	/// <summary>
	/// Hides every icon and writes the label as world, then puzzle counted from one, so curWorld 2
	/// with curPuzzle 0 reads "2-1".
	/// </summary>
	public void Show(int _num)
	{
		foreach(GameObject go in shotShowers)
		{
			go.renderer.enabled = false;
		}
		
		textLvl.text = gManager.pManager.curWorld.ToString() + "-" + (gManager.pManager.curPuzzle+1).ToString();
		
		shownTrophy = false;
		numShotPar.frameIndex = 43;
		numShotPar.size = sizePar;
		
		// Both timers restart so Update replays the slide-in and then reveals icons again from
		// index 0.
		curTimePlace = timePlace;
		curTimeShot = timeShot;
		shown = true;
		curShot = 0;
		numShot = _num;
	}
	
	/// <summary>
	/// Ends the shown phase, so from the next frame Update takes the challenge branch or the hide
	/// branch.
	/// </summary>
	public void Hide()
	{
		curTimePlace = timePlace;
		shown = false;
		foreach(GameObject go in shotShowers)
		{
			go.renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//montrage comptage des coups
		if(shown)
		{
			//descend
			if(curTimePlace >= 0)
			{
				// While curTimePlace is not negative, the panel eases toward posShown by a Lerp
				// factor of deltaTime*5. It approaches the target without landing on it exactly.
				curTimePlace -= Time.deltaTime;
				tempVec3 = OT.view.camera.ScreenToWorldPoint(posShown); tempVec3.z = transform.position.z;
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, tempVec3, Time.deltaTime * 5.0f);
				
				//languette vers menu du haut
				tempVec3 = OT.view.camera.ScreenToWorldPoint(posShownLAnguette); tempVec3.z = transform.position.z;
				otLanguetteLvl.transform.position = Vector3.Lerp(otLanguetteLvl.transform.position, tempVec3, Time.deltaTime * 5.0f);
			}
			//montrer coups 1 par 1
			else if(curTimeShot > 0)
			{
				curTimeShot -= Time.deltaTime;
				//quand le temps est atteint
				if(curTimeShot <= 0 && curShot < numShot)
				{
					//son
					if(gManager.playSFX)
						son.Play();
					shotShowers[curShot].renderer.enabled = true;
					///afifchage petite anim
					iTween.PunchScale(shotShowers[curShot].gameObject , new Vector3(0.05f, 1.0f, 0), 0.5f);
					iTween.PunchScale(gameObject , new Vector3(5.0f, 15.0f, 0), 0.2f);
					//incremetn coup
					curShot ++;
					curTimeShot = timeShot;
				}
			}
		}
		//pendant le jeu
		else if( gManager.canPlay && gManager.curState == GameManager.States.challenge)
		{
			tempVec3 = OT.view.camera.ScreenToWorldPoint(posHiddenLanguette); tempVec3.z = transform.position.z;
			otLanguetteLvl.transform.position = Vector3.Lerp(otLanguetteLvl.transform.position, tempVec3, Time.deltaTime * 1.7f);
			//montre le nb deplacemtn a faire
			
			//si on regarde pas le perso
			if(Mathf.Sqrt(Vector2.SqrMagnitude(gManager.Player.transform.position - new Vector3(OT.view.camera.ScreenToWorldPoint(posNumPar).x, OT.view.camera.ScreenToWorldPoint(posNumPar).y, gManager.Player.transform.position.z) )) > 450)
			{
				tempVec3 = OT.view.camera.ScreenToWorldPoint(posNumPar); tempVec3.z = transform.position.z;
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, tempVec3, Time.deltaTime * 5.0f);
			}
			else
			{
				tempVec3 = OT.view.camera.ScreenToWorldPoint(posHidden); tempVec3.z = transform.position.z;
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, tempVec3, Time.deltaTime * 5.0f);
			}
			
			//MONTRAGE DU NOMBRE de coups par rapport au trophée
			if(gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots > 0)
			{
				if(numShotPar.frameIndex != gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots)
				{
					numShotPar.frameIndex = gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots;
					numShotPar.size = sizeNumber[gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots];
					iTween.PunchScale(gameObject, new Vector3(0.01f, 0.01f, 0), 0.5f);
				}
			}
			//-0 coups
			else if(gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots == 0 && numShotPar.frameIndex != 54 && gManager.Player.stopped == false && gManager.Player.inCanon == false)
			{
				numShotPar.frameIndex = 54;
				numShotPar.size = new Vector2(0.171f, 0.5725f);
				iTween.ShakeScale(numShotPar.gameObject, new Vector3(0.05f, 0.05f, 0), 0.4f);
			}
			else
			{
				//perte du trophee
				if(gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots == 0 &&  numShotPar.frameIndex != 55 && (gManager.Player.stopped == true || gManager.Player.inCanon == true))
				{
					if(gManager.Player.stopped == true)
					{
						// A stop inside a zone whose end flag is set leaves the frame unchanged,
						// so no break sound plays.
						if(gManager.Player.curZone.end == false)
						{
							numShotPar.frameIndex = 55;
							numShotPar.size = new Vector2(0.208f, 0.588f);
							iTween.ShakeScale(numShotPar.gameObject, new Vector3(0.1f, 0.1f, 0), 0.5f);
							//son pour casse trophy
							if(gManager.playSFX)
								trophyBreak.Play();
						}
					}
					else if(gManager.Player.inCanon == true)
					{
						numShotPar.frameIndex = 55;
						numShotPar.size = new Vector2(0.208f, 0.588f);
						iTween.ShakeScale(numShotPar.gameObject, new Vector3(0.1f, 0.1f, 0), 0.5f);
						//son pour casse trophy
						if(gManager.playSFX)
							trophyBreak.Play();
					}
				}
				//incomtestable (mais on sait jamais)
				if(gManager.pManager.bestNumShot - gManager.pManager.Puzzles.shots < 0 && numShotPar.frameIndex != 55)
				{
					numShotPar.frameIndex = 55;
					numShotPar.size = new Vector2(0.208f, 0.588f);
					iTween.ShakeScale(numShotPar.gameObject, new Vector3(0.1f, 0.1f, 0), 0.5f);
					//son pour casse trophy
					if(gManager.playSFX)
						trophyBreak.Play();
				}
			}
			
		}
		// petit hide dehors
		else
		{
			tempVec3 = OT.view.camera.ScreenToWorldPoint(posHiddenLanguette); tempVec3.z = transform.position.z;
			otLanguetteLvl.transform.position = Vector3.Lerp(otLanguetteLvl.transform.position, tempVec3, Time.deltaTime * 1.7f);
			
			// Outside challenge play, the panel moves back only while its renderer is visible to
			// some camera.
			if(renderer.isVisible)
			{
				tempVec3 = OT.view.camera.ScreenToWorldPoint(posHidden); tempVec3.z = transform.position.z;
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, tempVec3, Time.deltaTime * 5.0f);
			}
		}
	}
}
