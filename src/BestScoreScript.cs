/*
 * Runs the best-score screen. Start reads the high score and a balloon count from UserData and
 * picks a singular or plural label. It precomputes random start and end points, spawns one balloon
 * every 8 seconds, and starts the counter. Update moves each balloon along a smoothstep path and
 * shrinks it. The counter added in Awake names this script as Receiver, so its SendMessage calls
 * land on the two private AnimatedCounterScript methods, which set the number label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BestScoreScript : MonoBehaviour {
	public tk2dTextMesh KiwiNumLabel;	
	public tk2dTextMesh kiwiLabel;
	public int Score;
	
	public float AnimationDurationMin = 2.0f;
	public float AnimationDurationMax = 10.0f;
	
	public Transform StartPoint;
	public Transform EndPoint;
	private Vector2[] StartPoints;
	private Vector2[] EndPoints;

	private float[] Velocities; // store velocity for each balloon
	private float[] StartTimes; // store each balloon's start time

	private List<GameObject> Balloons = new List<GameObject>();
	private int balloonCount;
	private float elapsedTime;

	AnimatedCounterScript counterScript;
	private Animation anim;

	private float smoothTime = 30;

	private GameObject balloonPrefab;


	
	private void Awake()
	{
		// This is added in Awake so it exists before Start calls StartCountingFromToIn.
		counterScript = gameObject.AddComponent<AnimatedCounterScript>();
		counterScript.Receiver = this;
		anim = KiwiNumLabel.GetComponent<Animation>();

		balloonPrefab = (GameObject)Resources.Load("BalloonBestScore");
	}
	
	private void Start()
	{
		if(SoundManagerScript.instance){
			SoundManagerScript.instance.SetAmbiantOn(false);
			SoundManagerScript.instance.PlayBestScore();
		}
	
		if(UserData.instance){
			// Use score from user data instead
			Score = UserData.instance.HighScore;
			// Use balloon ocunt based on level
			balloonCount = UserData.instance.PlayingLevel-1;
		}
	
		// Scores of 0 and 1 both use the singular label.
		if(Score>1){
			kiwiLabel.text =  i18n.I18n.__("kiwi_captured_many");
		}else{
			kiwiLabel.text =  i18n.I18n.__("kiwi_captured_one");
		}

		// Generate start/end points
		StartPoints = new Vector2[balloonCount];
		EndPoints = new Vector2[balloonCount];
		Velocities = new float[balloonCount];
		StartTimes = new float[balloonCount];
		for(int i=0; i<balloonCount; ++i)
		{
			// The first balloon starts 5 units right of the start point; every start y varies by
			// up to 3 units.
			var start = new Vector2( i==0 ? StartPoint.position.x+5 : StartPoint.position.x, StartPoint.position.y + UnityEngine.Random.Range(-3f,3f) );
			var end = new Vector2( EndPoint.position.x + UnityEngine.Random.Range(-1.5f,1.5f), EndPoint.position.y + UnityEngine.Random.Range(-1f,1f));
			StartPoints[i] = start;
			EndPoints[i] = end;
			Velocities[i] = 0f;
		}

		StartCoroutine( AddBalloons() );


		counterScript.StartCountingFromToIn(0, Score, 1.5f);
		
	}

	private void OnDestroy(){
		if(SoundManagerScript.instance){
			SoundManagerScript.instance.StopEndScreenTheme();
		}
	}

	private IEnumerator AddBalloons()
	{
		for(int i=0; i < balloonCount; ++i)
		{
			var newBalloon = (GameObject)Instantiate(balloonPrefab);
			// Each later balloon sits 1.5 units nearer in z, and its sorting orders 2i+1 and 2i+2
			// put its kiwis above its own balloon and above every earlier balloon.
			newBalloon.transform.position = new Vector3( StartPoints[i].x, StartPoints[i].y, -5 - i*1.5f );

			var balloon = newBalloon.transform.FindChild("Balloon").GetComponent<tk2dSprite>();
			balloon.SortingOrder = (2*i+1);
			
			var kiwis = newBalloon.transform.FindChild("Kiwis").GetComponent<tk2dSprite>();
			kiwis.SortingOrder = (2*i+2);
			
			Balloons.Add(newBalloon);
		
			// Each balloon's path time counts from its own spawn.
			StartTimes[i] = Time.time;
			
			yield return new WaitForSeconds(8f);
		}
	}

	
	private void Update()
	{
		elapsedTime += Time.deltaTime;

		foreach(var balloon in Balloons)
		{
			// Balloons are added in index order, so a balloon's list position matches its entry in
			// the point and time arrays.
			int i = Balloons.IndexOf(balloon);
			// t reaches 1 after smoothTime (30) seconds; SmoothStep clamps t, so the balloon then
			// stays at its end point at scale 0.08.
			float t = (Time.time - StartTimes[i]) / smoothTime;

			// speed up over time
			float newX = Mathf.SmoothStep(StartPoints[i].x, EndPoints[i].x, t);
			float newY = Mathf.SmoothStep(StartPoints[i].y, EndPoints[i].y, t);

			// scale down over time
			float scale = Mathf.SmoothStep(1f, 0.08f, t);
			
			balloon.transform.position = new Vector3( newX, newY, balloon.transform.position.z );
			balloon.transform.localScale = Vector2.one * scale;
		}
	}


	private void AnimatedCounterScriptCurrentString (int outputValue)
	{
		if( anim != null ) anim.Play();
		KiwiNumLabel.text = outputValue.ToString("0");
	}


	/// <summary>
	/// Receives EndValue, which here is Score.
	/// </summary>
	private void AnimatedCounterScriptDidFinish (int outputValue)
	{
		if( anim != null ) anim.Play();
		KiwiNumLabel.text = outputValue.ToString("0");
	}
	
	public void FacebookShareButtonPressed(){
		FacebookHelper.ShareScore( Score );
	}

	public void HomeButtonPressed()
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu();
		GameObject.Find("GameManager").GetComponent<GameManager>().Home(true);
	}
	
	public void RestartButtonPressed()
	{
		SoundManagerScript.instance.PlayInterfaceClicMenu();
		GameObject.Find("GameManager").GetComponent<GameManager>().RestartGame(true);
	}
}
