using UnityEngine;
using System.Collections;
using System.Xml;
public class Actors : MonoBehaviour 
{

	public string theName;

	public enum Team
	{
		A,
		B,
	};
	
	public enum States
	{
		moving,
		waiting,
		slapshot,
		pass
	};
	
	public enum AIType
	{
		defensive, 
		attacking
	};
	
	public States curState = States.waiting;
    public float speed = 10.0f;
	public float minDistForPass = 10.0f; // distance minimale que l'utilisateur doit tirer avant que l'action se fasse
	public float maxForce = 20.0f; //puissance maximum du shoot
	public float maxDist = 100.0f;
	Vector2 moveVector;
	public Vector2 movingDirection;
	public Vector2 slapDirection;
	public OTSprite otActor;
	public bool myPlayer = true;
	public bool hasPuck = false;
	public bool mouseOver = false;
	public bool isMouseDownOn;
	public bool isMouseDownHandle;
	public float timeStunned = 1f;
	[HideInInspector]public GameManager manager;
	Vector2 startPos;
	public int numCheck = 2;
	public int maxParticle = 5;
	public bool stopped = true;
	public float timeTooSlow = 2;
	float startRot;
	public bool stunned;
	float curTimeStunned;
	public Vector3 startScale;
	public bool inZone = true;
	public zone curZone;
	public Vector2 sizeZoom;
	public Vector2 sizeOnZone;
	public bool inCanon;
	public btnGrave curBtnGrave;
	public float TEMPGravForceAvecClavier = 900f;
	[HideInInspector]public int curBounce;
	public float timeBumped;
	public float timeBetweenBump;
	float curTimeBetween;
	float chargedPassRatio;
	XmlDocument xmlDoc = new XmlDocument();

    
    Vector3 lastSent;
	public Vector3 moveDirection;
	
	//Sprites
	public OTAnimatingSprite handle;
	public float curTimeStop = 0;
	
	Vector2 handleSize;
    Transform thisTransform;

    //sound
    public AudioSource slapSound;
    public AudioSource reboundSound;
    public AudioSource catchSound;
    public AudioSource takeSound;
    public AudioSource woodSound;

    //camera
    public bool freeCam = false;
    float startDist;
	
	//Ray
	public Vector2 curGrav = Vector2.zero;
	Ray trajRay;
    RaycastHit trajHit;
	
	
	//Temps
	public bool sent;
	public float timeToShotFort; //temps avant que le joueur fonce grâce à l'arc
	public float shotFortForce;//force au moment du shot fort
	float curTimeShotFort; //temps actuel depuis le clic pour le shot fort
	bool clickedOnZone;
	
    Vector2 whereClicked = Vector2.zero; // endroit où l'utilisateur à cliqué
    SphereCollider thisSpherecollider;
    
    public ParticleSystem sparkEffect;
    public ParticleSystem canonSmoke;


    bool zoomOn = false;
    string filepath; 
    // Use this for initialization
	void Start () 
	{
		thisSpherecollider = GetComponent<SphereCollider>();
	    thisTransform = transform;
		handle.position = new Vector2(0.08f,0f);
		handleSize = handle.size;
		whereClicked = Vector2.zero;
		//Fichier XML
		#if UNITY_EDITOR
  		filepath = Application.dataPath + "/StreamingAssets/xmlPlayers.xml";
		#elif UNITY_ANDROID
  		filepath = Application.persistentDataPath + "/xmlPlayers.xml";
		#elif UNITY_IPHONE
  		filepath = Application.persistentDataPath + "/xmlPlayers.xml";
		#else
  		filepath = Application.dataPath + "/xmlPlayers.xml";
		#endif	
		xmlDoc.Load(filepath);
  		manager = GameObject.Find("OT").GetComponent<GameManager>();
        otActor = GetComponent<OTSprite>();
		startPos = otActor.position;
		startRot = otActor.rotation;
		getStats();
		StartCoroutine("actorRoutine");
          
          
	}
	
	public void getStats()
	{
	}
	
	
	public void setChildPos()
	{
		handle.position = otActor.position;	
	}
    
    public void restart()
	{
		rigidbody.velocity = Vector3.zero;
		otActor._position = startPos;
		otActor._rotation = startRot;
		
		
	}
    
