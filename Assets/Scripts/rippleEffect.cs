using UnityEngine;

public class rippleEffect : MonoBehaviour
{
	public float startRadius;
	public float endRadius;
	public float time;
	public float startedTime;
	
	bool started = false;
	
	
	public Material mat;
	
	public float radDif;
	
	public float startedAlpha;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	//mettre a jour la taille de l'effet
	public void startRipple(Vector2 _pos, float _startRad, float _endRad, float _time, float _startAlpha)
	{
		startRadius = _startRad;
		endRadius = _endRad;
		time = _time;
		// Keeps the full duration for the ratios below. With _time of zero or less, Update
		// destroys the object without dividing.
		startedTime = _time;
		transform.position = new Vector3(_pos.x, _pos.y, transform.position.z);
		radDif = _endRad - _startRad;
		started = true;
		startedAlpha = _startAlpha;
		
		Color tempC = mat.color;
		tempC.a = startedAlpha;
		mat.color = tempC;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		//si le ripple est enclenché
		if(started)
		{
			//met a jour la taille de l'ondulation
			if(time > 0)
			{
				time -= Time.deltaTime;
				// Clamping keeps the scale from overshooting endRadius on the last frame.
				if(time < 0)
					time = 0;
				//pourcentage de l'effet fait
				float prop = 1 - (time/startedTime);
				//taille en pourucentage
				prop = startRadius + radDif*prop;
				
				// With start 1 and end 3, at halfway the scale is 2.
				transform.localScale = new Vector3(prop, prop, prop);
				
				//enlever la couleur arc en ciel avec une alpha
	
				Color tempC = mat.color;
				// Alpha fades linearly from startedAlpha to 0 as time runs out.
				tempC.a = (time/startedTime)*startedAlpha;
				if(tempC.a < 0)
					tempC.a = 0;
				mat.color = tempC;
				
			}
			else
			Destroy(gameObject);
		}
	}
}
