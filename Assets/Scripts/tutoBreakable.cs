/*
 * Tutorial hint for breakables. If GameManager already flags the lesson as done, the hint destroys
 * itself at Start. Otherwise it grows in after three seconds and sits at a fixed offset until
 * hasBreakableOnce is set. It then plays a sound, falls, spins, fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class tutoBreakable : MonoBehaviour {

	GameManager gManager;
	public OTSprite otThis;
	public Vector2 offset;

	public AudioSource completSound;

	OTSprite rotator;
	bool hasDone = false;
	float timeBefore = 3;

	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if (gManager.hasBreakableOnce)
		{
			Destroy(this.gameObject);
		}
		otThis.visible = false;
	}

	IEnumerator anim()
	{
		completSound.Play();
		new OTTween(otThis, 0.7f, OTEasing.QuadOut).Tween("position", new Vector2(otThis.position.x, otThis.position.y - 300)).Tween("rotation", otThis.rotation + 50);
		new OTTween(otThis, 0.7f, OTEasing.Linear).Tween("alpha", 0);
		iTween.PunchScale(this.gameObject, new Vector3(30, 30f, 0), 0.6f);
		yield return new WaitForSeconds(0.7f);
		Destroy(this.gameObject);
	}

	void Update () 
	{
		if (timeBefore > 0)
		{
			timeBefore -= Time.deltaTime;
			if (timeBefore <= 0)
			{
				otThis.visible = true;
				// Grows the sprite from zero to its authored size with an elastic ease.
				new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", Vector2.zero, otThis.size);
			}
		}

		if (gManager.hasBreakableOnce == false)
		{
			otThis.position = offset;
		}
		if (gManager.hasBreakableOnce == true && hasDone == false)
		{
			// hasDone stops the exit coroutine from being started again on later frames.
			hasDone = true;
			StartCoroutine(anim());
		}
	}
}
