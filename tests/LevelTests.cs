/*
 * Checks GameplayScript with a HUD and three enemies. The constructor runs before each test: it
 * rebuilds the scene and resets the static fields of Constant and the stored prefs, which would
 * otherwise keep values from earlier tests in the same process. It then runs one frame so that
 * Start counts the enemies. Kill clears an enemy's flag before reporting it, the same order
 * Program uses. The level-complete panel is expected 2 s of scaled time after the last enemy goes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests {

	GameplayScript game;
	HUDScript hud;
	List<Enemy> enemies = new List<Enemy> ();

	// A level scene with a HUD and three enemies in the container, started.
	public LevelTests ()
	{
		Scene.New ();
		PlayerPrefs.DeleteAll ();
		// This field is read from PlayerPrefs only when Constant is first used, so it is reset
		// here by hand.
		Constant.totalKilledEnemiesCount = 0;
		Constant.GameplayData = new GameplayData ();
		// Set to paused so that a test can show that Start clears it.
		Constant.isGamePaused = true;
		hud = Scene.Add<HUDScript> ("HUD");
		hud.zombieCount = hud.gameObject.AddComponent<TextMesh> ();
		hud.levelCompletePanel = new GameObject ("LevelCompletePanel");
		hud.levelCompletePanel.SetActive (false);
		game = Scene.Add<GameplayScript> ("Gameplay");
		game.hud = hud;
		game.enemyContainer = new GameObject ("Enemies");
		for (int i = 1; i <= 3; i++) {
			enemies.Add (Scene.Add<Enemy> ("Enemy" + i, "enemy"));
			enemies [i - 1].transform.parent = game.enemyContainer.transform;
		}
		PlayerLoop.Run (1 / 30f);
	}

	void Kill (Enemy enemy)
	{
		enemy.isAlive = false;
		game.OnEnemyKilled ();
	}

	// The panel is still hidden just before the 2 s delay and shows just after it.
	void AssertPanelShowsTwoSecondsLater ()
	{
		// 57 frames, then 6 more, reaching 2.1 s.
		PlayerLoop.Run (1.9f);
		Assert.False (hud.levelCompletePanel.activeSelf);
		PlayerLoop.Run (0.2f);
		Assert.True (hud.levelCompletePanel.activeSelf);
	}

	[Fact]
	public void LevelStartCountsTheEnemies ()
	{
		Assert.Equal (3, Constant.totalEnemies);
		Assert.Equal (3, game.getTotalEnemies ());
		Assert.Equal ("3", hud.zombieCount.text);
		Assert.False (Constant.isGamePaused);
	}

	[Fact]
	public void KillingEveryEnemyCompletesTheLevel ()
	{
		Kill (enemies [0]);
		Assert.Equal ("2", hud.zombieCount.text);
		Kill (enemies [1]);
		Kill (enemies [2]);
		Assert.Equal ("0", hud.zombieCount.text);
		AssertPanelShowsTwoSecondsLater ();
		// The three kills become the stored lifetime total.
		Assert.Equal (3, PreferenceManager.totalKilledEnemies ());
		Assert.Contains ("ReportProgress ACHIEVEMENT_ID_1 100", Scene.Log.ToString ());
	}

	[Theory]
	[InlineData (4, "ACHIEVEMENT_ID_2", "ACHIEVEMENT_ID_1")]
	[InlineData (99, "ACHIEVEMENT_ID_6", "ACHIEVEMENT_ID_5")]
	public void AchievementsFollowTheLifetimeKillBands (int killedBefore, string reported, string notReported)
	{
		Constant.totalKilledEnemiesCount = killedBefore;
		Kill (enemies [0]);
		Assert.Contains (reported, Scene.Log.ToString ());
		Assert.DoesNotContain (notReported, Scene.Log.ToString ());
	}

	[Fact]
	public void DestroyingTanksRecordsTheGameplayDataAndTheLastCompletesTheLevel ()
	{
		Constant.totalBullets = 7;
		Constant.totalScore = 50;
		// Enemy1 is switched off before its report, and the expected snapshot leaves it out.
		enemies [0].gameObject.SetActive (false);
		game.onTankDestroyed ("Enemy1");
		Assert.Equal (1, Constant.GameplayData.EnemiesKilled);
		Assert.Equal (7, Constant.GameplayData.BulletsLeft);
		Assert.Equal (50, Constant.GameplayData.Score);
		Assert.Equal (new[] { "Enemy2", "Enemy3" }, Constant.GameplayData.EnemiesRemainingName);
		game.onTankDestroyed ("Enemy2");
		game.onTankDestroyed ("Enemy3");
		AssertPanelShowsTwoSecondsLater ();
	}

	[Fact]
	public void AFailureDuringTheDelayKeepsThePanelHidden ()
	{
		enemies.ForEach (Kill);
		game.onTankDestroyed ("Enemy1");
		game.onTankDestroyed ("Enemy2");
		game.onTankDestroyed ("Enemy3");
		// A failure during the 2 s delay must cancel the panel.
		game.hasLevelFaild = true;
		PlayerLoop.Run (3);
		Assert.False (hud.levelCompletePanel.activeSelf);
	}

	[Fact]
	public void RestoringSwitchesOffTheEnemiesMissingFromTheSnapshot ()
	{
		// Enemy2 is not named, so it alone is switched off and the list is used up; 3 - 2 then
		// leaves 1 enemy.
		Constant.GameplayData.EnemiesRemainingName.AddRange (new[] { "Enemy1", "Enemy3" });
		game.deactivateEnemies ();
		Assert.True (enemies [0].gameObject.activeSelf);
		Assert.False (enemies [1].gameObject.activeSelf);
		Assert.True (enemies [2].gameObject.activeSelf);
		Assert.Empty (Constant.GameplayData.EnemiesRemainingName);
		game.reduceTotalEnemies (2);
		Assert.Equal (1, game.getTotalEnemies ());
	}

	[Fact]
	public void RetryLoadsTheLevelsScene ()
	{
		Constant.CURRENT_EPISODE = 2;
		Constant.CURRENT_LEVEL = 3;
		game.onRetryPressed ();
		// Episode 2 and level 3 give the scene name ep2lvl3.
		Assert.Equal ("ep2lvl3", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeUntilResumed ()
	{
		Constant.isGamePaused = true;
		enemies.ForEach (Kill);
		// timeScale is expected to be 0, so these frames add no scaled time and the 2 s delay
		// waits for the resume.
		PlayerLoop.Run (5);
		Assert.Equal (0, Time.timeScale);
		Assert.False (hud.levelCompletePanel.activeSelf);
		Constant.isGamePaused = false;
		PlayerLoop.Run (1 / 30f);
		AssertPanelShowsTwoSecondsLater ();
	}

	[Fact]
	public void ChangeGraphicsGivesTheWallsAndDoorsTheirSprites ()
	{
		tk2dSprite concrete = Scene.Add<tk2dSprite> ("Wall", "ConcreteWall");
		tk2dSprite reflecting = Scene.Add<tk2dSprite> ("Mirror", "ReflectingWall");
		tk2dSprite streetLight = Scene.Add<tk2dSprite> ("StreetLight", "ReflectingWall");
		tk2dSprite leftDoor = Scene.Add<tk2dSprite> ("leftDoor", "ButtonWallDoor");
		// Named LeftDoor, which differs from leftDoor only in case, yet it must get the right-door
		// id.
		tk2dSprite rightDoor = Scene.Add<tk2dSprite> ("LeftDoor", "ButtonWallDoor");
		// Tagged like a wall but with no sprite, this object must be passed over.
		Scene.Add<TextMesh> ("WallWithoutSprite", "ConcreteWall");
		game.changeGraphics ();
		Assert.Equal (Constant.ClassSpriteID.getConcreteBlockId (), concrete.spriteId);
		Assert.Equal (Constant.ClassSpriteID.getReflectiveBlockId (), reflecting.spriteId);
		// Though tagged ReflectingWall, StreetLight keeps the default of 0.
		Assert.Equal (0, streetLight.spriteId);
		Assert.Equal (Constant.ClassSpriteID.getLeftDoorIds (), leftDoor.spriteId);
		Assert.Equal (Constant.ClassSpriteID.getRightDoorIds (), rightDoor.spriteId);
	}

	[Fact]
	public void HummingMissileCountShowsTheStoredCount ()
	{
		PlayerPrefs.SetInt ("hunterWeaponCount", 3);
		game.hummingMissileCount = Scene.Add<TextMesh> ("HummingMissileCount");
		game.setHummingMissileCount ();
		Assert.Equal ("x 3", game.hummingMissileCount.text);
	}

	[Fact]
	public void SoundsPlayTheirSourcesOnCue ()
	{
		GamePlaySoundManager sounds = Scene.Add<GamePlaySoundManager> ("Sounds");
		sounds.pianoSounds = new AudioSource[14];
		for (int i = 0; i < 14; i++) {
			sounds.pianoSounds [i] = Scene.Add<AudioSource> ("Piano" + i);
		}
		// Source 0 plays at once and source 1 about 1 s later; the failure cue plays source 13 at
		// once, and the high-score cue plays source 12 only after 2 s.
		sounds.playSound ();
		Assert.True (sounds.pianoSounds [0].isPlaying);
		Assert.False (sounds.pianoSounds [1].isPlaying);
		PlayerLoop.Run (1.1f);
		Assert.True (sounds.pianoSounds [1].isPlaying);
		sounds.playSoundOnFailour ();
		Assert.True (sounds.pianoSounds [13].isPlaying);
		sounds.playSoundOnHighScore ();
		PlayerLoop.Run (1.9f);
		Assert.False (sounds.pianoSounds [12].isPlaying);
		PlayerLoop.Run (0.2f);
		Assert.True (sounds.pianoSounds [12].isPlaying);
	}
}