	public void switchState (States nextState)
	{
		curState = nextState;
	}
	
    void OnCollisionEnter(Collision c)
    {
    
		if (curGrav != Vector2.zero)
		{
			curBounce ++;
		}
		if (!stopped)
		{
			//Bruit de rebond
			if (curGrav != Vector2.zero)
			{
				if (curBounce < 10)
				{
					manager.numRebound += 1;
					manager.aManager.changeRebound();
				}
			}
			else
			{
				manager.numRebound += 1;
				manager.aManager.changeRebound();
			}
			//Si la balle va vite
			if ((Mathf.Abs(rigidbody.velocity.x) + Mathf.Abs(rigidbody.velocity.y)) >300)
			{
				manager.camEffect.shakeSlap(0.5f,1.4f);
			}
			
			
			//Bruit de rebond en fonction de l'objet
			if (c.collider.tag == "destructibles")
			{
		     	if (manager.playSFX)
				{
					woodSound.Play();
				}
			}
			else if (c.collider.tag == "canon" || c.collider.tag == "wallMover" || c.collider.tag == "toggle" || c.collider.tag == "cog" || c.collider.tag == "btnGrav")
			{
				if (manager.playSFX)
				{
					reboundSound.Play();
				}
			}
			else if (manager.pManager.curWorld == 1 || manager.pManager.curWorld == 4)
			{
				if (manager.playSFX)
				{
					woodSound.Play();
				}
			}
			else
			{
		     	if (manager.playSFX)
				{
					reboundSound.Play();
				}
			}
		
			manager.createRipple(otActor.position,5,30,0.5f,0.2f);
			if (rigidbody.velocity.y > 0)
			{
				rigidbody.angularVelocity = new Vector3(0,0,-8);
			}
			else
			{
				rigidbody.angularVelocity = new Vector3(0,0,8);
			}
			
		}
    }
    
    public void updateMoving()
    {
		otActor.position = iTween.Vector2Update(otActor.position, moveDirection, 10.0f);
    }
    
    public void setMoveDirection()
    {
		//Si on a un zone
		if (curZone != null)
		{
			moveDirection = OT.view.mouseWorldPosition;
			if (moveDirection.x>curZone.transform.position.x + curZone.transform.localScale.x - 35 )
			{
				moveDirection.x = curZone.transform.localScale.x + curZone.transform.position.x - 35;
			}
			if (moveDirection.x < curZone.transform.position.x + 35)
			{
				moveDirection.x =  curZone.transform.position.x + 35;
			}
			
			if (moveDirection.y < curZone.transform.position.y - curZone.transform.localScale.y + 40)
			{
				moveDirection.y = curZone.transform.position.y - curZone.transform.localScale.y + 40;
			}
			if (moveDirection.y > (curZone.transform.position.y -30 ))
			{
				moveDirection.y = curZone.transform.position.y - 30;
			}
		}
    }
	
	

	
	void showTrajectory()
	{
	
	    
        if ( Physics.Raycast(otActor.position, getVectorDifVec2ForShot(otActor.position, otActor.position -(OT.view.mouseWorldPosition - whereClicked)), out trajHit, 500, manager.mask))
         {
            if (!manager.t2.visible)
            {
                manager.t2.visible = true;
            }
			//Trajectory
			
			manager.t2.transform.position = new Vector3(trajHit.point.x, trajHit.point.y, transform.position.z);
			manager.t2.position = new Vector2(trajHit.point.x, trajHit.point.y );
			manager.t2.RotateTowards(otActor.transform.position);
			manager.t2.transform.Rotate(0,0,-90);
			manager.t2.transform.rotation = Quaternion.Euler( 0,0, manager.t2.transform.rotation.eulerAngles.z);
        }
        else
        {
            
            if (!manager.t2.visible)
            {
                manager.t2.visible = true;
            }
			
			manager.t2.transform.position = otActor.transform.position + transform.up * 500;
			manager.t2.position = otActor.transform.position + transform.up * 500;
			manager.t2.RotateTowards(otActor.transform.position);
			manager.t2.transform.Rotate(0,0,-90);
			manager.t2.transform.rotation = Quaternion.Euler( 0,0, manager.t2.transform.rotation.eulerAngles.z);
        }
	}
        
