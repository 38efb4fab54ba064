/*
 * Controls a clickable punching glove. Start finds the GameManager, builds placeholder tweens and
 * loads clips, and init stores the rest position that every tween measures from. When the glove is
 * ready, Click tweens it out along its rotation, arms punchState and counts a shot. Update applies
 * any hit reported by puncherHit by overriding the actor's velocity. After timeBeforeStart, Update
 * also runs the cooldown: when curTimePunch reaches zero it tweens the glove back, waits 0.3 s
 * more, then restores the normal frame and plays the ready sound.
 */
using UnityEngine;

public class puncher : MonoBehaviour
{
	public float          timePunch;
	public float		  timeBeforeStart;
	
	public OTSprite punch;

	public float speed;
	public float distPunch;
	OTTween tween;
	OTTween tweenRetour;
	
	float curTimePunch;
	
	/// <summary>
	/// True while the glove is retracted and may fire. Click clears it, and Update sets it again
	/// when the return tween starts.
	/// </summary>
	public bool willPunch = true;
	
	Vector2 startPos;
	
	public OTSprite otThis;
	public puncherHit punchState;
	
	public int frameNormal;
	public int framePunched;
	
	public AudioSource eff;
	public AudioClip click;
	public AudioClip activ;
	public AudioClip hitSound;
	
	public OTSprite indic;
	
	/// <summary>
	/// Time.time passed to init. Update's cooldown runs only once timeBeforeStart seconds have
	/// passed since then.
	/// </summary>
	float startedTime = -1;
	
	GameManager gManager;
	
	public ParticleSystem hitPart;
	
	// Use this for initialization
	void Start ()
	{
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		
		tween = new OTTween(punch, timePunch,  OTEasing.ElasticInOut);
		tweenRetour = new OTTween(punch, timePunch,  OTEasing.ElasticInOut);
		// Both tweens are created and stopped so the fields are never null when Click and Update
		// query isRunning.
		tween.Stop();
		tweenRetour.Stop();
		
		click = (AudioClip) Resources.Load("Sons/clickPunch");
		activ = (AudioClip) Resources.Load("Sons/punchActivate");
		hitSound = (AudioClip) Resources.Load("Sons/new/sfx_wood_breaks");
	}
	
	public void init(Vector3 v, float timeStarted)
	{
		startedTime = timeStarted;
		startPos = v;
		punch.position = v;
	}
	
	//quand on clique dessus
	public void Click()
	{
		//si peut se deplacer et si est pret a taper
		if(curTimePunch <= 0 && willPunch)
		{
			if(tweenRetour.isRunning)
				tweenRetour.Stop();
			
			if(gManager.playSFX)
			{
				eff.clip = click;
				eff.Play();
			}
			//deplacement dans la bonne direction
			if(Mathf.RoundToInt(punch.rotation) == 0)
			{
				tween = new OTTween(punch, timePunch/2.0f,  OTEasing.ExpoIn).Tween("position", new Vector2(startPos.x, startPos.y+distPunch), OTEasing.ExpoOut).Tween("size", new Vector2(0.85f, 1.42f), OTEasing.BounceOut);
			}
			else if(Mathf.RoundToInt(punch.rotation) == 180)
			{
				tween = new OTTween(punch, timePunch/2.0f,  OTEasing.ExpoIn).Tween("position", new Vector2(startPos.x, startPos.y-distPunch), OTEasing.ExpoOut).Tween("size", new Vector2(0.85f, 1.42f), OTEasing.BounceOut);
			}
			else if(Mathf.RoundToInt(punch.rotation) == 90)
			{
				tween = new OTTween(punch, timePunch/2.0f,  OTEasing.ExpoIn).Tween("position", new Vector2(startPos.x-distPunch, startPos.y), OTEasing.ExpoOut).Tween("size", new Vector2(0.85f, 1.42f), OTEasing.BounceOut);
			}
			else if(Mathf.RoundToInt(punch.rotation) == 270)
			{
				tween = new OTTween(punch, timePunch/2.0f,  OTEasing.ExpoIn).Tween("position", new Vector2(startPos.x+distPunch, startPos.y), OTEasing.ExpoOut).Tween("size", new Vector2(0.85f, 1.42f), OTEasing.BounceOut);
			}
			otThis.frameIndex = framePunched;
			punchState.canHit = true;
			willPunch = false;
			//timer de punch
			curTimePunch = timePunch*0.8f;
			//incrementation du nb de coups
			if(gManager.Player.stopped == false)
			gManager.pManager.Puzzles.shots++;
		}
	}
	
