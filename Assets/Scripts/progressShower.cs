/*
 * Draws the current trophy and token counts as IMGUI labels beside this object. OnGUI projects its
 * world position through the OT camera and flips y, since GUI coordinates start at the top. Each
 * label is then offset by screen fractions.
 */
using UnityEngine;

public class progressShower : MonoBehaviour
{
	private GameManager gManager;
	Vector3 tempVec3;
	public Vector2 offsetTrophy;
	public Vector2 offsetToken;
	
	public GUIStyle theStyle;
	
	// Use this for initialization
	void Start ()
	{
		gManager = GameObject.FindWithTag("mainOT").GetComponent<GameManager>();
	}
	
	void OnGUI()
	{
		tempVec3 = OT.view.camera.WorldToScreenPoint(gameObject.transform.position);
		tempVec3.y = Screen.height - tempVec3.y;
		// Labels are skipped once the object's projected x is past the right edge.
		if(tempVec3.x < Screen.width)
		{
			GUI.Label(new Rect(tempVec3.x + Screen.width * offsetTrophy.x, tempVec3.y + offsetTrophy.y * Screen.height,200, 200), gManager.curTrophies.ToString(), theStyle);
			GUI.Label(new Rect(tempVec3.x + Screen.width * offsetToken.x, tempVec3.y + offsetToken.y * Screen.height,200, 200), gManager.curTokens.ToString(), theStyle);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
