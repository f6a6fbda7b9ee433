using System.Collections.Generic;

public static class Constant {
	public static int CURRENT_EPISODE = 1;
	public static int CURRENT_LEVEL = 1;
	public static bool isGamePaused;
	public static int totalEnemyCount;
	public static int AliveEnemyCount;
	public static int totalEnemies;
	public static int totalBullets;
	public static int totalScore;
	// Starts from the stored lifetime total, so kills carry over between runs.
	public static int totalKilledEnemiesCount = PreferenceManager.totalKilledEnemies ();
	// -1000 until the top bar first sets it.
	public static float timeToNotify = -1000;
	public static GameplayData GameplayData = new GameplayData ();
	public static ClassSpriteID ClassSpriteID = new ClassSpriteID ();
}

public class GameplayData {
	public int EnemiesKilled;
	public int BulletsLeft;
	public int Score;
	public List<string> EnemiesRemainingName = new List<string> ();
}

/// <summary>
/// Sprite ids of the level's blocks and doors; placeholders, as the sprite collection is art that is
/// not in this repo.
/// </summary>
public class ClassSpriteID {

	public int getConcreteBlockId ()
	{
		return 1;
	}

	public int getReflectiveBlockId ()
	{
		return 2;
	}

	public int getLeftDoorIds ()
	{
		return 3;
	}

	public int getRightDoorIds ()
	{
		return 4;
	}
}
