using UnityEngine;

public class TopBarScript : MonoBehaviour {

	public void updateFuelData ()
	{
		// Shows the fuel in whole units, e.g. "75/100".
		GetComponent<TextMesh> ().text = (int)FuelManager.FuelValue + "/" + (int)FuelManager.FuelValueMax;
		// The seconds until the tank is full, handed to the push notification at quit.
		Constant.timeToNotify = FuelManager.RemainingSeconds;
	}
}
