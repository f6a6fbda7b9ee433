/*
 * Builds the level scene by hand, one GameObject per component, setting the fields a scene would
 * hold, then drives it through PlayerLoop. Run advances scaled time in frames of 1/30 s, and Send
 * delivers a message to every active behaviour. The scripts share state through static classes and
 * PlayerPrefs, which is how the fuel carries over to the next run.
 */
using System;
using UnityEngine;

// Plays the level scene and the player: builds what the scene holds, runs its frames, starts the
// level, kills the enemies, and quits. Run it twice to see the fuel kept between runs.
class Program {

	/// <summary>
	/// Tags are set before any frame runs, so tag searches made in Start already see them.
	/// </summary>
	static T Add<T> (string name, string tag = "Untagged") where T : Component, new ()
	{
		GameObject gameObject = new GameObject (name);
		gameObject.tag = tag;
		return gameObject.AddComponent<T> ();
	}

	static void Main ()
	{
		Add<FuelManager> ("FuelManager");
		Add<FuelPushServiceHandler> ("FuelPushServiceHandler", "FuelServiceManager");
		TextMesh topBar = Add<TextMesh> ("TopBar");
		// TopBarScript finds its TextMesh with GetComponent, so both must sit on one GameObject.
		topBar.gameObject.AddComponent<TopBarScript> ();
		HUDScript hud = Add<HUDScript> ("HUD");
		hud.zombieCount = hud.gameObject.AddComponent<TextMesh> ();
		hud.levelCompletePanel = new GameObject ("LevelCompletePanel");
		hud.levelCompletePanel.SetActive (false);
		GameplayScript gameplay = Add<GameplayScript> ("Gameplay");
		gameplay.hud = hud;
		gameplay.hummingMissileCount = Add<TextMesh> ("HummingMissileCount");
		gameplay.enemyContainer = new GameObject ("Enemies");
		for (int i = 1; i <= 3; i++) {
			// Parenting puts each enemy among the container's children, which the kill loop below
			// walks.
			Add<Enemy> ("Enemy" + i, "enemy").transform.parent = gameplay.enemyContainer.transform;
		}
		tk2dSprite[] sprites = { Add<tk2dSprite> ("Wall", "ConcreteWall"), Add<tk2dSprite> ("Mirror", "ReflectingWall"),
			Add<tk2dSprite> ("StreetLight", "ReflectingWall"), Add<tk2dSprite> ("leftDoor", "ButtonWallDoor"), Add<tk2dSprite> ("rightDoor", "ButtonWallDoor") };
		GamePlaySoundManager sounds = Add<GamePlaySoundManager> ("Sounds");
		sounds.pianoSounds = new AudioSource[14];
		for (int i = 0; i < 14; i++) {
			sounds.pianoSounds [i] = Add<AudioSource> ("Piano" + i);
		}

		// This is 60 frames, and the first one sends Start to every behaviour.
		PlayerLoop.Run (2);
		Console.WriteLine ("Fuel: " + FuelManager.FuelValue + "/" + FuelManager.FuelValueMax);
		if (!FuelManager.HasEnoughFuelToPlay ()) {
			Console.WriteLine ("Not enough fuel to play");
			// FuelTests check that quit stores the fuel, so quit is sent on this early exit too.
			PlayerLoop.Send ("OnApplicationQuit");
			return;
		}
		FuelManager.UseFuel ();
		sounds.playSound ();
		gameplay.changeGraphics ();
		gameplay.setHummingMissileCount ();
		PlayerLoop.Run (1);
		Console.WriteLine ("Top bar: " + topBar.text + ", HUD: " + hud.zombieCount.text + ", humming missiles: " + gameplay.hummingMissileCount.text);
		foreach (tk2dSprite sprite in sprites) {
			Console.WriteLine (sprite.gameObject.name + " sprite " + sprite.spriteId);
		}
		foreach (Transform enemy in gameplay.enemyContainer.transform) {
			enemy.GetComponent<Enemy> ().isAlive = false;
			gameplay.OnEnemyKilled ();
			Console.WriteLine ("Killed " + enemy.gameObject.name + ", HUD: " + hud.zombieCount.text);
			PlayerLoop.Run (0.5f);
		}
		// LevelTests expect the panel about 2 s after the last kill, so this loop takes a few
		// half-second steps.
		while (!hud.levelCompletePanel.activeSelf) {
			PlayerLoop.Run (0.5f);
		}
		Console.WriteLine ("Level complete panel shown at " + Time.time.ToString ("0.0") + " s, top bar: " + topBar.text);
		PlayerLoop.Send ("OnApplicationQuit");
	}
}
