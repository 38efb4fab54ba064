/*
 * Every 0.04 seconds, sets the material's alpha to a random value within 0.02 of its starting
 * alpha. The starting RGB is kept, and this repeats while the application is playing.
 */
using UnityEngine;
using System.Collections;

public class lightFlicker : MonoBehaviour {
	
	public Material lightMat;
	private Color activeColor;
	public Color startColor;
	
	void Start () {
		activeColor = lightMat.color;
		startColor = lightMat.color;
		StartCoroutine(flicker());
	}
	
	private IEnumerator flicker() {
        while (Application.isPlaying) {
            yield return new WaitForSeconds(0.04f);
			activeColor.a = Random.Range (startColor.a - 0.02f, startColor.a + 0.02f);
            lightMat.color = activeColor;
        }
    }
}
