/*
 * Catches the player when the entry switch is on, swings back and forth while the player is
 * inside, then launches the player when Shoot is called. Update does the catch. It stops the
 * player, turns off the player's collider, moves the player onto the cannon and starts the sweep
 * between minRotation and maxRotation. Shoot undoes that state and pushes the player toward aim.
 * The timeBeforeShot cooldown keeps the cannon from catching the player again right away.
 */
using UnityEngine;

public class Canon : MonoBehaviour 
{
    

	public triggerSwitch Entry;
	
	bool started;
    public float maxRotation  = 90;
	public float startRotation;
	public float minRotation;
	public bool toMax = true;
	
	OTSprite otThis;
	
	public GameManager gManager;
	public GameObject aim;
    public GameObject posPlayer;
	
	public AudioClip shot;
	public AudioClip enters;
	public AudioSource soundPlayer;
	public ParticleSystem shotPart;
	
	/// <summary>
	/// Catching needs this at zero or below, so there is no catch for 0.3 s after start or after
	/// each shot.
	/// </summary>
	float timeBeforeShot = 0.3f;
	
	public Transform fond;
	
	void Start () 
	{
	    gManager = GameObject.Find("OT").GetComponent<GameManager>();
		otThis = GetComponent<OTSprite>();
	}
    
	public void Shoot()
    {
      
      
		if (started)
		{
            
            // Undoes the frame step made on entry in Update, so the two changes must stay paired.
            otThis.frameIndex--;
			OT.view.camera.GetComponent<cameraEffect>().shakeSlap(1f,3);
			soundPlayer.clip = shot;
			soundPlayer.Play();
			started = false;
			// Uses the unit vector from cannon to aim times 3000 as a velocity change, so player
			// mass plays no part. For example, aim straight above gives (0, 3000, 0).
			gManager.Player.rigidbody.AddForce(new Vector3(getVectorDifVec2ForShot(otThis.position, aim.transform.position).x * 3000, getVectorDifVec2ForShot(otThis.position, aim.transform.position).y*3000f, 0f),ForceMode.VelocityChange);
			gManager.Player.inCanon = false;
            gManager.Player.collider.enabled = true;
			gManager.Player.canonSmoke.Play();
			gManager.pManager.Puzzles.shots ++;
			shotPart.Simulate(0.005f,true);
			shotPart.Play();
			timeBeforeShot = 0.3f;
			iTween.PunchScale(gameObject, new Vector3(50,50,0), 0.7f);
			gManager.createRipple(this.gameObject.transform.position,10,45,0.15f,0.5f);
			
			if (gManager.hasCanonOnce == false)
			{
				gManager.HasDoneTutorial("hasCanon");
				gManager.hasCanonOnce = true;
			}
		}
	}
	
	
	 public Vector2 getVectorDifVec2ForShot(Vector2 v1, Vector2 v2)
    {
       // Example: from (0,0) to (3,4) the distance is 5 and the result is (0.6, 0.8).
       Vector2 v0 = new Vector2(v2.x - v1.x, v2.y - v1.y);
         
        
        float distPlayer = Mathf.Sqrt(v0.x*v0.x+v0.y*v0.y);
       
        v0.x = v0.x / distPlayer;
        v0.y = v0.y / distPlayer;
      
      
      
        return v0;
    }
	
	// Update is called once per frame
	void Update () 
	{
		if (!started && Entry.On && timeBeforeShot <= 0 && !gManager.Player.stopped)
		{
			soundPlayer.clip = enters;
			soundPlayer.Play();
			started = true;
			gManager.Player.inCanon = true;
			gManager.Player.rigidbody.velocity = Vector3.zero;
			gManager.Player.collider.enabled = false;
			gManager.Player.curZone = null;
            Entry.On = false;
            // The cannon stays a trigger while the player is inside. It turns solid again only
            // once the cooldown after a shot runs out.
            collider.isTrigger = true;
		    iTween.PunchScale(gameObject, new Vector3(30,30,0), 1);
			
			gManager.Player.otActor.position = this.transform.position;
			gManager.createRipple(this.gameObject.transform.position,50,10,0.3f,0.5f);
            
            
            otThis.frameIndex++;
		}
		
		if (timeBeforeShot > 0)
		{
			timeBeforeShot -= Time.deltaTime;
			
			if (timeBeforeShot <= 0)
			{
				collider.isTrigger = false;
			}
		}
		
		if (started) //Seulement si il est utilisé
		{
			//Rotation automatique si il est utilisé
			if (toMax)
			{
				otThis.rotation = Mathf.MoveTowards(otThis.rotation, maxRotation, Time.deltaTime * 80);
				
				// The end test depends on which bound is larger, so either order works. Example:
				// with max 90 and min 0, rotation rises 80 degrees per second and turns back once
				// above 89.
				if (maxRotation > minRotation)
				{
					if ( maxRotation - otThis.rotation < 1)
					{
						toMax = false;
					}
				}
				else
				{
					if (otThis.rotation - maxRotation< 1)
					{
						toMax = false;
					}
				}
			}
			else
			{
				otThis.rotation = Mathf.MoveTowards(otThis.rotation, minRotation, Time.deltaTime * 80);
				
				if (minRotation < maxRotation)
				{
					if ( otThis.rotation - minRotation < 1)
					{
						toMax = true;
					}
				}
				else
				{
					if (minRotation - otThis.rotation< 1)
					{
						toMax = true;
					}
				}
			}
		}
		
	}
	void OnDestroy () 
	{
      // Destroys the separate background object together with the cannon.
      if (fond != null) 
      {
        Destroy(fond.gameObject);
      }
	}
}
