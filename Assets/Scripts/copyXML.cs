/*
 * Copies the six XML data files bundled in the application's archive into the persistent data
 * folder, where other scripts read and save them. loadFiles, started from Start, copies a file
 * only when no persistent copy exists or when forceOverwrite is set, and then it sets isDone.
 * overwriteFiles replaces all six from the bundled copies and reloads the current level. Each
 * fetch goes through WWW and is yielded on, so the copies run one after another across frames, and
 * the shared xmlDoc is reparsed for each file.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
public class copyXML : MonoBehaviour {
	/// <summary>
	/// When this is true in the inspector, loadFiles replaces existing persistent copies instead of
	/// keeping the state saved in them.
	/// </summary>
	public bool forceOverwrite;
	WWW temp;
	XmlDocument xmlDoc;
	/// <summary>
	/// Becomes true only after loadFiles has gone through all six files; overwriteFilesRoutine
	/// leaves it unchanged.
	/// </summary>
	public bool isDone;
	StreamWriter fileWriter;
	void Start() {
		StartCoroutine(loadFiles());
	}
	
	IEnumerator loadFiles() {
		
		xmlDoc = new XmlDocument();
        //copying all the XML files

		if (!File.Exists(Application.persistentDataPath + "/xmlAchievements.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlAchievements.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlAchievements.xml");
            yield return temp;
            // If the fetched text is not well-formed XML, LoadXml throws and the coroutine stops
            // here. The empty file stays and isDone stays false, and later runs find the file
            // present and skip it unless forceOverwrite is set.
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlAchievements.xml");
		}
		
		if (!File.Exists(Application.persistentDataPath + "/xmlPuzzles.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlPuzzles.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlPuzzles.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlPuzzles.xml");
        }

		if (!File.Exists(Application.persistentDataPath + "/xmlPlayers.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlPlayers.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlPlayers.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlPlayers.xml");
        }

		if (!File.Exists(Application.persistentDataPath + "/xmlGameManager.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlGameManager.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlGameManager.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlGameManager.xml");
        }
		
		if (!File.Exists(Application.persistentDataPath + "/xmlCutscenes.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlCutscenes.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlCutscenes.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlCutscenes.xml");
        }
		
		if (!File.Exists(Application.persistentDataPath + "/xmlCoolWords.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlCoolWords.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlCoolWords.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlCoolWords.xml");
        }
		// Tells other components that every missing or forced copy has been written.
		isDone = true;
	}
	
	public void overwriteFiles() {
		StartCoroutine(overwriteFilesRoutine());
	}
	
	IEnumerator overwriteFilesRoutine() {
		
		xmlDoc = new XmlDocument();
		// Setting the flag makes every condition below true, so all six files are replaced; the
		// flag also stays set on this component afterwards.
		forceOverwrite = true;
        //copying all the XML files
		

		if (!File.Exists(Application.persistentDataPath + "/xmlAchievements.xml") || forceOverwrite) {
            // The achievements copy is saved straight over the existing file, without the
            // empty-file step used for the other files.
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlAchievements.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlAchievements.xml");
		}
		
		if (!File.Exists(Application.persistentDataPath + "/xmlPuzzles.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlPuzzles.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlPuzzles.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlPuzzles.xml");
        }

		if (!File.Exists(Application.persistentDataPath + "/xmlPlayers.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlPlayers.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlPlayers.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlPlayers.xml");
        }

		if (!File.Exists(Application.persistentDataPath + "/xmlGameManager.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlGameManager.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlGameManager.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlGameManager.xml");
        }
		
		if (!File.Exists(Application.persistentDataPath + "/xmlCutscenes.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlCutscenes.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlCutscenes.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlCutscenes.xml");
        }
		
		if (!File.Exists(Application.persistentDataPath + "/xmlCoolWords.xml") || forceOverwrite) {
			fileWriter = File.CreateText( Application.persistentDataPath + "/xmlCoolWords.xml");
			fileWriter.Close();
            temp = new WWW("jar:file://" + Application.dataPath + "!/assets/xmlCoolWords.xml");
            yield return temp;
            xmlDoc.LoadXml(temp.text);
            xmlDoc.Save(Application.persistentDataPath + "/xmlCoolWords.xml");
        }
		
		// Reloading the scene restarts the scripts that read these files in Start, so they load
		// the fresh copies.
		Application.LoadLevel(Application.loadedLevel);
	}
}
