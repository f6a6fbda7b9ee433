using UnityEngine;
using System;

/// <summary>
/// Keeps the player's values in PlayerPrefs.
/// </summary>
public static class PreferenceManager {

	public static float getFuelValue ()
	{
		// A new player starts with a full tank.
		return PlayerPrefs.GetFloat ("fuelValue", 1f);
	}

	public static void setFuelValue (float fuelValue)
	{
		PlayerPrefs.SetFloat ("fuelValue", fuelValue);
	}

	public static void setGameCloseTime ()
	{
		PlayerPrefs.SetString ("gameCloseTime", DateTime.Now.ToBinary ().ToString ());
	}

	public static DateTime getGameCloseTime ()
	{
		// MinValue when no close time is stored.
		string closeTime = PlayerPrefs.GetString ("gameCloseTime", "");
		return closeTime == "" ? DateTime.MinValue : DateTime.FromBinary (long.Parse (closeTime));
	}

	public static void setToTalKilledEnemies (int count)
	{
		PlayerPrefs.SetInt ("totalKilledEnemies", count);
	}

	public static int totalKilledEnemies ()
	{
		return PlayerPrefs.GetInt ("totalKilledEnemies", 0);
	}

	public static int getHunterWeaponCount ()
	{
		return PlayerPrefs.GetInt ("hunterWeaponCount", 0);
	}
}
