/*
 * Central audio service that survives scene loads and is reached through the static instance.
 * Awake builds a SoundFX child holding a pool of AudioSources on an AudioCenter object.
 * PlayFXSound loads clips by resource path, caches them, and plays each one on an idle pooled
 * source, adding a source when all are busy. Music, ambience and recurring game effects get their
 * own named child objects, which the Prepare methods create and load before the matching Play
 * methods use them. Fades run as coroutines, and timed work such as delayed music and random
 * in-game sounds goes through Invoke, so it can be cancelled by method name.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class SoundManagerScript : MonoBehaviour 
{
	
	/// <summary>
	/// Set by the first Awake; other scripts call the manager through it.
	/// </summary>
	public static SoundManagerScript instance;
	private GameObject soundFX;

	private GameObject audioCenterObject;
	/// <summary>
	/// Pool of sources on the AudioCenter object, used by PlayFXSound and searched by StopFXSound;
	/// entries are only ever added.
	/// </summary>
	private List<AudioSource> audioSources;
	
	private const string SOUND_HOME = "MUSIC/Evdevex_Clapas_track";
	private const string SOUND_HOME_CLIP = "Evdevex_Clapas_track";
	
	private const string SOUND_UI = "INTERFACE_Clic_Menu";
	/// <summary>
	/// Clips loaded by PlayFXSound, keyed by the full resource path so each path is loaded from
	/// Resources once.
	/// </summary>
	private Dictionary<string, AudioClip> clips;
	
	/// <summary>
	/// Each array holds every asset LoadAll finds in one Resources folder; the Prepare methods fill
	/// them once, and the play methods pick entries by index.
	/// </summary>
	private UnityEngine.Object[] borderBounceClips;
	private UnityEngine.Object[] wallBounceClips;
	private UnityEngine.Object[] kiwiBounceClips;
	private UnityEngine.Object[] interfaceInGameClips;
	private UnityEngine.Object[] interfaceClicMenuClips;
	private UnityEngine.Object[] interfaceClicHorsEcranRumbleClips;
	private UnityEngine.Object[] clapasAreaClips;
	
	private const string SOUND_AMB_CAMPAIGN = "Stages/AMB_Campagne_";
	private const string SOUND_AMB_DESERT = "Stages/AMB_Desert_";
	private const string SOUND_AMB_SEA = "Stages/AMB_Mer_";
	
	private const string SOUND_OWL = "FX/Decor_Hibou";
	private const string SOUND_JUMP = "FX/Ingame_action_Saut_Kiwi";
	private const string SOUND_STALKER = "FX/Ingame_action_Boule_de_feu";
	private const string SOUND_BIRDIE = "FX/Jingle_Birdy";
	private const string SOUND_PUFF = "FX/Ingame_action_Apparition_kiwi_nacelle_option";
	private const string SOUND_JAUGE = "FX/Jingle_Jauge_down";
	/// <summary>
	/// StopFXSound matches by clip name, not by path, so stopping needs the bare name of the clip
	/// that a path loads.
	/// </summary>
	private const string SOUND_JAUGE_CLIP = "Jingle_Jauge_down";

	private const string SOUND_LOOSE = "JINGLE_Loose/Jingle_Loose_{0}";
	private const string SOUND_WIN = "JINGLE_Win/Jingle_Win_{0}";

	private const string SOUND_GAME_OVER_JINGLE = "MUSIC/Jingle_Game_Over_amb_nuages";
	private const string SOUND_GAME_OVER_AMB_CLIP = "Jingle_Game_Over_amb_nuages";
	private const string SOUND_GAME_OVER_AMB = "MUSIC/Z_Music_Loop_B";

	private const string SOUND_EGG_CRUSHED = "FX/EggCrush";

	/// <summary>
	/// Target volumes handed to the fade coroutines; AMBIANT_VOLUME is replaced by the stage volume
	/// when the ambient source is first created.
	/// </summary>
	private float MUSIC_VOLUME = 1.0f;
	private float AMBIANT_VOLUME = 1.0f;
	
	private AudioSource ASTrench;
	/// <summary>
	/// When true, PlayRandomSource still plays, but at volume 0.
	/// </summary>
	public Boolean sourdineON;
	
	private AudioSource ASKiwiBounce;
	private AudioSource ASBorderBounce;
	private AudioSource ASGameInterface;
	/// <summary>
	/// Set only when ToggleTrenchSound pauses the trench loop, so a later toggle resumes it; Play
	/// and Stop clear it.
	/// </summary>
	private bool trenchPaused;

	/// <summary>
	/// Ids of the in-game random sounds, kept without duplicates; each id becomes the number in an
	/// FX/Ingame_Son_Aleatoire_ path.
	/// </summary>
	private List<int> inGameRandomSounds;

	private void Awake()
	{
		// The first instance survives scene loads. Any later copy destroys its own GameObject and
		// stops there, so it takes none of the first one's objects with it.
		if(instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		} else if(instance != this)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}

		clips = new Dictionary<string, AudioClip>();

		// SoundFX sits under the persistent manager, so it and every source parented to it survive
		// scene loads as well.
		soundFX = GetOrCreateObjectWithName("SoundFX");
		soundFX.transform.parent = this.gameObject.transform;
		
		initAudioSource();
	}
	
	private void initAudioSource()
	{		
		audioCenterObject = new GameObject("AudioCenter");
		audioCenterObject.transform.parent = soundFX.transform;
		
		audioSources = new List<AudioSource>();
		
		// One idle source is ready from the start; PlayFXSound adds more on demand.
		AddAudioSource();
	}

	public void PrepareMainTheme()
	{		
		// The music source is built only when no active object named Music exists, so repeated
		// calls keep the current clip and playback.
		GameObject music = GameObject.Find("Music");
		if(!music)
		{
			music = new GameObject("Music");
			music.transform.parent = this.gameObject.transform;
			AudioSource mainThemeAudio = music.AddComponent<AudioSource>();
			mainThemeAudio.clip = Resources.Load(SOUND_HOME) as AudioClip;
			mainThemeAudio.playOnAwake = false;
			mainThemeAudio.volume = MUSIC_VOLUME;
			mainThemeAudio.loop = true;
		}		
	}
	
	public void PrepareAmbiantSound(int stage)
	{
		string ambSound = String.Empty;
		float volume = 1.0f;

		int soundIndex = 1;
		
		// Random.Range with ints excludes its upper bound: campaign and sea pick 1 to 3, desert
		// picks 1 or 2, and any stage other than 1 or 2 uses the campaign set. For example, stage
		// 1 drawing 2 gives Stages/AMB_Desert_2.
		switch(stage)
		{
		case 0:
		default:
			ambSound = SOUND_AMB_CAMPAIGN;
			volume = 0.8f;
			soundIndex = UnityEngine.Random.Range(1, 4);
			break;
		case 1:
			ambSound = SOUND_AMB_DESERT;
			volume = 0.8f;
			soundIndex = UnityEngine.Random.Range(1, 3);
			break;
		case 2:
			ambSound = SOUND_AMB_SEA;
			volume = 0.8f;
			soundIndex = UnityEngine.Random.Range(1, 4);
			break;
		}
		
		ambSound += soundIndex.ToString("0");
		
		GameObject ambSoundObj = GetOrCreateObjectWithName("AmbiantSound");
		ambSoundObj.transform.parent = this.gameObject.transform;
		
		AudioSource ambAudioSource = ambSoundObj.GetComponent<AudioSource>();
		// Volume and AMBIANT_VOLUME are set only when the source is first added; later calls only
		// swap the clip.
		if(!ambAudioSource)
		{
			ambAudioSource = ambSoundObj.AddComponent<AudioSource>();
			ambAudioSource.volume = volume;
			AMBIANT_VOLUME = volume;
			ambAudioSource.loop = true;
			ambAudioSource.playOnAwake = false;
		}
		
		ambAudioSource.clip = Resources.Load(ambSound) as AudioClip;
	}
	
	public void PrepareInterfaceClicMenu()
	{
		GameObject menuClicObject = GetOrCreateObjectWithName("InterfaceClicMenu");
		menuClicObject.transform.parent = this.soundFX.transform;
		
		GetOrCreateAudioSource(menuClicObject);
		
		if(interfaceClicMenuClips == null)
		{
			interfaceClicMenuClips = Resources.LoadAll(SOUND_UI);
		}
	}
	
	public void SetMusicOnFromStartWithFade(Boolean value = true, Boolean fromStart = false, Boolean fade = true)
	{
		GameObject music = GetOrCreateObjectWithName("Music");
		AudioSource theAudioSource = GetOrCreateAudioSource(music);		
		
		// The clip follows the loaded scene and is reloaded only when the current clip has a
		// different name, so a matching track is not reset.
		if(Application.loadedLevelName == "HomeScreen" && theAudioSource.clip.name != SOUND_HOME_CLIP)
			theAudioSource.clip = Resources.Load(SOUND_HOME) as AudioClip;
		else if(Application.loadedLevelName == "GameOver" && theAudioSource.clip.name != "Z_Music_Loop_B")
			theAudioSource.clip = Resources.Load(SOUND_GAME_OVER_AMB) as AudioClip;
		else if(Application.loadedLevelName == "BestScore" && theAudioSource.clip.name != "Z_Music_Loop_C")
			theAudioSource.clip = Resources.Load("MUSIC/Z_Music_Loop_C") as AudioClip;

		if (fromStart && theAudioSource.time != 0)
		{
			theAudioSource.time = 0;
		}

		// On the first home screen visit the theme starts at 37.5 s with a fade; clearing firstRun
		// limits this to one time.
		if(Application.loadedLevelName == "HomeScreen" && UserData.instance.firstRun)
		{
			UserData.instance.firstRun = false;
			theAudioSource.time = 37.5f;
			fade = true;
		}

		if(fade)
		{
			string animationName;
			if(value)
			{
				animationName = "AudioFadeInToMaxVolume";
			} else 
			{
				animationName = "AudioFadeOutFromMaxVolume";
			}
			
			if(theAudioSource)
			{		
				// The string overload of StartCoroutine passes a single argument, so the source
				// and the target volume travel together in an ArrayList.
				ArrayList array = new ArrayList();
				array.Add(theAudioSource);
				array.Add(MUSIC_VOLUME);
				
				StartCoroutine(animationName, array);
			}

		}
		else 
		{
			if(value)
			{
				if(theAudioSource.volume != MUSIC_VOLUME)
				{
					theAudioSource.volume = MUSIC_VOLUME;
				}
				
				if(!theAudioSource.isPlaying)
				{
					theAudioSource.Play();
				}
				
			} else 
			{
					
				if(theAudioSource.volume != 0.0f)
				{
					theAudioSource.volume = MUSIC_VOLUME;
				}
				
				if(theAudioSource.isPlaying)
					theAudioSource.Pause();
			}
		}
	}

	public void StopInGameRandomSounds()
	{
		CancelInvoke("PlayInGameRandomSound");
		// The list is only created by AddRandomSounds, so it may not be there yet.
		if(inGameRandomSounds != null)
		{
			inGameRandomSounds.Clear();
		}
	}

	public void AddRandomSounds(int[] randomSoundsToAdd)
	{
		if(inGameRandomSounds == null)
		{
			inGameRandomSounds = new List<int>();
		}
		// A null or empty array leaves the list as it is, though the list is still created above.
		if(randomSoundsToAdd != null && randomSoundsToAdd.Length > 0)
		{
			inGameRandomSounds.AddRange(randomSoundsToAdd);
			// Distinct keeps the first occurrence of each id in order, so [3, 5] followed by [5,
			// 7] gives [3, 5, 7].
			inGameRandomSounds = inGameRandomSounds.Distinct().ToList();
		}
	}
	
	public void SetAmbiantOn(Boolean value)
	{
		GameObject sound = GetOrCreateObjectWithName("AmbiantSound");
		AudioSource theAudioSource = GetOrCreateAudioSource(sound);
		
		if(theAudioSource)
		{				
			string animationName;
			if(value)
			{
				animationName = "AudioFadeInToMaxVolume";
				// Random in-game sounds start 5 s after ambience comes on and repeat every
				// Constant.RANDOM_INGAME_SOUNDS_DELAY seconds, until ambience is switched off or
				// StopInGameRandomSounds runs.
				InvokeRepeating("PlayInGameRandomSound", 5, Constant.RANDOM_INGAME_SOUNDS_DELAY);
			}else 
			{
				animationName = "AudioFadeOutFromMaxVolume";
				CancelInvoke("PlayInGameRandomSound");
			}
			
			ArrayList array = new ArrayList();
			array.Add(theAudioSource);
			array.Add(AMBIANT_VOLUME);
			
			StartCoroutine(animationName, array);
		}
	}
	
	private AudioSource AddAudioSource()
	{
		// New sources go on the same AudioCenter object and stay in the pool.
		AudioSource audioSource = audioCenterObject.AddComponent<AudioSource>();
		audioSources.Add(audioSource);
		
		return audioSource;
	}
	
	private IEnumerator AudioFadeInToMaxVolume(ArrayList parameters)
	{		
		AudioSource audioSource = (AudioSource)parameters[0];
		float maxVolume = (float)parameters[1];
		
		float fadeDuration = 0.2f;
		float fadeStep = 0.05f;
		// Each step waits 0.05 / 0.2 / 10 = 0.025 s, so a target of 1.0 takes about 20 steps,
		// roughly half a second.
		float timeStep = fadeStep / fadeDuration / 10;
		
		// The volume is set to silence even when the source is already playing, and playback is
		// started only if the source is not playing.
		audioSource.volume = 0;
		
		if (!audioSource.isPlaying)
		{
			audioSource.Play();
		}
		
		for (float v = 0; v <= maxVolume; v += fadeStep)
		{
			audioSource.volume = Mathf.Clamp(v, 0, maxVolume);
			yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(timeStep));
		}
		
		// Float steps can stop just short of the target, so the exact value is set at the end.
		audioSource.volume = maxVolume;
	}
	
	private IEnumerator AudioFadeOutFromMaxVolume(ArrayList parameters)
	{
		AudioSource audioSource = (AudioSource)parameters[0];
		float maxVolume = (float)parameters[1];
		
		// A source already at volume 0 is left untouched and is not paused.
		if (audioSource.volume > 0) //doesn't wait
		{
			float fadeDuration = 0.3f;
			float fadeStep = 0.05f;
			float timeStep = fadeStep / fadeDuration / 10;
			
			// The ramp runs down from the target volume, not from the current volume; 0.05 / 0.3 /
			// 10 gives about 0.017 s per step.
			for (float v = maxVolume; v >= 0; v -= fadeStep)
			{
				audioSource.volume = v;
				yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(timeStep));
			}
			
			audioSource.volume = 0;
			// Pause keeps the playback position, unlike Stop.
			audioSource.Pause();
		}
	}
	
	public void PrepareInGameSounds()
	{
		// Each source and clip set is created only while its field is unset, so repeated calls
		// reuse what earlier calls built.
		if(ASBorderBounce == null)
		{
			GameObject	borderObj = new GameObject("BorderBounce");
			borderObj.transform.parent = this.soundFX.transform;
			ASBorderBounce = borderObj.AddComponent<AudioSource>();
		}
		
		if(borderBounceClips == null)
		{
			borderBounceClips = UnityEngine.Resources.LoadAll("MVT_Touche_bord");
		}
		
		if(!ASKiwiBounce)
		{
			GameObject kiwiBounceObj = new GameObject("kiwiBounce");
			kiwiBounceObj.transform.parent = this.soundFX.transform;
			ASKiwiBounce = kiwiBounceObj.AddComponent<AudioSource>();
		}
		
		if(kiwiBounceClips == null)
		{
			kiwiBounceClips = UnityEngine.Resources.LoadAll("MVT_Touche_Kiwi");
		}
		
		if(!ASGameInterface)
		{
			GameObject gameInterfaceObj = new GameObject("InterfaceInGame");
			gameInterfaceObj.transform.parent = this.soundFX.transform;
			ASGameInterface = gameInterfaceObj.AddComponent<AudioSource>();
		}
		if(interfaceInGameClips == null)
		{
			interfaceInGameClips = UnityEngine.Resources.LoadAll("INTERFACE_Clic_Ingame");
		}
		
		GameObject kiwiCrushed = GetOrCreateObjectWithName("KiwiCrushed");
		GetOrCreateAudioSource(kiwiCrushed);
		kiwiCrushed.transform.parent = soundFX.transform;
		
		if(interfaceClicHorsEcranRumbleClips == null)
		{
			interfaceClicHorsEcranRumbleClips = UnityEngine.Resources.LoadAll("INTERFACE_Clic_hors_ecran_rumble");
		}
		
		// ClapasAreaSound carries two sources, so PlayClapasArea can layer two clips at once.
		GameObject clapasAreaSound = GameObject.Find("ClapasAreaSound");
		if(!clapasAreaSound)
		{
			clapasAreaSound = new GameObject("ClapasAreaSound");
			clapasAreaSound.AddComponent<AudioSource>();
			clapasAreaSound.AddComponent<AudioSource>();
		}
		
		if(clapasAreaClips == null)
		{
			clapasAreaClips = UnityEngine.Resources.LoadAll("ClapasArea");
		}
		clapasAreaSound.transform.parent = this.soundFX.transform;
		
		if(ASTrench == null)
		{				
			GameObject trenchObj = GetOrCreateObjectWithName("TrenchSound");
			trenchObj.transform.parent = this.soundFX.transform;
			ASTrench = GetOrCreateAudioSource(trenchObj);
			ASTrench.clip = Resources.Load("Trench/Trench") as AudioClip;
		}
	}
	
	public void PlayClapasArea(float volume)
	{
		if(UserData.instance.SoundFXON)
		{				
			GameObject clapasAreaSound = GetOrCreateObjectWithName("ClapasAreaSound");
			
			AudioSource[] audioSources = clapasAreaSound.GetComponents<AudioSource>();
			// If the object has fewer than two sources, two more are added and the list is read
			// again.
			if(audioSources == null || audioSources.Length < 2)
			{
				clapasAreaSound.AddComponent<AudioSource>();
				clapasAreaSound.AddComponent<AudioSource>();
				audioSources = clapasAreaSound.GetComponents<AudioSource>();
			}
			
			// Needs at least two clips loaded from ClapasArea by PrepareInGameSounds.
			audioSources[0].clip = (AudioClip)clapasAreaClips[0];
			audioSources[1].clip = (AudioClip)clapasAreaClips[1];			
			// The second layer's volume is volume * 3, clamped to 0.2..1: 0.1 gives 0.3, 0.5 gives
			// 1.0 and 0.02 gives 0.2.
			audioSources[1].volume = Mathf.Clamp(volume * 3f, 0.2f, 1.0f);
			
			audioSources[0].Play();
			audioSources[1].Play();
		}
	}
	
	public void PlayInterfaceClicMenu(int soundIndex = 0)
	{
		if(UserData.instance.SoundFXON)
		{
			// Range(0, 3) picks one of the first three clips loaded by PrepareInterfaceClicMenu.
			int randomNumber = UnityEngine.Random.Range(0, 3);
			GameObject interfaceClicMenu = GetOrCreateObjectWithName("InterfaceClicMenu");
			AudioSource clicAS = GetOrCreateAudioSource(interfaceClicMenu);
			clicAS.clip = (AudioClip)interfaceClicMenuClips[randomNumber];
			clicAS.Play();			
		}
	}
	
	public void PlayTrenchSound()
	{
		if(UserData.instance.SoundFXON)
		{			
			this.ASTrench.Play();
			this.trenchPaused = false;
		}
	}
	public void ToggleTrenchSound()
	{
		// Only a trench paused here is resumed; a stopped or never started trench stays silent.
		if(ASTrench.isPlaying){
			this.trenchPaused = true;
			ASTrench.Pause();
		}
		else if(trenchPaused)
		{
			PlayTrenchSound();
		}
	}
	public void StopTrenchSound()
	{
		if(UserData.instance.SoundFXON)
		{
			this.ASTrench.Stop();
			this.trenchPaused = false;
		}
	}
	
	public void PlayBorderBounce()
	{
		PlayRandomSource(ASBorderBounce, borderBounceClips, 0.8f);
	}
	
	public void PlayKiwiBounce()
	{
		// The volume is drawn anew between 0.4 and 1.0 for each bounce.
		PlayRandomSource(ASKiwiBounce, kiwiBounceClips, UnityEngine.Random.Range(0.4f, 1.0f));
	}
	
	public void PlayKiwiSleeperBounce()
	{
		if(UserData.instance.SoundFXON)
		{
			// Always the second kiwi bounce clip, at whatever volume the last random bounce left
			// on the source.
			this.ASKiwiBounce.clip = (AudioClip)this.kiwiBounceClips[1];
			this.ASKiwiBounce.Play();
		}
	}

	public void PlayStalkerAlert()
	{
		this.PlayFXSound(SOUND_JUMP, 0, false, false);
	}

	public void PlayStalkerJet()
	{
		this.PlayFXSound(SOUND_STALKER, 0, false, false);
	}

	public void PlayGameSaverJauge()
	{
		// With hasPriority false, no new copy starts if a pooled source checked before the first
		// idle one is already playing this clip.
		this.PlayFXSound(SOUND_JAUGE, 0, false, true);
	}

	public void StopGameSaverJauge()
	{
		this.StopFXSound(SOUND_JAUGE_CLIP);
	}

	public void PlayEggCrushed()
	{
		this.PlayFXSound(SOUND_EGG_CRUSHED, 0.3f);
	}

	public void PlayGameOver()
	{
		this.PlayJingleLoose(1);
		this.PlayEndScreenTheme();
	}

	public void PlayBestScore()
	{
		this.PlayJingleWin(1);
		this.PlayEndScreenTheme();
	}

	private void PlayEndScreenTheme()
	{
		if(UserData.instance.SoundFXON)
		{
			// The game over jingle loops on a pooled source after 0.3 s; the music follows 2 s
			// later through DelayedMusicStart.
			this.PlayFXSound(SOUND_GAME_OVER_JINGLE, 0.3f, true);

			//Music
			GameObject music = GetOrCreateObjectWithName("Music");			
			music.transform.parent = this.gameObject.transform;		
			GetOrCreateAudioSource(music);
			
			Invoke("DelayedMusicStart", 2f);
		}
	}

	public void StopEndScreenTheme()
	{
		if(UserData.instance.SoundFXON)
		{
			CancelInvoke("DelayedMusicStart");
			// SOUND_GAME_OVER_AMB_CLIP is the clip name of the looping jingle started in
			// PlayEndScreenTheme, so this call stops it; cancelling the invoke keeps the music
			// from starting afterwards.
			this.StopFXSound(SOUND_GAME_OVER_AMB_CLIP);
		}
	}

	private void DelayedMusicStart()
	{
		// Restarts from 0 without a fade, with the clip chosen for the current scene.
		this.SetMusicOnFromStartWithFade(true, true, false);
	}
	
	public void PlayInterfaceClicInGame()
	{
		this.PlayRandomSource(this.ASGameInterface, interfaceInGameClips, AMBIANT_VOLUME);
	}
	
	public void PlayOwl()
	{
		this.PlayFXSound(SOUND_OWL, 0, false, true);
	}
	
	public void PlayCrushed()
	{		
		if(UserData.instance.SoundFXON)
		{
			// Range(0, 2) picks the first or second rumble clip; the KiwiCrushed object comes from
			// PrepareInGameSounds.
			int randomNumber = UnityEngine.Random.Range(0, 2);
			GameObject kiwiCrushed = GameObject.Find("KiwiCrushed");
			AudioSource crushedAS = kiwiCrushed.GetComponent<AudioSource>();
			crushedAS.clip = (AudioClip)interfaceClicHorsEcranRumbleClips[randomNumber];
			crushedAS.Play();			
		}
	}
	
	public void PlayJingleLoose(int soundIndex = 0)
	{
		if(soundIndex == 0)
		{
			// Zero means random: Range(2, 5) picks 2 to 4, so 3 gives JINGLE_Loose/Jingle_Loose_3.
			// Jingle 1 plays only when asked for, as PlayGameOver does.
			soundIndex = UnityEngine.Random.Range(2, 5);
		}
		string path = String.Format(SOUND_LOOSE, soundIndex);
		
		this.PlayFXSound(path);
	}
	
	public void PlayJingleWin(int soundIndex = 0)
	{
		if(soundIndex == 0)
		{
			// Zero picks one of 1, 3 and 4; jingle 2 plays only when asked for, as
			// PlayBestScoreJingle does.
			soundIndex = new int[]{1, 3, 4}[UnityEngine.Random.Range(0, 3)];
		}
		string path = String.Format(SOUND_WIN, soundIndex);
		
		this.PlayFXSound(path);
	}

	public void PlayInGameRandomSound()
	{
		// The file number is an id drawn from the list; with no ids there is nothing to play.
		if(inGameRandomSounds.Count == 0)
		{
			return;
		}
		int randomIndex = UnityEngine.Random.Range(0, inGameRandomSounds.Count);
		string soundPath = String.Format("FX/Ingame_Son_Aleatoire_{0}", inGameRandomSounds[randomIndex]);
		this.PlayFXSound(soundPath, 0, false, false);
	}

	public void PlayBestScoreJingle()
	{
		this.PlayJingleWin(2);
	}

	public void PlayBirdie()
	{
		this.PlayFXSound(SOUND_BIRDIE);
	}

	public void PlayTeleportation()
	{
		this.PlayFXSound(SOUND_PUFF);
	}
	
	//Functions
	public void PlayRandomSource(AudioSource audioSource, System.Object[] clips, float volume)
	{
		if(UserData.instance.SoundFXON)
		{
			// Range(0, Length) can land on any clip in the array.
			int randomNumber = UnityEngine.Random.Range(0, clips.Length);
			audioSource.clip = (AudioClip)clips[randomNumber];
			audioSource.volume = sourdineON ? 0 : volume;
			audioSource.Play();
		}
	}

	public void StopFXSound(string audioClipName)
	{
		if(UserData.instance.SoundFXON)
		{
			// Only pooled sources are searched, and only the first one whose clip has this name is
			// stopped; the music and the named effect sources are not touched.
			foreach(AudioSource audioSource in audioSources)
			{
				try {
					if(audioSource.clip != null && audioSource.clip.name == audioClipName)
					{
						audioSource.Stop();
						break;
					}
				} catch (NullReferenceException) {
				}
			}
		}
	}
	
	public void PlayFXSound(string pathToSoundResource, float delay = 0, bool loop = false, bool hasPriority = true)
	{
		bool audioSourceRequired = true;
		
		if(UserData.instance.SoundFXON)
		{		
			// The first request for a path loads it and stores the result; later requests reuse
			// the stored clip.
			if(!clips.ContainsKey(pathToSoundResource))
			{
				clips.Add(pathToSoundResource, Resources.Load(pathToSoundResource) as AudioClip);
			}
			
			AudioSource audioSourceToplay = null;
			bool sourceAvailable = false;
			
			// The scan stops at the first idle source. Busy sources before it are checked for this
			// clip: when hasPriority is false and one of them is playing it, nothing new starts,
			// as with PlayOwl while an earlier source still plays Decor_Hibou.
			foreach(AudioSource source in audioSources)
			{
				if(!source.isPlaying)
				{
					sourceAvailable = true;
					audioSourceToplay = source;
					break;
				}
				else 
				{
					if(pathToSoundResource.Contains(source.clip.name) && !hasPriority)
					{
						audioSourceRequired = false;
					}
				}
			}
			
			if(audioSourceRequired)
			{
				// When every source is busy, a new one joins the pool, so the pool grows to the
				// largest number of effects that have overlapped.
				if(!sourceAvailable)
				{
					audioSourceToplay = AddAudioSource();
				}
				audioSourceToplay.clip = clips[pathToSoundResource];
				// Loop is set on every play, because a reused source keeps the setting left by its
				// previous clip.
				audioSourceToplay.loop = loop;
			
				if(delay == 0)
				{
					audioSourceToplay.Play();
				} 
				else 
				{				
					audioSourceToplay.PlayDelayed(delay);
				}	
			}
		}
	}		
	
	private GameObject GetOrCreateObjectWithName(string name)
	{			
		// GameObject.Find sees only active objects; a new object starts at the scene root, so
		// callers parent it where it must persist.
		GameObject soundObj = GameObject.Find(name);
		if(!soundObj)
		{
			soundObj = new GameObject(name);
		}		
		
		return soundObj;
	}
	
	private AudioSource GetOrCreateAudioSource(GameObject theObject)
	{
		// Returns the first AudioSource on the object, adding one when there is none.
		AudioSource theSource = theObject.GetComponent<AudioSource>();
		if(!theSource)
		{
			theSource = theObject.AddComponent<AudioSource>();
		}
		
		return theSource;
	}
}
