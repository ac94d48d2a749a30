/*
 * Starts the Countly analytics plugin through Unity's Android Java bridge and hands it the current
 * activity, then stops it later; Stop does nothing if Init never ran.
 */
using UnityEngine;

public class Countly{
	static AndroidJavaObject countlyobj;
	
	public static void Init(){
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		countlyobj = new AndroidJavaObject("ly.count.android.api.CountlyPlugin",new object[0]);
		
		countlyobj.Call("DoInit",activity,"http://analytics.example","YOUR_COUNTLY_APP_KEY");
		countlyobj.Call("DoStart");

	}

	public static void Stop(){
		if(countlyobj != null){
			countlyobj.Call("DoStop");
		}
	}
}
