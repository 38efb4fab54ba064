/*
 * Reads achievement definitions from an XML file in persistent storage and reports progress on
 * them through Unity's Social API. The counter methods pass GameManager totals to checkCount, and
 * completeLvl handles per-level achievements. An achievement that reaches 100% is marked done in
 * the file, so later checks skip it.
 */
using UnityEngine;
using System.Xml;

public class achivementsManager : MonoBehaviour {
	XmlDocument xmlDoc = new XmlDocument();
	string filepath;
	GameManager gManager;
	// Use this for initialization
	void Start () {
		gManager = GetComponent<GameManager>();
		filepath = Application.persistentDataPath + "/xmlAchievements.xml";
		// With no resolver, external references in the XML file are not fetched during Load.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(filepath);
	}
	
	public void changeStars(){
		checkCount("stars",gManager.curStars);
	}
	public void changeTrophies(){
		checkCount("trophies",gManager.curTrophies);
	}
	public void changeRetry(){
		checkCount("retry",gManager.numRetry);
	}
	public void changeRebound(){
		checkCount("rebound",gManager.numRebound);
	}
	public void changeThrow(){
		checkCount("throw",gManager.numThrow);
	}
	
	void checkCount(string _type,int _count){
		foreach(XmlNode ach in xmlDoc.GetElementsByTagName("Achievement")){
			if(ach.Attributes["type"].Value == _type && ach.Attributes["done"].Value == "False"){
				// Progress is count×100/goal, capped at 100; for example, 15 throws against a goal
				// of 20 gives 75.
				report((XmlElement)ach,Mathf.Min(_count*100f/float.Parse(ach.Attributes["goal"].Value),100f));
			}
		}
	}
	
	public void completeLvl(int _world,int _puzzle,string _playerName,float _time){
		foreach(XmlNode ach in xmlDoc.GetElementsByTagName("Achievement")){
			if(ach.Attributes["type"].Value == "level" && ach.Attributes["done"].Value == "False"
			   && ach.Attributes["world"].Value == _world.ToString() && ach.Attributes["puzzle"].Value == _puzzle.ToString()){
				// The optional time and player attributes add conditions; finishing slower than
				// the time limit or as another player skips the achievement.
				if(ach.Attributes["time"] != null && _time > float.Parse(ach.Attributes["time"].Value)){
					continue;
				}
				if(ach.Attributes["player"] != null && ach.Attributes["player"].Value != _playerName){
					continue;
				}
				report((XmlElement)ach,100f);
			}
		}
		// Puzzle 11 also triggers the whole-world achievement check.
		if(_puzzle == 11){
			gManager.checkAchievementWorld(_world);
		}
	}
	
	void report(XmlElement ach,float percent){
		Social.ReportProgress(ach.Attributes["ID"].Value,percent,result => {
			// Only a successful report at 100% is saved; partial progress is not written to the
			// file.
			if(result && percent >= 100f){
				ach.SetAttribute("done","True");
				xmlDoc.Save(filepath);
			}
		});
	}
}
