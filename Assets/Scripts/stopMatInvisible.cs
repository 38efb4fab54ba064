/*
 * Puts the object at x -5000 while the material's alpha is zero, and at x 0 once alpha is above
 * zero.
 */
using UnityEngine;

public class stopMatInvisible : MonoBehaviour {

	public Material mat;

	void Start () {
	}
	
	void Update () {
		if (mat.color.a == 0)
		{
			transform.position = new Vector3(-5000, 0, -2000);
		}
		if (mat.color.a > 0)
		{
			transform.position = new Vector3(0, 0, -2000);
		}
	}
}