	//quand on bouge le puncher, il faut changer les parametre du puncher
	public void changeGloveRot(float rot)
	{
		punch.rotation = rot;
		indic.GetComponent<OTSprite>().rotation = rot;
		// This is the default size for any other angle. The right angles then set 0.9 by 1.0 for
		// vertical or 1.0 by 0.9 for horizontal.
		punch.size = new Vector2(1.0f, 0.9f);
		if(Mathf.RoundToInt(rot) == 0)
		{
			punch.size = new Vector2(0.9f, 1.0f);
			indic.position = new Vector2(0.5f,0.5f);
		}
		else if(Mathf.RoundToInt(rot) == 180)
		{
			punch.size = new Vector2(0.9f, 1.0f);
			indic.position = new Vector2(0.5f,-1.5f);
		}
		else if(Mathf.RoundToInt(rot) == 90)
		{
			punch.size = new Vector2(1.0f, 0.9f);
			 indic.position = new Vector2(-0.5f, -0.5f);
		}
		else if(Mathf.RoundToInt(rot) == 270)
		{
			punch.size = new Vector2(1.0f, 0.9f);
			indic.position = new Vector2(1.5f ,-0.5f);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//il a touché un perso
		if(punchState.hasHit == true)
		{
			if(gManager.hasPuncherOnce  == false)
			{
				gManager.HasDoneTutorial("hasPuncher");
				gManager.hasPuncherOnce = true;
			}
			
			// The axis across the glove keeps its speed divided by 2.5, and the punch axis is set
			// to 70% of maxForce. At rotation 0 with maxForce 1000, this gives y = 700.
			Vector2 tempV = punchState.ac.rigidbody.velocity;
			//change la direction du joueur en changeant la valeur
			if(Mathf.RoundToInt(punch.rotation) == 0)
			{
				tempV.x /= 2.5f;
				tempV.y = punchState.ac.maxForce*0.7f;
			}
			else if(Mathf.RoundToInt(punch.rotation) == 180)
			{
				tempV.x /= 2.5f;
				tempV.y = (-punchState.ac.maxForce)*0.7f;
			}
			else if(Mathf.RoundToInt(punch.rotation) == 90)
			{
				tempV.y /= 2.5f;
				tempV.x = (-punchState.ac.maxForce)*0.7f;
			}
			else if(Mathf.RoundToInt(punch.rotation) == 270)
			{
				tempV.y /= 2.5f;
				tempV.x = punchState.ac.maxForce*0.7f;
			}
			
			punchState.ac.rigidbody.velocity = tempV;
			// Cleared so that each hit reported by puncherHit is applied only once.
			punchState.hasHit = false;
			
			gManager.Player.curTimeStop = 0;
			
			//effet de particule
			hitPart.Play();
		}
		
		if(Time.time - startedTime >= timeBeforeStart)
		{
			//curTimePunch indiquqe quand le joueur peut tapper
			if(curTimePunch <= 0)
			{
				//reset
				if(willPunch == false && tweenRetour.isRunning == false)
				{
					if(tween.isRunning)
						tween.Stop();
					tweenRetour = new OTTween(punch, timePunch/3.0f,  OTEasing.ExpoOut).Tween("position", new Vector2(startPos.x, startPos.y), OTEasing.ExpoOut).Tween("size", new Vector2(0.6f, 1.0f), OTEasing.ExpoOut);
					willPunch = true;
					punchState.canHit = false;
					curTimePunch = 0.3f;
				}
				//si on peut taper
				if(curTimePunch <= 0 && willPunch && !tween.isRunning && !tweenRetour.isRunning && otThis.frameIndex != frameNormal)
				{
					//change le mat
					otThis.frameIndex = frameNormal;
					//effet disponible
					if(eff.isPlaying == false && gManager.playSFX)
					{
						eff.clip = activ;
						eff.Play();
					}
				}
			}
			//timer pr le punch
			else
			{
				curTimePunch -= Time.deltaTime;
			}
		}
	}
}
