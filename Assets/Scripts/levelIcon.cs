/*
 * Picks the level-select icon's frame from its unlock state, star count and shot record, then pops
 * it in with an elastic size tween once the sprite atlas is ready. If showStars runs before the
 * atlas has loaded, hasDone stays false and Update calls it again each frame until the frame
 * sticks.
 */
using UnityEngine;

public class levelIcon : MonoBehaviour {
	
	public int stars;
	
	public int world;
	
	public int lvl;
	
	public int bestShot;
	public int curBestShot;
	
	public OTSprite otThis;
	
	public bool unlocked;
	public bool needStars;
	public bool needTrophies;
	public int needed;
	public int has;
	
	public int oneStar;
	public int twoStar;
	public int threeStar;
	public int empty;
	public int trophy;
	public int locked;
	
	public Vector2 size;
	
	public int supposedFrame;
	
	OTTween tween;
	public bool hasDone = true;
	
	void Start () {		
		
	}
	
	public void showStars () {
		
		hasDone = false;
		
		if (unlocked) {
			if (stars == 0) {
				supposedFrame = empty;
			}
			else if (stars == 1) {
				supposedFrame = oneStar;
			}
			else if (stars == 2) {
				supposedFrame = twoStar;
			}
			else if (stars == 3) {
				// With three stars, a current best of at most bestShot earns the trophy frame
				// instead; for example, curBestShot 4 against bestShot 5 shows the trophy.
				if (curBestShot <= bestShot) {
					otThis.frameIndex = trophy;
					supposedFrame = trophy;
				}
				else {
					supposedFrame = threeStar;
				}
			}
		}
		else {
			supposedFrame = locked;
		}

		OT.ContainerByName("atlasInterface");
		if (otThis.spriteContainer.isReady) {
			hasDone = true;
			otThis.frameIndex = supposedFrame;
			if (otThis.frameIndex != trophy) {
				// The delay grows with the level number so icons pop in sequence: lvl 10 waits
				// 0.25 + 0.3 = 0.55 s.
				tween = new OTTween(otThis, 0.6f, OTEasing.ElasticOut).Tween("size", new Vector2(0.005f, 0.005f), new Vector2(220f, 220f)).Wait(0.25f + 0.03f * lvl);
			}
			else {
				// The trophy frame is shifted 4.5 units right and drawn slightly larger than star
				// frames.
				otThis.position = new Vector2(otThis.position.x + 4.5f, otThis.position.y);
				tween = new OTTween(otThis, 0.6f, OTEasing.ElasticOut).Tween("size", new Vector2(0.005f, 0.005f), new Vector2(234f, 225f)).Wait(0.25f + 0.03f * lvl);
			}
		}
	}
	
	void Update () {
		
		if (!hasDone) {
			showStars();
			if (otThis.frameIndex == supposedFrame) {
				hasDone = true;
			}
		}
		
	}
}
