/*
 * Plays chains of cutscene prefabs and keeps their state in the persistent cutscenes XML, whose
 * Cut elements carry ID, nextID, canDo and done attributes. playCut instantiates the first prefab.
 * After a pause, each click calls getNext, which follows nextID to the next prefab until nextID is
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class cutsceneManager : MonoBehaviour {
	XmlDocument xmlDoc = new XmlDocument();
    string filepath;
	public bool playing;
	public GameObject curCut;
	public string curID;
	public GameManager gManager;
	public float timeBeforePass = 1.5f, curTimeBeforePass;
	void Start() {
		filepath = Application.persistentDataPath + "/xmlCutscenes.xml";
        // Load throws if the persistent copy is missing, so that file must exist before this Start
        // runs.
        xmlDoc.Load(filepath);
	}
	
	public void unlockCutscene(string ID) {
		XmlNodeList cs = xmlDoc.GetElementsByTagName("Cut");
		foreach(XmlNode cut in cs) {
			if(cut.Attributes["ID"].InnerText == ID) {
				XmlElement temp = (XmlElement)cut;
				temp.SetAttribute("canDo", "True");
			}
		}
		xmlDoc.Save(filepath);
	}
	
	IEnumerator waitForOpenedDoors() {
		yield return new WaitForSeconds(1.0f);
		
		XmlNodeList cs = xmlDoc.GetElementsByTagName("Cut");
		foreach(XmlNode cut in cs) {
			if(cut.Attributes["ID"].InnerText == curID) {
				XmlElement temp = (XmlElement)cut;
				// Sets done in memory only; it reaches the file with the next save from getNext or
				// unlockCutscene.
				temp.SetAttribute("done", "True");
			}
		}
	}
	
	public void playCut(string ID) {
		curID = ID;
		curCut = (GameObject)Instantiate(Resources.Load("Prefabs/Cutscenes/"+curID));
		playing = true;
		curTimeBeforePass = timeBeforePass;
		StartCoroutine(waitForOpenedDoors());
	}
	
	public bool hasPlayed(int ID) {
		bool answer = false;
		XmlNodeList cs = xmlDoc.GetElementsByTagName("Cut");
		foreach(XmlNode cut in cs) {
			// ID 2 looks for "cIntro2". With no match the answer is false, and bool.Parse throws
			// unless done reads True or False in any case.
			if(cut.Attributes["ID"].InnerText == "cIntro" + ID) {
				answer = bool.Parse(cut.Attributes["done"].InnerText);
			}
		}
		return answer;
	}

	public void getNext(string ID) {
		XmlNodeList cs = xmlDoc.GetElementsByTagName("Cut");
		foreach(XmlNode cut in cs) {
			if(cut.Attributes["ID"].InnerText == ID) {
				curID = cut.Attributes["nextID"].InnerText;
			}
		}
		if(curCut != null && curCut.GetComponent<effectWhenHidden>() != null) {
			curCut.GetComponent<effectWhenHidden>().Hide();
		}
		if(curID != string.Empty) {
			curCut = (GameObject)Instantiate(Resources.Load("Prefabs/Cutscenes/"+curID));
		} else {
			playing = false;
		}
		xmlDoc.Save(filepath);
	}
	
	void Update() {
		if(playing) {
			// Clicks are ignored until timeBeforePass, 1.5 s by default, has run down after each
			// advance.
			if(curTimeBeforePass < 0) {
				if(Input.GetMouseButtonDown(0)) {
					getNext(curID);
					curTimeBeforePass = timeBeforePass;
				}
			} else {
				curTimeBeforePass -= Time.deltaTime;
			}
		}
	}
}
