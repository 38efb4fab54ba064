/*
 * Types a name on screen one letter at a time. showNameFunc clears sShown and sets the target, and
 * Update appends one character every timePerLetter seconds until sShown equals namePub. Meanwhile
 * OnGUI draws the partial text near this object.
 */
using UnityEngine;

public class showName : MonoBehaviour
{
	public string namePub;
	public string sShown;
	
	public GUIStyle nameStyle;
	
	public bool shown;
	
	float curTimeLetter;
	int indexLetter;
	public float timePerLetter = 0.2f;
	
	public Vector2 offset;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnGUI()
	{
		if(shown)
		{
			//affichage du text
			GUI.Label(new Rect( OT.view.camera.WorldToScreenPoint(transform.position).x - Screen.width * 0.15f
				, OT.view.camera.GetScreenHeight() - OT.view.camera.WorldToScreenPoint(transform.position).y - Screen.height * 0.04f
				, 1000
				, 800), sShown, nameStyle);
		}
	}
	
	//montre le nom 
	public void showNameFunc(string _name)
	{
		shown = true;
		sShown = string.Empty;
		namePub = _name;
		
		indexLetter = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//affichage petit a petit
		if(sShown != namePub)
		{
			// indexLetter marks the next character, so at 0.2 s per letter a five-letter name
			// takes about one second.
			if(curTimeLetter >= timePerLetter)
			{
				sShown += namePub.Substring(indexLetter, 1);
				indexLetter ++;
				curTimeLetter = 0;
			}
			else
			{
				curTimeLetter += Time.deltaTime;
			}
		}
	}
}
