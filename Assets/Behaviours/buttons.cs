/*
 * One action button of an actor menu. Show binds an actor and makes the sprite visible. The OT
 * mouse enter and exit callbacks hooked in Start mark the button as hovered and set
 * mainMenu.nowOver, but only while it is shown. Update turns a left click on a hovered, shown
 * button into the switchState call matching its type, then calls mainMenu.hide.
 */
using UnityEngine;

public class buttons : MonoBehaviour {
	
	public enum btnType{
		wait,pass,slapshot,move
	};
	
	public OTSprite otBtn;
	
	public bool over;
	
	Actors curActor;
	
	public btnType type;
	
	bool shown;
	
	public actorMenu mainMenu;
	
	// Use this for initialization
	void Start () {
		otBtn = GetComponent<OTSprite>();
		otBtn.onMouseEnterOT = OnMouseEnterOT;
		otBtn.onMouseExitOT = OnMouseExitOT;
		otBtn.visible = false;
	}
	
	public void hide(){
		shown = false;
		otBtn.visible = false;
		// Clearing the actor makes Update ignore clicks until Show is called again.
		curActor = null;
	}
	
	void OnMouseEnterOT(OTObject ot){
		if(shown){
			over = true;
			mainMenu.nowOver = this;
		}
	}
	
	void OnMouseExitOT(OTObject ot){
		if(shown){
			over = false;
			mainMenu.nowOver = null;
		}
	}
	
	public void Show(Actors actor){
		shown = true;
		otBtn.visible = true;
		curActor = actor;
	}
	
	void Update(){
		if(over == true && shown == true){
			if(curActor != null){
				Debug.Log("Switched");
				if(Input.GetMouseButtonDown(0)){
					switch(type){
					case(btnType.move):
						curActor.switchState(Actors.States.moving);
						break;
					case(btnType.pass):
						curActor.switchState(Actors.States.pass);
						break;
					case(btnType.slapshot):
						curActor.switchState(Actors.States.slapshot);
						break;
					case(btnType.wait):
						curActor.switchState(Actors.States.waiting);
						break;
						}
					mainMenu.hide();
				}
			}
		}
	}
}
