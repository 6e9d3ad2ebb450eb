/*
 * Plays soundPath through SoundManagerScript once after delay seconds, or, when recursive, again
 * and again at random gaps of 10 to 20 seconds; with awaiting set, Start schedules nothing.
 */
using UnityEngine;

public class StageAmbSounds : MonoBehaviour {
	
	public string soundPath;
	public bool recursive = false;
	public bool awaiting;
	
	public float delay;
	
	// Use this for initialization
	void Start () {		
		if(recursive)
		{
			PlayWithRandomDelay();
		} else if(!awaiting) 
		{
			Invoke("PlaySound", delay);
		} 
	}
	
	public void PlaySound()
	{
		SoundManagerScript.instance.PlayFXSound(soundPath);
		if(recursive)
		{
			PlayWithRandomDelay();
		}
	}
	
	private void PlayWithRandomDelay()
	{
		delay = UnityEngine.Random.Range(10f, 20f);
		Invoke("PlaySound", delay);		
	}
	
	void OnDestroy()
	{
		CancelInvoke("PlaySound");
	}
}
