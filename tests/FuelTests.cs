/*
 * Checks the fuel rules on a scene built through Scene. Each test rebuilds the fuel manager, the
 * top bar and the push handler, then runs one frame to start them. Time away is faked by writing a
 * past gameCloseTime and then replaying the pause, quit and start messages. The expected values
 * follow a refill of 1/600 of the tank per second of scaled time, a tank shown as 100 units, and a
 * use of 0.1 per level.
 */
using System;
using UnityEngine;
using Xunit;

public class FuelTests {

	TextMesh topBar;

	// A scene with the fuel manager, the top bar and the push service, started from a new stored fuel
	// value, or from what the last run stored.
	void Start (float? storedFuel, RuntimePlatform platform = RuntimePlatform.Android)
	{
		Scene.New ();
		Application.platform = platform;
		// Wiping first drops any stored close time, so no time away is added at start, while null
		// keeps everything the last run stored.
		if (storedFuel.HasValue) {
			PlayerPrefs.DeleteAll ();
			PreferenceManager.setFuelValue (storedFuel.Value);
		}
		Scene.Add<FuelManager> ("FuelManager");
		Scene.Add<FuelPushServiceHandler> ("FuelPushServiceHandler", "FuelServiceManager");
		topBar = Scene.Add<TextMesh> ("TopBar");
		topBar.gameObject.AddComponent<TopBarScript> ();
		// One frame, so Start runs on each behaviour.
		PlayerLoop.Run (1 / 30f);
	}

	static void CloseAppSecondsAgo (double seconds)
	{
		// Written in the ToBinary form that PreferenceManager.getGameCloseTime parses.
		PlayerPrefs.SetString ("gameCloseTime", DateTime.Now.AddSeconds (-seconds).ToBinary ().ToString ());
	}

	[Fact]
	public void FuelRefillsWithTime ()
	{
		Start (0f);
		PlayerLoop.Run (60.5f);
		// From empty, 60.5 s gives 60.5/600, about 0.101, shown truncated as 10/100, with 600 -
		// 60.5 = 539.5 s left.
		Assert.Equal (60.5f / 600, FuelManager.FuelPercentage, 3);
		Assert.Equal (FuelManager.FuelPercentage, PreferenceManager.getFuelValue ());
		Assert.Equal ("10/100", topBar.text);
		Assert.Equal (539.5f, FuelManager.RemainingSeconds, 1);
		Assert.Equal (FuelManager.RemainingSeconds, Constant.timeToNotify);
	}

	[Fact]
	public void FuelIsSavedOnPauseAndQuitAndRestoredWithTheTimeAway ()
	{
		Start (0.5f);
		Assert.Equal (0.5f, FuelManager.FuelPercentage, 3);
		PlayerLoop.Send ("OnApplicationPause", true);
		Assert.Equal (FuelManager.FuelPercentage, PreferenceManager.getFuelValue ());
		Assert.InRange ((DateTime.Now - PreferenceManager.getGameCloseTime ()).TotalSeconds, 0, 5);
		CloseAppSecondsAgo (120);
		PlayerLoop.Send ("OnApplicationPause", false);
		// 0.5 plus 120 s at 1/600 per second gives 0.7.
		Assert.Equal (0.7f, FuelManager.FuelPercentage, 3);
		PlayerLoop.Run (1);
		PlayerLoop.Send ("OnApplicationQuit");
		float quitFuel = PreferenceManager.getFuelValue ();
		Assert.Equal (FuelManager.FuelPercentage, quitFuel);

		CloseAppSecondsAgo (60);
		Start (null);
		// The new scene adds the 60 s away: 60/600 = 0.1.
		Assert.Equal (quitFuel + 0.1f, FuelManager.FuelPercentage, 3);
	}

	[Fact]
	public void FillAndUseFuel ()
	{
		Start (0.5f);
		FuelManager.UseFuel ();
		Assert.Equal (0.4f, PreferenceManager.getFuelValue (), 3);
		// Back in the fuel scene after an earlier pause: its new manager must not add that time again.
		CloseAppSecondsAgo (60);
		Scene.Add<FuelManager> ("FuelManager");
		PlayerLoop.Run (1);
		// Only the 1 s of frames is added, not the 60 s since the stored close time.
		Assert.Equal (0.4f + 1 / 600f, FuelManager.FuelPercentage, 3);
		FuelManager.FillFuel ();
		Assert.Equal (1f, PreferenceManager.getFuelValue ());
		Assert.Equal (1f, FuelManager.FuelPercentage);
	}

	[Fact]
	public void PushServiceIsStoppedAtStartAndToldTheTimeToFillAtQuit ()
	{
		Start (0.75f);
		Assert.Contains (".StopService()", Scene.Log.ToString ());
		PlayerLoop.Send ("OnApplicationQuit");
		// The remaining seconds are truncated to whole seconds and sent in milliseconds.
		Assert.Contains (".appExit(" + (int)FuelManager.RemainingSeconds * 1000 + ", 86400, , , )", Scene.Log.ToString ());
	}

	[Theory]
	[InlineData (0f)]
	[InlineData (-1000f)]
	public void NoTimeToFillIsSentAsMinus2000Seconds (float timeToNotify)
	{
		Start (1f);
		Constant.timeToNotify = timeToNotify;
		PlayerLoop.Send ("OnApplicationQuit");
		Assert.Contains (".appExit(-2000000, 86400", Scene.Log.ToString ());
	}

	[Fact]
	public void ANewPlayersTankIsFullAndStaysFull ()
	{
		PlayerPrefs.DeleteAll ();
		Start (null, RuntimePlatform.WindowsEditor);
		PlayerLoop.Run (5);
		Assert.Equal (1f, FuelManager.FuelPercentage);
		Assert.Equal (0f, FuelManager.RemainingSeconds);
	}

	[Fact]
	public void TimeAwayIsClampedAtFullAndNoCloseTimeAddsNone ()
	{
		Start (0.5f);
		// A day away would add 144 tanks, but the value stops at full.
		CloseAppSecondsAgo (86400);
		PlayerLoop.Send ("OnApplicationPause", false);
		Assert.Equal (1f, FuelManager.FuelPercentage);
		PlayerPrefs.DeleteAll ();
		PreferenceManager.setFuelValue (0.5f);
		// With no close time stored, nothing is added.
		PlayerLoop.Send ("OnApplicationPause", false);
		Assert.Equal (0.5f, FuelManager.FuelPercentage);
	}

	[Fact]
	public void UsingFuelClampsAtEmptyAndPlayNeedsMoreThanOneLevel ()
	{
		Start (0.05f);
		FuelManager.UseFuel ();
		Assert.Equal (0f, FuelManager.FuelPercentage);
		PreferenceManager.setFuelValue (0.1f);
		PlayerLoop.Send ("OnApplicationPause", false);
		Assert.False (FuelManager.HasEnoughFuelToPlay ());
		// 0.1 is not enough, but one more frame, adding 1/18000 of the tank, is.
		PlayerLoop.Run (1 / 30f);
		Assert.True (FuelManager.HasEnoughFuelToPlay ());
	}
}
