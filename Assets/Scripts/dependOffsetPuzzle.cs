/*
 * Stores an offset and a factor; only Start resets prevOffset to zero.
 */
using UnityEngine;
public class dependOffsetPuzzle : MonoBehaviour {
	public float prevOffset;
	public float factor = 1;

	void Start() {
		prevOffset = 0;
	}
	
	void LateUpdate() {
	}
}
