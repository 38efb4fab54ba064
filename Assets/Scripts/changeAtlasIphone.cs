/*
 * Moves a sprite onto the sprite container named contName once that container exists and is ready,
 * and keeps the sprite hidden until then. Afterwards it either forces size through the scale or
 * enlarges the sprite by 1.58.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class changeAtlasIphone : MonoBehaviour {
	public OTSprite otThis;
	public Vector2 size;
	public string contName;
	public bool debug;
	void Start() {
		otThis.renderer.enabled = false;
		StartCoroutine(change());
	}
	
	void Awake() {
		this.enabled = true;
	}
	
	IEnumerator resize() {
		// Reapplies the target scale every 0.05 s until it reads back unchanged, then removes this
		// component.
		while(this.transform.localScale != new Vector3(size.x, size.y, this.transform.localScale.z)) {
			this.transform.localScale = new Vector3(size.x, size.y, this.transform.localScale.z);
			yield return new WaitForSeconds(0.05f);
		}
		DestroyImmediate(this);
	}
	
	IEnumerator change() {
		otThis.visible = false;
		while (OT.ContainerByName(contName) == null)
        {
            yield return new WaitForSeconds(0.05f);
        }
        while (!OT.ContainerByName(contName).isReady)
        {
            yield return new WaitForSeconds(0.05f);
        }
		// The position is saved before Reset and restored after it, so the container swap leaves
		// the sprite where it was placed.
		Vector2 pos = otThis.position;
		otThis.spriteContainer = OT.ContainerByName(contName);
		otThis.Reset();
		otThis.position = pos;
		otThis.visible = true;
		otThis.renderer.enabled = true;
		if(size != Vector2.zero) {
			StartCoroutine(resize());
		} else {
			otThis.size *= 1.58f;
		}
		otThis.visible = true;
	}
}
