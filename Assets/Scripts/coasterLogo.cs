/*
 * Shows a spinning token chosen at random among the players marked unlocked in the saved players
 * XML. Start loads that file if it exists, sets the image from Resources by the chosen name and
 * restores size and position, and Update keeps turning the token.
 */
using UnityEngine;
using System.Xml;
public class coasterLogo : MonoBehaviour {
	
	public OTSprite otThis;
	public Vector2 size;
	public Vector2 startPos;
	XmlDocument xmlDoc = new XmlDocument();
    string filepath;
	void Start () {
		filepath = Application.persistentDataPath + "/xmlPlayers.xml";

        if (System.IO.File.Exists(filepath))
        {
            xmlDoc.Load(filepath);
        }
		startPos = otThis.position;
		otThis.image = (Texture2D)Resources.Load("Graphics/Tokens/t" + GetRandomCoaster());
		otThis.size = size;
		otThis.position = startPos;
		otThis.rotation = 358;	
	}
	
	public string GetRandomCoaster() {
		// The first pass counts players whose Unlocked attribute is exactly "True", and the second
		// stores the text of each one's first child. The integer Random.Range excludes its max, so
		// with 3 unlocked the index is 0, 1 or 2. With no file or none unlocked the result is an
		// empty string.
		XmlNodeList players = xmlDoc.GetElementsByTagName("player");
		int unlocked = 0;
		foreach(XmlNode player in players) {
			if(player.Attributes["Unlocked"].Value == "True") {
				unlocked++;
			}
		}
		string[] strToReturn = new string[unlocked];
		int curCount = 0;
		
		foreach(XmlNode player in players) {
			if(player.Attributes["Unlocked"].Value == "True") {
				strToReturn[curCount] = player.ChildNodes[0].InnerText;
				curCount++;
			}
		}
		return unlocked > 0 ? strToReturn[Mathf.RoundToInt(Random.Range(0, unlocked))] : string.Empty;
	}
	
	void Update () {
		otThis.rotation = iTween.FloatUpdate(otThis.rotation, otThis.rotation + 5, 1);
	}
}
