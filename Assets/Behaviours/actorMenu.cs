/*
 * Holds an actor's menu buttons; hide clears the hovered button and hides each one.
 */
using UnityEngine;

public class actorMenu : MonoBehaviour {
	
	public buttons[] btns;
	
	public buttons nowOver;
	
	public void hide(){
		nowOver = null;
		foreach(buttons btn in btns){
			btn.hide();
		}
	}
}
