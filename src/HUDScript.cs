using UnityEngine;

public class HUDScript : MonoBehaviour {

	public TextMesh zombieCount;
	// Inactive in the scene until the level is complete.
	public GameObject levelCompletePanel;

	public void setZombieCount ()
	{
		zombieCount.text = "" + Constant.AliveEnemyCount;
	}

	public void showLevelCompletePanel ()
	{
		levelCompletePanel.SetActive (true);
	}
}
