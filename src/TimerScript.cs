/*
 * Shows, on a tk2dTextMesh, the time since Start or the last Reset as minutes:seconds. While
 * unpaused, it also adds each frame's time to UserData's current game duration.
 */
using UnityEngine;
using System;

public class TimerScript : MonoBehaviour {
	
	private float	timeStamp;
	[HideInInspector]
	public float	elapsedTime;
	private bool	paused;
	
	private tk2dTextMesh text;
	
	// Use this for initialization
	void Start () {
		text = GetComponent<tk2dTextMesh>();
		
		timeStamp = Time.time;
		elapsedTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if( text != null && !paused )
		{
			// The value is derived from timeStamp, not summed, so Reset simply moves timeStamp
			// forward.
			elapsedTime = Time.time - timeStamp;
			TimeSpan	span = TimeSpan.FromSeconds(elapsedTime);
			string	timestring = string.Format( "{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds );
			text.text = timestring;
			
			// The duration grows only while a text mesh exists and the timer is not paused.
			if ( UserData.instance )
				UserData.instance.CurrentGameDuration += Time.deltaTime;
		}
	}
	
	public void Reset()
	{
		timeStamp = Time.time;
		elapsedTime = 0;
	}
	
	public void OnPauseGame()
	{
		paused = true;
	}
	
	public void OnResumeGame()
	{
		paused = false;
	}
}
