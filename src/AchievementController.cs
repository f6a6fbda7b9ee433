using UnityEngine;

public static class AchievementController {

	public static void UnlockAchievement (string id)
	{
		// Reports the achievement complete (100%) to the game service.
		Social.ReportProgress (id, 100, success => {});
	}
}
