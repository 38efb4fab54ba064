/*
 * Plays the animated splash screen, then loads scene 1. Start queues iTween moves and one scale on
 * the logo sprites, each with its own delay, and three delayed sounds. Update runs a countdown
 * and, once both the countdown has run out and the XML manager reports done, fades a black sprite
 * in. One Hashtable is reused for every tween.
 */
using UnityEngine;
using System.Collections;

public class splashScreenLoading : MonoBehaviour {

	float timeBefore = 3.5f;

	public OTSprite otLogo;
	public OTSprite otDrasatia;
	public OTSprite otGames;
	public OTSprite otGreen;
	public OTSprite otBlack;

	Hashtable ht;

	public AudioSource soundLogo;
	public AudioSource soundGames;
	public AudioSource soundDrasatia;
	
	public copyXML xmlManager;

	void Start () {
		ht = new Hashtable();
		ht.Add("position", new Vector3(-295, -317.1927f, otGreen.transform.position.z));
		ht.Add("delay", 0.5f);
		ht.Add("time", 0.9f);
		ht.Add("easeType", iTween.EaseType.easeOutQuad);
		iTween.MoveTo(otGreen.gameObject, ht);
		// Hashtable.Add throws on a duplicate key, so the table must be cleared before the next
		// tween adds "position", "time" and the other keys again.
		ht.Clear();
		soundLogo.PlayDelayed(1.1f);
		soundDrasatia.PlayDelayed(1.3f);
		soundGames.PlayDelayed(1.5f);
		ht.Add("scale", new Vector3(659.5340f, 477.4542f, 1f));
		ht.Add("time", 0.65f);
		ht.Add("delay", 1f);
		ht.Add("easeType", iTween.EaseType.easeOutElastic);
		iTween.ScaleTo(otLogo.gameObject, ht);
		ht.Clear();
		ht.Add("position", new Vector3(-295, otDrasatia.transform.position.y, otDrasatia.transform.position.z));
		ht.Add("time", 0.25f);
		ht.Add("delay", 1.25f);
		ht.Add("easeType", iTween.EaseType.easeOutExpo);
		iTween.MoveTo(otDrasatia.gameObject, ht);
		ht.Clear();
		ht.Add("position", new Vector3(-295, otGames.transform.position.y, otDrasatia.transform.position.z));
		ht.Add("time", 0.25f);
		ht.Add("delay", 1.45f);
		ht.Add("easeType", iTween.EaseType.easeOutExpo);
		iTween.MoveTo(otGames.gameObject, ht);
		ht.Clear();
	}

	void playSoundLogo()
	{
		soundLogo.Play();
	}

	void playSoundDrasatia()
	{
		soundDrasatia.Play();
	}

	void playSoundGame()
	{
		soundGames.Play();
	}


	void Update () {
		// The countdown stops near zero while the XML is still loading. Once isDone is set it
		// keeps falling below zero, which times the fade. Example: at 3.5 s it stalls, then after
		// loading it needs about 2 more seconds to reach -2.
		if (timeBefore > 0 || xmlManager.isDone) timeBefore -= Time.deltaTime;

		if (timeBefore <= 0 && xmlManager.isDone)
		{
			// Eases the black overlay's alpha toward 1 each frame at speed 5.
			otBlack.alpha = iTween.FloatUpdate(otBlack.alpha, 1, 5);

			if (timeBefore < -2)
			{
				Application.LoadLevel(1);
			}
		}
	}
}
