/*
 * Runs a level's enemy bookkeeping. It counts enemyContainer's children at start, tracks alive
 * tagged enemies as kills arrive, and shows the level-complete panel after a two-second delay
 * unless the level has failed. Shared state lives in static Constant fields, and kill totals drive
 * achievement unlocks through PreferenceManager. LateUpdate turns Constant.isGamePaused into the
 * time scale each frame. The class can also record which enemies remain, hide the others later,
 * and swap wall and door sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class GameplayScript : MonoBehaviour
{
		private const float LVLCOMPLETE_DELAY = 2f;
		public TextMesh hummingMissileCount;
		public TextMesh totalCoins;
		public TextMesh totalFuel;
		private tk2dSprite Background;
		public GameObject enemyContainer;
		private int totalEnemies;
		public bool isLevelComplete;
		public bool hasLevelFaild;
		public HUDScript hud;

		void Start ()
		{
				updateEnemyCount ();
				// Sets Constant.totalEnemyCount to 30 at every level start.
				Constant.totalEnemyCount = 30;
				Constant.isGamePaused = false;
				calculateEnemiesCount ();
		}
		
		public void updateEnemyCount ()
		{
				int aliveEnemyCount = 0;
				foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
						// Constant.AliveEnemyCount is written only when at least one alive enemy
						// is found, so with none it keeps its previous value.
						if (enemy.GetComponent<Enemy>() != null && enemy.GetComponent<Enemy>().isAlive) {
								aliveEnemyCount++;
								Constant.AliveEnemyCount = aliveEnemyCount;
								hud.setZombieCount ();
						}
				}
		}

		public void onRetryPressed ()
		{
				// Builds the scene name from the episode and level: for example, episode 2, level
				// 5 loads "ep2lvl5".
				Application.LoadLevel ("ep" + Constant.CURRENT_EPISODE + "lvl" + Constant.CURRENT_LEVEL);
		}

		public void onTankDestroyed (string objectName)
		{
				// Counts down from the child count set in calculateEnemiesCount. Reaching exactly
				// zero schedules onLevelComplete by name after the delay.
				totalEnemies--;
	
				setGameplayData ();
				if (totalEnemies == 0) {
						Debug.LogError ("LevelCOmplere");
						isLevelComplete = true;	
						Invoke ("onLevelComplete", LVLCOMPLETE_DELAY);
				}
		}
    
		
		public void OnEnemyKilled ()
		{
				
				int aliveEnemyCount = 0;
				Constant.totalKilledEnemiesCount++;
				foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
						if (enemy.GetComponent<Enemy>() != null && enemy.GetComponent<Enemy>().isAlive) {
								aliveEnemyCount++;
								Debug.Log (aliveEnemyCount);
								Constant.AliveEnemyCount = aliveEnemyCount;
								hud.setZombieCount ();
						}
				}
				
				// isLevelComplete stops a later kill at zero from starting the dialog a second
				// time.
				if (aliveEnemyCount == 0 && !isLevelComplete) {
						
						isLevelComplete = true;
						Constant.AliveEnemyCount = 0;
						hud.setZombieCount ();
						StartCoroutine(showLevelCompleteDialog());
				}
				showAchievements();
		}

		void showAchievements(){
			PreferenceManager.setToTalKilledEnemies(Constant.totalKilledEnemiesCount);
			// The first five tiers are ranges, so one call unlocks only the tier the total falls
			// in; 12 kills unlocks only ID_3. From 100 up, tiers stack, so 300 kills unlocks ID_6
			// and ID_7.
			if (PreferenceManager.totalKilledEnemies() >= 1 && PreferenceManager.totalKilledEnemies() < 5) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_1");
			}
			if (PreferenceManager.totalKilledEnemies() >= 5 && PreferenceManager.totalKilledEnemies() < 10) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_2");
			}
			if (PreferenceManager.totalKilledEnemies() >= 10 && PreferenceManager.totalKilledEnemies() < 20) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_3");
			}
			if (PreferenceManager.totalKilledEnemies() >= 20 && PreferenceManager.totalKilledEnemies() < 50) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_4");
			}
			if (PreferenceManager.totalKilledEnemies() >= 50 && PreferenceManager.totalKilledEnemies() < 100) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_5");
			}
			if (PreferenceManager.totalKilledEnemies() >= 100) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_6");
			}
			if (PreferenceManager.totalKilledEnemies() >= 250) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_7");
			}
			if (PreferenceManager.totalKilledEnemies() >= 500) {
				AchievementController.UnlockAchievement("ACHIEVEMENT_ID_8");
			}
			
		}
		
		private IEnumerator showLevelCompleteDialog ()
		{
			yield return new WaitForSeconds(LVLCOMPLETE_DELAY);
			onLevelComplete ();
		}

		void onLevelComplete ()
		{
			// A failure flagged during the delay suppresses the completion panel.
			if (!hasLevelFaild) {
				hud.showLevelCompletePanel ();
			}
		}

		public void setGameplayData ()
		{
				// Kills are derived from the start count: 8 enemies with 3 left gives 5.
				Constant.GameplayData.EnemiesKilled = (Constant.totalEnemies - totalEnemies);
				Constant.GameplayData.BulletsLeft = Constant.totalBullets;
				Constant.GameplayData.Score = Constant.totalScore;
				getActiveEnemies ();			
		}

		void LateUpdate ()
		{
				// Reapplied every frame, so pausing is done by setting the flag, not by setting
				// Time.timeScale directly.
				Time.timeScale = Constant.isGamePaused ? 0 : 1;
		}

	

		public int getTotalEnemies ()
		{
				return totalEnemies;
		}

		private void calculateEnemiesCount ()
		{
				// Counts only direct children and adds to whatever totalEnemies already holds.
				foreach (Transform enemy in enemyContainer.transform) {
						totalEnemies++;
				}
				Constant.totalEnemies = totalEnemies;
		}

		private void OnDestroy ()
		{
				
		}

		public void reduceTotalEnemies (int count)
		{
				totalEnemies = totalEnemies - count;
		}

		public void getActiveEnemies ()
		{
				Constant.GameplayData.EnemiesRemainingName.Clear ();
				foreach (Transform enemyTransform in enemyContainer.transform) {
						if (enemyTransform.gameObject.activeSelf) {
								// Records the names of active children, which deactivateEnemies
								// later matches against.
								Constant.GameplayData.EnemiesRemainingName.Add (enemyTransform.gameObject.name);
						}
				}
		}

		public void deactivateEnemies ()
		{
				foreach (Transform enemyTransform in enemyContainer.transform) {
						// Hides every child whose name was not recorded. An empty list hides all
						// children, and children that share a recorded name all stay visible. The
						// list is cleared afterwards, so a second call hides everything.
						if (!Constant.GameplayData.EnemiesRemainingName.Contains (enemyTransform.gameObject.name)) {
								enemyTransform.gameObject.SetActive (false);
						}
				}
				Constant.GameplayData.EnemiesRemainingName.Clear ();
		}
		
		public void changeGraphics ()
		{
				GameObject[] ConcreteWalls = GameObject.FindGameObjectsWithTag ("ConcreteWall");
				GameObject[] reflectingWalls = GameObject.FindGameObjectsWithTag ("ReflectingWall");
				GameObject[] wallPieces = GameObject.FindGameObjectsWithTag ("WoodenMovePieces");
				GameObject[] magneticDoors = GameObject.FindGameObjectsWithTag ("ButtonWallDoor");
				foreach (GameObject wall in ConcreteWalls) {
						tk2dSprite sprite = wall.GetComponent<tk2dSprite> ();
						if (sprite) {
								sprite.spriteId = Constant.ClassSpriteID.getConcreteBlockId ();
						}
				}
				foreach (GameObject obj in reflectingWalls) {
						// The object named StreetLight keeps its sprite even though it carries the
						// reflecting-wall tag.
						if (!obj.name.Equals ("StreetLight")) {
								tk2dSprite sprite = obj.GetComponent<tk2dSprite> ();
								if (sprite) {
										sprite.spriteId = Constant.ClassSpriteID.getReflectiveBlockId ();
								}
						}
				}
				foreach (GameObject door in magneticDoors) {
						tk2dSprite sprite = door.GetComponent<tk2dSprite> ();
						if (sprite) {
								// The match on "left" is case-sensitive, and any other door name
								// gets the right-door ID.
								sprite.spriteId = door.name.Contains ("left") ? Constant.ClassSpriteID.getLeftDoorIds () : Constant.ClassSpriteID.getRightDoorIds ();
						}
				}
		}
		public void setHummingMissileCount(){
			// Shows the count with an "x " prefix, for example "x 3".
			hummingMissileCount.text="x "+PreferenceManager.getHunterWeaponCount();
		}
}
