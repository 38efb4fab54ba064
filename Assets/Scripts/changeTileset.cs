/*
 * Holds GameManager and sprite references; its Start and Update are empty.
 */
using UnityEngine;

public class changeTileset : MonoBehaviour {
	
	public GameManager g;
	public OTSprite otThis;
	void Start () {
	}

	void Update () {
	}
}
