/*
 * Tutorial hint for the cannon. At Start it finds the puzzle prefab whose name starts with "canon"
 * and is nearest the player's actor, and then follows that sprite at an offset. It grows in after
 * three seconds. When the player enters the cannon it swaps inText for outText with a punch. After
 * that, once hasCanonOnce is set, it falls, fades out and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class tutoCanon : MonoBehaviour {

	GameManager gManager;
	public OTSprite otThis;
	public Vector2 offset;

	public AudioSource completSound;

	OTSprite canon;
	bool hasDone = false;
	public Texture2D inText;
	public Texture2D outText;

	float timeBefore = 3;

	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		if (gManager.hasCanonOnce)
		{
			Destroy(this.gameObject);
		}
		foreach(GameObject puzz in gManager.pManager.Puzzles.prefabDest)
		{
			if (puzz.name.Substring(0, 5) == "canon")
			{
				if (canon == null)
				{
					canon = puzz.GetComponent<OTSprite>();
				}
				else
				{
					// Keeps the closer of the current pick and this prefab, measured from the
					// player's actor, so the nearest cannon wins.
					if (Vector2.Distance(gManager.Player.otActor.position, canon.position) > Vector2.Distance(gManager.Player.otActor.position, puzz.GetComponent<OTSprite>().position))
					{
						canon = puzz.GetComponent<OTSprite>();
					}
				}
			}
		}
		otThis.visible = false;
	}

	IEnumerator anim()
	{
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
				new OTTween(otThis, 0.8f, OTEasing.ElasticOut).Tween("size", Vector2.zero, otThis.size);
			}
		}
		otThis.position = canon.position + offset;
		// The exit branch can run only once the texture is no longer inText, which means the
		// player has already been in the cannon.
		if (otThis.texture == inText)
		{
			if (gManager.Player.inCanon == true)
			{
				otThis.texture = outText;
				iTween.PunchScale(this.gameObject, new Vector3(100, 100f, 0), 0.6f);
			}
		}
		else if (gManager.hasCanonOnce == true && hasDone == false)
		{
			// hasDone keeps the coroutine from starting again on later frames.
			hasDone = true;
			StartCoroutine(anim());
		}
	}
}
