/*
 * Removes itself with DestroyImmediate as soon as Start runs, so none of its atlas fields are read
 * here.
 */
using UnityEngine;
public class changeAtlasDefinition : MonoBehaviour {
	public string[] atlases;
	public GameObject[] iphoneAtlas;
	bool done;
	
	public OTSprite porteL, porteR;
	public Texture2D tPorteL, tPorteR;
	
	void Start() {
		DestroyImmediate(this);
	}
}
