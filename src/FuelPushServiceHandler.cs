/*
 * Bridges to an Android Java plugin. On start it calls the plugin's StopService, and on quit it
 * passes the value from FuelManager.getTimeToFill to the plugin's appExit.
 */
using UnityEngine;

public class FuelPushServiceHandler : MonoBehaviour {

	public static AndroidJavaObject fuelPushServiceApi;

	void Start () {
		
		DontDestroyOnLoad(this.gameObject);
		
		
		AndroidJNI.AttachCurrentThread();
		// Finds the handler through the FuelServiceManager tag, so an object with that tag and
		// this component must exist.
		GameObject.FindGameObjectWithTag ("FuelServiceManager").GetComponent<FuelPushServiceHandler>().AppResume();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void AppExit(int timeToNotify){
		// Zero and -1000 both become -2000 before the value is multiplied by 1000. The other
		// arguments are 3600 * 24 = 86400 and three empty strings.
		if (timeToNotify == 0 || timeToNotify == -1000) {
			timeToNotify=-2000;
		}
		Debug.Log ("timeToNotify  * 1000"+Constant.timeToNotify);		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				
				
				using(AndroidJavaClass jclass = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity")){
				
				jclass.CallStatic("appExit",timeToNotify*1000, 3600*24, "", "", "");
				}
			}
		}
		
		
	}
	
	public void AppResume(){
		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject activityContext = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				
				
				using(AndroidJavaClass jclass = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity")){
				
				jclass.CallStatic("StopService");
				}
			}
		}
		
	}
	void OnApplicationQuit() {
		Debug.Log ("in game OnApplicationQuit");
		
		AppExit(FuelManager.getTimeToFill () );
	}
}