    public void updatePass()
    {
		if (Input.GetMouseButtonDown(1))
		{
			curState = States.slapshot;
		}
		chargedPassRatio = Vector2.Distance(OT.view.mouseWorldPosition, whereClicked);
		
		
		//Affichage du cercle qui montre le shot
		
		if (manager.circleShower.visible)
		{
			float sizeShower = 75 - ((75)*(getForceShot(chargedPassRatio)/maxForce)) + 75;
			manager.circleShower.size = new Vector2(sizeShower*0.8f,sizeShower*0.8f); 
			manager.circleShowerUnder.position = OT.view.mouseWorldPosition;
		}
		
		//Si l'utilisateur veut shoter avec la balle
       
		if (chargedPassRatio > minDistForPass)
		{
			showTrajectory();
			otActor.RotateTowards(otActor.position -(OT.view.mouseWorldPosition - whereClicked));
			otActor.transform.rotation = Quaternion.Euler( 0,0, otActor.transform.rotation.eulerAngles.z);
			
			handle.animationFrameset = "tire";
			handle.frameIndex = Mathf.RoundToInt(10 *(getForceShot(chargedPassRatio)/maxForce)) - 1;
			manager.t2.frameIndex = 10 - Mathf.RoundToInt(10*(getForceShot(chargedPassRatio)/maxForce));
        }
		else
		{
			manager.t2.visible = false;
			handle.animationFrameset = "tire";
			handle.frameIndex = 0;
		}
		if (Input.GetMouseButtonUp(0))
		{
		
			if (chargedPassRatio > minDistForPass)
			{
				doPass();
				StartCoroutine(animateArrow());
			}
			else 
			{
			   
		        manager.circleShower.visible = false;
				manager.circleShowerUnder.visible = false;
		        isMouseDownOn = false;
		        curState = States.waiting;
				manager.t2.visible = false;
			}
		}
    }
	
	
	IEnumerator animateArrow()
	{
		iTween.ScaleTo(manager.t2.gameObject,new Vector3(0.01f, 0.01f, 1), 0.2f);
		yield return new WaitForSeconds(0.3f);
		manager.t2.transform.localScale = new Vector3(354,177, 1);
		manager.t2.visible = false;
	}
    
	public Vector3 getInvertFromPlayer(Vector3 posToInvert)
	{
		Vector3 toInvert = new Vector3(posToInvert.x - whereClicked.x, posToInvert.y - whereClicked.y, posToInvert.z - thisTransform.position.z);
		toInvert = new Vector3(whereClicked.x - toInvert.x, whereClicked.y - toInvert.y, thisTransform.position.z - toInvert.z);
		return toInvert;
	}
	
	
    public void Kill()
    {
        iTween.PunchScale(gameObject, new Vector3(-30,-30,0), 1);
    }
    void OnGUI()
    {
    }
    
    public void updateShot()
    {
       
        

    }
    public void updateWaiting()
    {
		float forceCur = 0;	
		if (curGrav == Vector2.zero)
		{
			forceCur = Mathf.Abs(rigidbody.velocity.x) + Mathf.Abs(rigidbody.velocity.y);
			if (forceCur < 25 && !inZone && !inCanon && !stopped)
			{
				curTimeStop += Time.deltaTime;
				if (curTimeStop >= timeTooSlow)
				{
					//Réinitialiser la forcePower, le temps de must shoot
					manager.pManager.startResetPuzzle();
				}
			}
			else
			{
				curTimeStop = 0;
			}
		}
		else
		{
			if (rigidbody.velocity.x < 0)
			{
				forceCur = forceCur - rigidbody.velocity.x;
			}
			else 
			{
				forceCur = forceCur + rigidbody.velocity.x;
			}
			
			if (rigidbody.velocity.y < 0)
			{
				forceCur = forceCur - rigidbody.velocity.y;
			}
			else
			{
				forceCur = forceCur + rigidbody.velocity.y;
			}
			if (curBounce >= 10 && forceCur < 200)
			{
				curTimeStop += Time.deltaTime;
				if (curTimeStop >= timeTooSlow)
				{
					//Réinitialiser la forcePower, le temps de must shoot
					manager.pManager.startResetPuzzle();
				}
			}
			else
			{
				curTimeStop = 0;
			}
		}
		
	
    }
    
    
    
    
    
