/*
 * Loads a scene asynchronously, with activation held back while the load runs. Update then lets
 * the scene activate once an operation exists and more than minDelay unscaled seconds have passed
 * since the component began. It also destroys the loader's own GameObject at that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsyncLoaderScript : MonoBehaviour {
	
	private AsyncOperation async;
	private float elapsedTime;
	private bool activated;
	private float minDelay = 0.5f;
	
	// Update is called once per frame
	void Update () {
		
		// Unscaled time keeps the delay running even when timeScale is zero.
		elapsedTime += Time.unscaledDeltaTime;
		 
	 	if(async != null && elapsedTime > minDelay && activated == false)
		{
			activated = true;
			async.allowSceneActivation = true;
			Destroy(this.gameObject);
		}
	}
	
	public void LoadLevelAsync(string levelName)
	{
		StartCoroutine("StartLoading", levelName);
	}
	
	public void LoadLevelAdditiveAsync(string levelName)
	{
		StartCoroutine("StartLoadingAdditive", levelName);
	}
	
	private IEnumerator StartLoading(string levelName)
	{
		async = Application.LoadLevelAsync(levelName);
		async.allowSceneActivation = false;
		
		// While allowSceneActivation is false, Unity stops progress at 0.9, so this loop waits out
		// the load without switching scenes.
		while (async.progress < 0.9f)
		{
			print("Async progress:" + async.progress);
			yield return null;
		}
		
		yield return async;
		Debug.Log("Loading complete");
	}
	
	private IEnumerator StartLoadingAdditive(string levelName)
	{
		async = Application.LoadLevelAdditiveAsync(levelName);
		async.allowSceneActivation = false;
		
		while (async.progress < 0.9f)
		{
			print("Async progress:" + async.progress);
			yield return null;
		}
		
		yield return async;
	}
}
