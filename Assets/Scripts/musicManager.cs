/*
 * Cross-fades music: playSong plays the first track at once, or starts a later track silent and
 * sets switching so that Update fades it in while fading the old one out.
 */
using UnityEngine;

public class musicManager : MonoBehaviour
{
	bool switching;
	
	AudioSource playing;
	AudioSource nextPlay;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void playSong(AudioSource _next)
	{
		if(_next == playing) return;
		if(playing != null)
		{
			if(switching) nextPlay.Stop();
			switching = true;
			nextPlay = _next;
			nextPlay.volume = 0;
			nextPlay.Play();
		}
		else
		{
			playing = _next;
			playing.Play();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(switching)
		{
			// The fade ends once the old track drops to 0.1 or the new one reaches 0.5. The old
			// track is then stopped and the new one takes over at 0.5.
			if(playing.volume > 0.1f && nextPlay.volume < 0.5f)
			{
				playing.volume = iTween.FloatUpdate(playing.volume, 0, 50 * Time.deltaTime);
				nextPlay.volume = iTween.FloatUpdate(nextPlay.volume, 0.5f, 10 * Time.deltaTime);
			}
			else
			{
				playing.Stop();
				playing = nextPlay;
				playing.volume = 0.5f;
				nextPlay = null;
				switching = false;
			}
		}
	}
}
