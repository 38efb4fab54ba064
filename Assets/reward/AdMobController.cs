using UnityEngine;

[System.Serializable]
public class AdMobController : MonoBehaviour
{
	//Singleton
	static AdMobController s_Controller = null;
	
	//A java side object(Bridge) to call java methods to interact with the native AdMob SDK
	static AndroidJavaObject jo;

	public void Awake()
	{
		if(s_Controller == null)
		{
			s_Controller = this;
		}

		// Only the first instance becomes s_Controller, but every Awake makes a new Java bridge
		// object and replaces jo.
		jo = new AndroidJavaObject("com.example.admob.AdMob", new object[0]);
	}
}
