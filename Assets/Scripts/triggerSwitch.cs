using UnityEngine;

public class triggerSwitch : MonoBehaviour {

	public bool On;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

		void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Actor") {
						On = true;
				}
				}

		/// <summary>
		/// Any Actor leaving clears On, even while another Actor remains inside.
		/// </summary>
		void OnTriggerExit(Collider c){
		if (c.gameObject.tag == "Actor") {
				On = false;
		}
		}
}
