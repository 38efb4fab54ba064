using UnityEngine;

/// <summary>
/// Pushes the one tracked actor along the direction set by this mat's rotation. Only angles that
/// round to 0, 45, 90, 135, 180, 225, 270 or 315 push; any other angle only clamps x.
/// </summary>
public class rollingMat : MonoBehaviour
{
	Actors ac = null;
	
	//force de pousse
	public float force;
	//ralentir sur l'autre axe
	public float forceStopY;
	public float maxForce;
	
	public OTObject otThis;
	
	Vector3 temp;
	
	float curForce;
	
	OTTween tween;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	//quand rentre dans le tappis tournant
	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.tag == "Actor")
		{
			ac = c.gameObject.GetComponent<Actors>();
			// Every entry restarts the push at force. It then grows fivefold each frame up to
			// maxForce: with 400 and 1500, the first frame pushes 400 and every later frame 1500.
			curForce = force;
		}
	}
	
	//quand sort du trapis
	void OnTriggerExit(Collider c)
	{
		if(c.gameObject.tag == "Actor")
		{
			// Only one actor is tracked, and any actor leaving clears it, even if another is still
			// inside.
			ac = null;
			curForce = 0;
		}
	}
	
	void continueTween()
	{
		if(ac != null)
		{
			iTween.ShakePosition(otThis.gameObject, iTween.Hash("amount", new Vector3(3,3,0),"time", 0.4f, "oncomplete", "continueTween"));
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		//si dedans
		if(ac != null)
		{
			//mouvement du rolling en boucle
			iTween.ShakePosition (otThis.gameObject, iTween.Hash("amount", new Vector3(3,3,0),"time", 0.4f, "oncomplete", "continueTween"));
			
			//ralentir
			//pour chaque direction on met sa velocité sur les autres axes a quasi 0 pour le centrer
			temp = ac.rigidbody.velocity;
			if(Mathf.RoundToInt(otThis.rotation) == 0)
			{
				temp.x -= curForce*Time.deltaTime;
				// Dividing the cross axis every frame damps it geometrically. With 1.1, the y
				// speed falls to about 0.39 of itself in 10 frames. forceStopY must not be zero.
				temp.y /= forceStopY;
				
				//en fonction de sa posiiton pour afficher l'anim sur le bon sens
				if(otThis.position.y > ac.otActor.position.y)
				{
					// Spins the actor's sprite one degree a frame, with the sign chosen by which
					// side of the mat it is on.
					ac.otActor.rotation += 1;
				}
				else
				{
					ac.otActor.rotation -= 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 45)
			{
				temp.y -= curForce*Time.deltaTime;
				temp.x -= curForce*Time.deltaTime;
				if(otThis.position.x > ac.otActor.position.x)
				{
					ac.otActor.rotation += 1;
				}
				else
				{
					ac.otActor.rotation -= 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 90)
			{
				temp.y -= curForce*Time.deltaTime;
				temp.x /= forceStopY;
				
				//en fonction de sa posiiton pour afficher l'anim sur le bon sens
				if(otThis.position.x > ac.otActor.position.x)
				{
					ac.otActor.rotation += 1;
				}
				else
				{
					ac.otActor.rotation -= 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 135)
			{
				temp.x += curForce*Time.deltaTime;
				temp.y -= curForce*Time.deltaTime;
				
				if(otThis.position.y > ac.otActor.position.y)
				{
					ac.otActor.rotation -= 1;
				}
				else
				{
					ac.otActor.rotation += 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 180)
			{
				temp.x += curForce*Time.deltaTime;
				temp.y /= forceStopY;
				
			if(otThis.position.y > ac.otActor.position.y)
				{
					ac.otActor.rotation -= 1;
				}
				else
				{
					ac.otActor.rotation += 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 225)
			{
				temp.x += curForce*Time.deltaTime;
				temp.y += curForce*Time.deltaTime;
				
				if(otThis.position.y > ac.otActor.position.y)
				{
					ac.otActor.rotation -= 1;
				}
				else
				{
					ac.otActor.rotation += 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 270)
			{
				temp.y += curForce*Time.deltaTime;
				temp.x /= forceStopY;
				
				//en fonction de sa posiiton pour afficher l'anim sur le bon sens
				if(otThis.position.x > ac.otActor.position.x)
				{
					ac.otActor.rotation -= 1;
				}
				else
				{
					ac.otActor.rotation += 1;
				}
			}
			else if(Mathf.RoundToInt(otThis.rotation) == 315)
			{
				temp.y += curForce*Time.deltaTime;
				temp.x -= curForce*Time.deltaTime;
				
				//en fonction de sa posiiton pour afficher l'anim sur le bon sens
				if(otThis.position.x > ac.otActor.position.x)
				{
					ac.otActor.rotation -= 1;
				}
				else
				{
					ac.otActor.rotation += 1;
				}
			}
			
			//augmentation de la vitesse
			curForce *= 5;
			if(curForce > maxForce)
				curForce = maxForce;
			
			//limite de 800 de vitesse
			if(temp.x > 800)
				temp.x = 800;
			else if(temp.x < -800)
				temp.x = -800;
				
			// Only x is held within ±800; y keeps whatever the push left.
			ac.rigidbody.velocity = temp;
		}
	}
}
