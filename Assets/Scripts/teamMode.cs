/*
 * A behaviour whose Start and Update have no code.
 */
using UnityEngine;

public class teamMode : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
