/*
 * Plays piano clips by fixed index from pianoSounds, so the array needs at least 14 entries for
 * the failure sound to play.
 */
using UnityEngine;
using System.Collections;

public class GamePlaySoundManager : MonoBehaviour
{

	public AudioSource[] pianoSounds;

		void Start ()
		{
		}
	
		void Update ()
		{
				
		}

	public void playSound ()
	{
		StartCoroutine (playSounds ());
	}

	private IEnumerator playSounds ()
	{
		pianoSounds [0].Play ();
		yield return new WaitForSeconds (1);		
		pianoSounds [1].Play ();
		yield return new WaitForSeconds (0.3f);		
	}
	
	public void playSoundOnFailour ()
	{
		pianoSounds[13].Play();
	}
	
	public void playSoundOnHighScore ()
	{
		// Called by method name after 2 seconds, so renaming playSoundOnHighScoreAfterDelay breaks
		// this call without a compile error.
		Invoke ("playSoundOnHighScoreAfterDelay", 2);
	}
	
	public void playSoundOnHighScoreAfterDelay ()
	{
		pianoSounds[12].Play();
	}
}
