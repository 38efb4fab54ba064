/*
 * Draws one line of hint text. After a delay it slides in from left of the screen to the centre,
 * and after Hide it waits the delay again and slides out past the right edge. Call createText
 * before start. The owner moves the text by calling the lowercase update, and OnGUI draws it only
 * once started.
 */
using UnityEngine;

public class textLine : MonoBehaviour {

	public string Text;
	public float delay;
	float curDelay;
	bool started = false;
	bool hiding = false;
	public float yPos;
	public GameManager gManager;

	public Vector3 pos;
	public Vector2 textSize;

	
	void Start () {
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
	}

	public  void createText(string _text, float _y, float _delay)
	{
		gManager = GameObject.Find("OT").GetComponent<GameManager>();
		Text = _text;
		yPos = _y;
		delay = _delay;
		textSize = gManager.hintStyle.CalcSize(new GUIContent(Text));
		// The text starts fully off screen to the left, at x equal to minus its own width.
		pos = new Vector3(-textSize.x, _y, 0);
		curDelay = delay;
	}

	void OnGUI()
	{
		if (started == true)
		{
			GUI.Label(new Rect(pos.x, pos.y, gManager.hintStyle.CalcSize(new GUIContent(Text)).x, gManager.hintStyle.CalcSize(new GUIContent(Text)).y), Text, gManager.hintStyle);
		}
	}


	public void Hide()
	{
		hiding = true;
		curDelay = delay;
	}

	
	public void start()
	{
		started = true;
	}
	public void update()
	{
		if (started == true && hiding == false)
		{
			if (curDelay > 0)
			{
				curDelay -= Time.deltaTime;
			}
			else
			{
				// The target x centres the text. Example: screen width 800 and text width 200 give
				// 400 - 100 = 300.
				pos = iTween.Vector3Update(pos, new Vector3(Screen.width/2 - textSize.x/2, yPos, 0), 20);
			}
		}

		// Hiding overrides the slide-in, because Hide resets curDelay to the full delay and sets
		// hiding.
		if (hiding == true)
		{
			if (curDelay > 0)
			{
				curDelay -= Time.deltaTime;
			}
			else
			{
				pos = iTween.Vector3Update(pos, new Vector3(Screen.width + textSize.x, yPos, 0), 30);
			}
		}
	}
	
}
