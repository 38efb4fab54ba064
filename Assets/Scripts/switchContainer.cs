/*
 * Holds two string arrays set in the Inspector; its Start and Update have no code.
 */
using UnityEngine;

public class switchContainer : MonoBehaviour {

	public string[] cont;
	public string[] iphoneCont;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