    public Vector2 getVectorDifVec2ForShot(Vector2 v1, Vector2 v2)
    {
        v1.x = v2.x - v1.x;
        v1.y = v2.y - v1.y;
      
        float distPlayer = Mathf.Sqrt(v1.x*v1.x+v1.y*v1.y);
       
        v1.x = v1.x / distPlayer;
        v1.y = v1.y / distPlayer;
      
      
      
        return v1;
    }
    
    public float getForceShot(float distMouse)
    {
        if (distMouse >= maxDist)
            return maxForce;
        
        return ((distMouse/maxDist)*maxForce);
    }
	

	
	public void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.tag == "Zones")
		{
			inZone = true;
  			
		}
	}
	

	public void OnTriggerExit(Collider c)
	{
		if (c.gameObject.tag == "Zones")
		{
			inZone = false;
			curZone = null;
  			
		}
	}
	
    public void doPass()
	{
		if (manager.pManager.timerStarted == false)
		{
			manager.pManager.timerStarted = true;
		}
		
		stopped = false;
		//Force et direction
		rigidbody.AddForce(new Vector3(getVectorDifVec2ForShot(whereClicked, getInvertFromPlayer(OT.view.mouseWorldPosition)).x * getForceShot(chargedPassRatio), getVectorDifVec2ForShot(whereClicked, getInvertFromPlayer(OT.view.mouseWorldPosition)).y*getForceShot(chargedPassRatio), 0f),ForceMode.VelocityChange);
		manager.numThrow ++;
		manager.aManager.changeThrow();
		//Reset des variables
		isMouseDownOn = false;
		curState = States.waiting;
		handle.visible = false;
		handle.collider.enabled = false;
		handle.frameIndex = 0;
		
		
		//Manager
		manager.pManager.Puzzles.shots ++;
		StartCoroutine(animateCircles());
		
        
       
        if (manager.playSFX)
		{
			slapSound.Play();
		}
    }
	
	IEnumerator animateCircles()
	{
		iTween.MoveTo(manager.circleShowerUnder.gameObject,new Vector3(manager.circleShower.transform.position.x, manager.circleShower.transform.position.y, manager.circleShowerUnder.transform.position.z), 0.2f);
		iTween.ScaleTo(manager.circleShowerUnder.gameObject,new Vector3(0.1f, 0.1f, 1), 0.2f);
		iTween.PunchScale(manager.circleShower.gameObject,new Vector3(50, 50, 0), 0.3f);
		yield return new WaitForSeconds(0.2f);
		manager.circleShower.visible = false;
		manager.circleShowerUnder.visible = false;

	}
	
    public void ClickOnZone()
    {
		if (curZone != null && !stopped)
		{
			clickedOnZone= true;
			if (curZone.end)
			{
				if (manager.pManager.Puzzles.collectedStars > 0)
				{
									if (manager.playSFX)
									{
										catchSound.Play();
									}
									sparkEffect.Simulate(0.005f,true);
									sparkEffect.Play();
									
									Physics.gravity = Vector3.zero;
									rigidbody.velocity = Vector3.zero;
									rigidbody.angularVelocity = Vector3.zero;
									iTween.PunchScale(curZone.gameObject, new Vector3(12,12,0),0.8f);
									stopped = true;
									setMoveDirection();
									manager.announceFromPlayer("Goal");
			
				}
			}
			else
			{
				if (manager.playSFX)
				{
					catchSound.Play();
				}
				sparkEffect.Simulate(0.005f,true);
				sparkEffect.Play();
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				iTween.PunchScale(curZone.gameObject, new Vector3(12,12,0),0.8f);
				stopped = true;
				handle.visible = true;
				handle.collider.enabled = true;
				curState = States.waiting;
				manager.canPlay = true;
			}

		}

    }
	
	public void clickOn()
	{
		if (curZone != null && !stopped)
		{
			clickedOnZone = false;
			if (curZone.end)
			{
				if (manager.pManager.Puzzles.collectedStars > 0)
				{
					if (manager.playSFX)
					{
						catchSound.Play();
					}
					sparkEffect.Simulate(0.005f,true);
					sparkEffect.Play();
					Physics.gravity = Vector3.zero;
					rigidbody.velocity = Vector3.zero;
					rigidbody.angularVelocity = Vector3.zero;
					iTween.PunchScale(curZone.gameObject, new Vector3(12,12,0),0.8f);
					stopped = true;
					setMoveDirection();
					manager.announceFromPlayer("Goal");
				}
			}
			else
			{
				if (manager.playSFX)
				{
					catchSound.Play();
				}
				sparkEffect.Simulate(0.005f,true);
				sparkEffect.Play();
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				iTween.PunchScale(curZone.gameObject, new Vector3(12,12,0),0.8f);
				stopped = true;
				setMoveDirection();
			}

		}
		
		if (!stunned &&  manager.canPlay && stopped)
		{
			
			if (manager.playSFX)
			{
				
				takeSound.Play();
			}
			
			setMoveDirection();
			isMouseDownOn = true;
			if (manager.canPlay)
			{
				isMouseDownOn = true;
				collider.enabled = false;
				handle.collider.enabled = false;
			}
			
			
		}
	}
    
    public void clickOnHandle(Vector2 _pos)
    {
        if (manager.canPlay && stopped)
	    {
			
			isMouseDownHandle = true;
	        curState = States.pass;
            whereClicked = _pos;
	    }
    }
	
	public void clickNotOn()
	{
	}
    
	
    public void updateMouseDown()
    {
		if (isMouseDownHandle)
		{
	        if ((OT.view.mouseWorldPosition - whereClicked).sqrMagnitude > minDistForPass*minDistForPass && Input.GetMouseButtonDown(1) == false && curState != States.pass)
			{
			       
				curState = States.pass;
				
			}
		}
    }
	
	IEnumerator actorRoutine()
	{
		while (enabled)
        {
			if (manager.canPlay)
			{
				freeCam = false;
				if (!manager.pManager.reseting)
				{
					if (stopped && !isMouseDownOn && !clickedOnZone) 
					{
						otActor.size = Vector2.Lerp(otActor.size,sizeOnZone, Time.deltaTime * 30);
				        handle.size = Vector2.Lerp(handle.size,handleSize, 30*Time.deltaTime);
						
					}
					else if (isMouseDownOn)
					{
						
						otActor.size = Vector2.Lerp(otActor.size,sizeZoom, Time.deltaTime * 30);
				   		handle.size = Vector2.Lerp(handle.size,new Vector2(0.1f,0.1f), 30*Time.deltaTime);
					}
					else if (!stopped)
					{
						otActor.size = Vector2.Lerp(otActor.size,sizeZoom, Time.deltaTime * 30);
				   		handle.size = Vector2.Lerp(handle.size,new Vector2(0.1f,0.1f), 30*Time.deltaTime);
					}
					else if (curZone != null && !stopped)
					{
						otActor.size = Vector2.Lerp(otActor.size,sizeOnZone, Time.deltaTime * 30);
					}
					
				}
				yield return new WaitForEndOfFrame();
				

				if (whereClicked == manager.Player.otActor.position)
				{
					if (isMouseDownHandle)
					{
						if (Input.mousePosition.x > Screen.width - 40 || Input.mousePosition.x < 40 || Input.mousePosition.y > Screen.height - 40 || Input.mousePosition.y < 40)
						{
							zoomOn = true;
						}
					}
				}
				if (zoomOn)
				{
					OT.view.zoom = iTween.FloatUpdate(OT.view.zoom, -0.3f, 15);
				}
				else
				{
					OT.view.zoom = iTween.FloatUpdate(OT.view.zoom, -0.1f, 10);
				}
				

			
			}
        yield return new WaitForEndOfFrame();
        }
			
	}
	// Update is called once per frame
	void Update () 
    {
		if (manager.canPlay)
		{
			switch (curState)
			{
				case States.waiting:
					updateWaiting();
					break;
				case States.pass:
					updatePass();
					break;
			
			}
			
			if (!stunned)
			{
				if (stopped)
				{
					thisSpherecollider.radius = 0.55f;
				}
				else
				{
					thisSpherecollider.radius = 0.55f;
				}
				if (clickedOnZone && Input.GetMouseButtonUp(0))
				{
					clickedOnZone = false;
				}
				
				if (isMouseDownOn && manager.canPlay) 
				{
					updateMoving();
				}
                
				
				//TEMP gravity, gauche, droite, haut bas avec les flèches et espace pour zero
				if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					if (curGrav.y != -TEMPGravForceAvecClavier)
					{
						curGrav.y = -TEMPGravForceAvecClavier;
					}
					else
					{
						curGrav.y = 0;
					}
				}
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					if (curGrav.y !=  TEMPGravForceAvecClavier)
					{
						curGrav.y =  TEMPGravForceAvecClavier;
					}
					else
					{
						curGrav.y = 0;
					}
				}
				if (Input.GetKeyDown(KeyCode.LeftArrow))
				{
					if (curGrav.x != -TEMPGravForceAvecClavier)
					{
						curGrav.x = -TEMPGravForceAvecClavier;
					}
					else
					{
						curGrav.x = 0;
					}
				}
				if (Input.GetKeyDown(KeyCode.RightArrow))
				{
					if (curGrav.x != TEMPGravForceAvecClavier)
					{
						curGrav.x = TEMPGravForceAvecClavier;
					}
					else
					{
						curGrav.x = 0;
					}
				}
				if (Input.GetKeyDown(KeyCode.Space))
				{
					curGrav = Vector2.zero;
				}
				////END TEMP
	            //If there is no more mouse down
				if (Input.GetMouseButtonUp(0) && isMouseDownOn == true) 
				{
					isMouseDownOn = false;
					handle.visible = true;
					handle.collider.enabled = true;
					collider.enabled = true;
					curState = States.waiting;
				}
				
				if (Input.GetMouseButtonUp(0) && isMouseDownHandle)
				{
					zoomOn = false;
					isMouseDownHandle = false;
					if (curState != States.slapshot)
					{
						curState = States.waiting;
					}
				}
				if (Input.GetMouseButtonUp(0) && !isMouseDownOn)
				{
					otActor.collider.enabled = true;
					curState = States.waiting;
					
				}
				
				
				
				if (curTimeBetween > 0)
				{
					curTimeBetween -= Time.deltaTime;
				}
				
				
				
				
				//Si il y a du gravité, quand il bouge il doit avoir la gravité et l'autre il n'en à pas
				if (!stopped && !inCanon)
				{
					rigidbody.useGravity = true;
				}
				else
				{
					rigidbody.velocity = Vector3.zero;
					rigidbody.useGravity = false;
				}
				
				//Changer la force de la gravité dans le jeux graval axe:
				if (curGrav.x != 0 && curGrav.y != 0)
				{
					if ((curGrav.x/2 != Physics.gravity.x) || (curGrav.y/2 != Physics.gravity.y))
					{
						Physics.gravity = new Vector3(curGrav.x/2,curGrav.y/2,0);
					}
				}
				else
				{
					if ((curGrav.x != Physics.gravity.x) || (curGrav.y != Physics.gravity.y))
							{
								Physics.gravity = new Vector3(curGrav.x,curGrav.y,0);
							}
				}
				
				if (isMouseDownHandle)
				{
					if (Input.touchCount > 1 || Input.GetKeyDown(KeyCode.K))
					{
						isMouseDownOn = false;
						isMouseDownHandle = false;
						zoomOn = false;
						curState = States.waiting;
						manager.t2.visible = false;
						handle.animationFrameset = "tire";
						handle.frameIndex = 0;
						manager.circleShower.visible = false;
						manager.circleShowerUnder.visible = false;
						if (manager.hasCanceledOnce == false)
						{
							manager.HasDoneTutorial("hasCanceled");
							manager.hasCanceledOnce = true;
						}
					}
				}
				
				

			}
			else if (stunned)
			{
				if (curTimeStunned >0)
				{
					curTimeStunned -= Time.deltaTime;
					curState = States.waiting;
				}
				else
				{
					stunned = false;
					rigidbody.velocity = Vector3.zero;
				}
			}
		}
		else
        {
             rigidbody.velocity = Vector3.zero;
            }
	}
}
