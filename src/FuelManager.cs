/*
 * Tracks a refilling fuel gauge as a fraction from 0 to 1. The fraction grows with elapsed seconds
 * up to maxSecToRefillFuel and is mirrored to PreferenceManager. The static accessors read one
 * persistent instance, which Start sets. Pausing or quitting saves the fraction and a close time,
 * and resuming rebuilds the seconds from both, so fuel keeps refilling while the app is away.
 */
using UnityEngine;
using System;


public class FuelManager : MonoBehaviour {
	
	private static FuelManager instance;
	public static float FuelValue{
		get{
			// Scales the fraction to fuel units: with maxFuel 100, a fraction of 0.5 gives 50.
			return fuelValue*instance.maxFuel;
		}
	}
	public static float FuelValueMax{
		get{
			return instance.maxFuel;
		}
	}
	private static float fuelValue;
	private static float fuelValuePreviousSession;
	
	public static float FuelPercentage{
		get{
			return fuelValue;
		}
	}
	
	public static float RemainingSeconds{
		get{
			// Seconds left until full: at fraction 0.5 with 600 seconds to refill, (1 - 0.5) * 600
			// = 300.
			return (1-fuelValue)*instance.maxSecToRefillFuel;
		}
	}
	public float secondsPlayed;
	public float maxSecToRefillFuel = 600f;
	public float maxFuel			= 100f;
	public float fuelPerLevel		= 10f;
	private static float TimerPerOneFuel=60f;

	void Awake ()
	{
	}

	void Start ()
	{
		// Back in this scene, the manager kept from before goes on; the scene's new copy goes.
		if(instance && instance != this) {
			Destroy (this.gameObject);
			return;
		}
		instance=this;
		DontDestroyOnLoad (this.gameObject);
		if(Application.platform == RuntimePlatform.Android) {
			print ("Hook for android");
			// Runs the resume path at launch, so time passed since the saved close time is
			// credited before the first frame.
			this.OnApplicationPause (false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		secondsPlayed += Time.deltaTime;
		if(secondsPlayed > maxSecToRefillFuel){
			secondsPlayed=maxSecToRefillFuel;
		}
		if(PreferenceManager.getFuelValue ()==1.0f)
		{
			secondsPlayed=maxSecToRefillFuel;
		}
		fuelValue = secondsPlayed/maxSecToRefillFuel;
		
		
		// Saves and refreshes the top bar only while the stored fraction is in [0, 1) and a TopBar
		// object exists; once the stored value reads exactly 1, these writes stop until another
		// call stores a lower value.
		if ((secondsPlayed <= maxSecToRefillFuel) && PreferenceManager.getFuelValue () < 1.0f && PreferenceManager.getFuelValue () >= 0.0f &&  GameObject.Find ("TopBar") != null) {
			PreferenceManager.setFuelValue (fuelValue); 
			GameObject.Find ("TopBar").GetComponent<TopBarScript>().updateFuelData();
		}
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus ) {
			PreferenceManager.setGameCloseTime ();
			PreferenceManager.setFuelValue (fuelValue);
		} 
		else {
			print ("OnApplicationResume");
			fuelValuePreviousSession=PreferenceManager.getFuelValue ();
			secondsPlayed=(maxSecToRefillFuel*fuelValuePreviousSession);
			DateTime prevSessionTime=PreferenceManager.getGameCloseTime ();
			if(prevSessionTime!=DateTime.MinValue)
			{
				// Adds wall-clock time away: a stored fraction of 0.2 gives 120 seconds, and 200
				// seconds away makes 320, which is under the 600 cap and gives a fraction of about
				// 0.53.
				secondsPlayed +=(float)(DateTime.Now-prevSessionTime).TotalSeconds;
			}
			if(secondsPlayed > maxSecToRefillFuel){
				secondsPlayed=maxSecToRefillFuel;
			}
			fuelValue = secondsPlayed/maxSecToRefillFuel;

		}
	}

	private void FillFuelLocal ()
	{
		secondsPlayed=maxSecToRefillFuel;
		fuelValue = secondsPlayed/maxSecToRefillFuel;
		PreferenceManager.setFuelValue (fuelValue);
	}
	
	public static void FillFuel() 
	{
		instance.FillFuelLocal ();
	}
	
	private void UseFuelLocal ()
	{
		// With fuelPerLevel 10 and maxFuel 100, each use removes 0.1, so 0.5 becomes 0.4 and
		// secondsPlayed is reset to 240 for Update to continue from.
		fuelValue -= (fuelPerLevel/maxFuel);
		if(fuelValue < 0f) {
			fuelValue = 0f;
		}
		secondsPlayed =(maxSecToRefillFuel * fuelValue);
		PreferenceManager.setFuelValue (fuelValue);
	}
	
	
	public static void UseFuel() 
	{
		instance.UseFuelLocal ();
	}
	public static bool HasEnoughFuelToPlay(){
		// Needs strictly more units than one level costs, so exactly 10 of 100 is not enough.
		if(FuelValue > instance.fuelPerLevel) {
			return true;
		}
		return false;
	}
	
	void OnApplicationQuit() {
		PreferenceManager.setGameCloseTime ();
		PreferenceManager.setFuelValue (fuelValue);
	}
	public static int getTimeToFill ()
	{
		return (int)(Constant.timeToNotify);
	}
}
