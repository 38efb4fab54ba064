/*
 * Reads the saved puzzle progress for one world and shows that world's state through its sprite.
 * Start loads the XML file from the persistent data path and walks every puzzle node under the
 * World<N> element. It totals stars and trophies, marks the world completed when puzzle 11 is
 * done, and hands the unlock state of worlds 5 and 6 to the GameManager. A coroutine then waits,
 * raises a shared progress sprite's frame, and hides locked worlds 5 and 6.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class maisonScript : MonoBehaviour {

    public int World;
    public bool unlocked;
    public int numStar;
    public int numTrophy;

    private XmlDocument xmlDoc = new XmlDocument();
    private string filepath;
    public GUIStyle style;

    public GameManager gManager;
    public OTSprite otThis;
    public OTSprite background;
    public OTSprite otGold;

    public bool completed;

	void Start () 
    {
        gManager = GameObject.FindWithTag("mainOT").GetComponent<GameManager>();
        
        filepath = Application.persistentDataPath + "/xmlPuzzles.xml";

        xmlDoc.Load(filepath);
        XmlNodeList worldList = xmlDoc.GetElementsByTagName("World" + World.ToString());
        XmlNodeList puzzleListInWorld = worldList.Item(0).ChildNodes;

        // The coroutine first waits 0.3 seconds, so the loop below has already set unlocked by the
        // time the coroutine reads it.
        StartCoroutine(waitForAtlas());

        numStar = 0;
        numTrophy = 0;

        foreach(XmlNode puzzle in puzzleListInWorld)
        {
            numStar += int.Parse(puzzle.Attributes["stars"].Value);
            if(bool.Parse(puzzle.Attributes["gaveTrophy"].Value))
            {
                ++numTrophy;
            }

            // The world counts as completed when its puzzle with ID 11 is marked "True", and the
            // sprite moves one frame forward to show it.
            if(puzzle.Attributes["ID"].Value == "11" && puzzle.Attributes["completed"].Value == "True")
            {
                GetComponent<OTSprite>().frameIndex++;
                completed = true;
            }

            if(World == 6 && puzzle.Attributes["ID"].Value == "11" && puzzle.Attributes["completed"].Value == "True" && !gManager.cManager.hasPlayed(11))
            {
                gManager.nextCutscene = 11;
            }
        }

        // The unlock state comes from the first puzzle node only.
        unlocked = bool.Parse(puzzleListInWorld.Item(0).Attributes["unlocked"].Value);

        if(World == 5)
        {
            gManager.world5un = unlocked;
        }

        if(World == 6)
        {
            gManager.world6un = unlocked;
        }

        // Worlds 1, 5 and 6 never take this unlocked frame step.
        if (unlocked && World != 1 && World != 5 && World != 6)
        {
            GetComponent<OTSprite>().frameIndex++;
        }

        // The gold sprite is kept only when exactly 12 puzzles gave a trophy.
        if(numTrophy != 12 && otGold != null)
        {
            Destroy(otGold.gameObject);
        }
	}

    private IEnumerator waitForAtlas()
    {
        yield return new WaitForSeconds(0.3f);
        background.size = new Vector2(0.01f, 0.01f);
        // For example, an unlocked World 3 with the shared sprite at frame 1 sets that frame to 2,
        // and a higher frame is left unchanged.
        if(unlocked && gManager.activeStateObjects[11].GetComponent<OTSprite>().frameIndex < World-1 && World <= 4)
        {
            gManager.activeStateObjects[11].GetComponent<OTSprite>().frameIndex = World - 1;
        }
        yield return new WaitForSeconds(0.3f);
        if (!unlocked)
        {
            if(World == 5)
            {
                otThis.visible = false;
                collider.enabled = false;
                background.renderer.enabled = false;
                gManager.activeStateObjects[15].renderer.enabled = false;
            }
            else if(World == 6)
            {
                otThis.visible = false;
                collider.enabled = false;
                background.renderer.enabled = false;
                gManager.activeStateObjects[13].renderer.enabled = false;
            }
        }

    }
}
