/*
 * Keeps the player's progress and settings in one instance that survives scene loads and loads its
 * data once in Awake. Audio toggles and the per-kind kiwi "known" flags live in PlayerPrefs, and
 * their setters write them out on every assignment. Score, lives, game count, purchase and push
 * state go to an XML file under persistentDataPath through UserFormatData. Save writes that file
 * and then mirrors the main figures to a Parse object, whose id is kept in the file so that object
 * can be found again. LoadDatas falls back to FirstStart, which hard-resets and saves, when no
 * usable save exists.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using Parse;
using System.Xml;

public class UserData : MonoBehaviour {
	
    
    public int[] KIWI_LAST_LEVEL = new int[5];

	public static UserData instance;

	public int HighScore;
	public int LifeCount;
	public float CurrentGameDuration;
	public int CurrentGameSlashCount;
    public int nbGamePlayed;

	public bool bestScoreAchieved;
	public bool VocalsEnabled;
	public bool firstRun;

    public bool isTablet;

	private bool _music;
	private bool _sound;

	public bool FbAppActivated;

	/// <summary>
	/// Level being played; it starts at 1 and changes only through PlayingLevel.
	/// </summary>
	private int _playing = 1;

	public int LevelTryCount = 1;


	// Debloquage des kiwis
	private bool _happyKnown;
	private bool _crazyKnown;
	private bool _sleepyKnown;
	private bool _stalkerKnown;
	private bool _lezardKnown;

	private const string KEY_HAPPY_KNOWN = "happyKnown";
	private const string KEY_CRAZY_KNOWN = "crazyKnown";
	private const string KEY_SLEEPY_KNOWN = "sleepyKnown";
	private const string KEY_STALKER_KNOWN = "stalkerKnown";
	private const string KEY_LEZARD_KNOWN = "lezardKnown";


	
	/// <summary>
	/// Class name of the Parse object that mirrors the save.
	/// </summary>
	private const string PARSE_USER_OBJECT = "CustomUserData";
	private ParseObject parseUser;
	/// <summary>
	/// Cloud object id restored from the XML file; it links this device's save to its Parse object
	/// across launches.
	/// </summary>
	private string parseId;
		
	#region Properties getters/setters

	private SystemLanguage lg;

	public string languageId;

	public bool hasPurchased {
		get;
		set;
	}
	
	public bool push {
		get;
		set;
	}
	#endregion

	/*
	 * Usefull Math :
	 * 
	 * S = (X*(X+1))/2
	 * 
	 * */
	 
	// Awake
	void Awake()
	{
		//Register singleton
		if (instance == null)
		{
			// The first instance persists across scenes and loads the data; any other copy that
			// wakes later destroys its whole GameObject, so instance keeps pointing at the first.
			DontDestroyOnLoad(this.gameObject);
			instance = this;

			LoadDatas();
		}
		else if (instance != this)
		{
			Destroy(this.gameObject);   
		}
	}

	public int PlayingLevel
	{
		set{
			// A new value is taken only if it differs and the current level is positive; once the
			// level is zero or less, every later set is ignored.
			if(value != _playing && _playing > 0){
				_playing = value;
			}
		}
		get{ return _playing; }
	}

	public SystemLanguage Language{
		set{
			// languageId is null until the first set, which forces the mapping even when the
			// language is unchanged; any language not listed maps to English.
			if(value != lg || languageId == null){
				lg = value;
				// Label resources switch before languageId, and only on a real change or the first set.
				i18n.I18n.setLanguageResources(lg);
				switch(lg)
				{
					case SystemLanguage.French :
						languageId = Constant.LANGUAGE_ID_FRENCH;
					break;
					case SystemLanguage.Japanese :
						languageId = Constant.LANGUAGE_ID_JAPANESE;
					break;
					case SystemLanguage.German :
						languageId = Constant.LANGUAGE_ID_GERMAN;
					break;
					case SystemLanguage.Portuguese :
						languageId = Constant.LANGUAGE_ID_PORTUGUESE;
					break;
					case SystemLanguage.Spanish :
						languageId = Constant.LANGUAGE_ID_SPANISH;
					break;
					default :
						languageId = Constant.LANGUAGE_ID_ENGLISH;
					break;
				}
			}
		}

		get{ return lg; }
	}

	#region Save and Load
	public void LoadDatas()
	{
		// Defaults are music and sound on and every kiwi kind unknown. Going through the setters
		// writes each value back to PlayerPrefs and saves it at once.
		MusicON = (PlayerPrefs.GetInt(Constant.KEY_PREF_MUSIC, 1)==1)?true:false;
		SoundFXON = (PlayerPrefs.GetInt(Constant.KEY_PREF_SOUND, 1)==1)?true:false;

		HappyKnown = (PlayerPrefs.GetInt(KEY_HAPPY_KNOWN, 0)==1)?true:false;
		CrazyKnown =  (PlayerPrefs.GetInt(KEY_CRAZY_KNOWN, 0)==1)?true:false;
		SleepyKnown = (PlayerPrefs.GetInt(KEY_SLEEPY_KNOWN, 0)==1)?true:false;
		StalkerKnown = (PlayerPrefs.GetInt(KEY_STALKER_KNOWN, 0)==1)?true:false;
		LezardKnown = (PlayerPrefs.GetInt(KEY_LEZARD_KNOWN, 0)==1)?true:false;

		Language = Application.systemLanguage;

		try{
			// The file holds the XmlSerializer form of UserFormatData written by Save.
			FileStream stream = File.Open(Application.persistentDataPath+Constant.PLAYER_INFO, FileMode.Open);
			if(stream != null){
				UserFormatData ufd = readLocalXML(stream);
				if(ufd != null){
					HighScore = ufd.highScore;
					LifeCount = ufd.lifeCount;
					CurrentGameDuration = ufd.currentGameDuration;
					CurrentGameSlashCount = ufd.currentGameSlashCount;
					push = ufd.push;
					hasPurchased = ufd.purchased;
                    nbGamePlayed = ufd.nbGamePlayed;
					FbAppActivated = ufd.fbAppActivated;

				    // An empty id in the file never overwrites the id already held.
				    if (!String.IsNullOrEmpty(ufd.parseId))
                    {
                        parseId=ufd.parseId;
                        if (parseUser != null)
                        {
                           parseUser.ObjectId=ufd.parseId;
                        }
				    }
				}
				stream.Close();
			}
		}catch(System.Exception e){
			// Only a missing file or an isolated-storage failure counts as a first start; any
			// other exception returns at once, skips the check below and leaves the fields as they
			// were.
			if(e is FileNotFoundException || e is System.IO.IsolatedStorage.IsolatedStorageException){
				FirstStart();
			}else{
				return;
			}
		}

		// A save that parses to zero games played, or fails to parse, is treated as a first start
		// too, which wipes progress; a file that could not be read is not.
		if(nbGamePlayed == 0){
			FirstStart();
		}
	}

	// parse the xml file
	private UserFormatData readLocalXML(Stream stream){
		try{
			XmlSerializer serializer = new XmlSerializer(typeof(UserFormatData));
			XmlReaderSettings settings = new XmlReaderSettings();
			// With a null resolver, external resources the XML refers to are not fetched; any
			// parse error yields null instead of throwing.
			settings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(stream, settings);
            
			return serializer.Deserialize(reader) as UserFormatData;
		}catch(System.Exception){
		}
		
		return null;
	}

	public void FirstStart(){
		firstRun = true;
		// Lives are set before HardReset, which leaves them untouched, so its Save stores five
		// lives.
		LifeCount = 5;
		HardReset();
	}

	public void Save(){
		XmlSerializer serializer = new XmlSerializer(typeof(UserFormatData));
		// File.Create truncates any existing save, so the file holds only this snapshot.
		FileStream stream = File.Create(Application.persistentDataPath+Constant.PLAYER_INFO);

		UserFormatData ufd = new UserFormatData();
			ufd.highScore = HighScore;
			ufd.lifeCount = LifeCount;
			ufd.currentGameDuration = CurrentGameDuration;
			ufd.currentGameSlashCount = CurrentGameSlashCount;
			ufd.push = this.push;
			ufd.purchased = hasPurchased;
		    ufd.nbGamePlayed = this.nbGamePlayed;
			ufd.fbAppActivated = FbAppActivated;
			
			// The first object id the Parse object reports is adopted and then kept; an id already
			// stored is never replaced.
			if (parseUser != null && !String.IsNullOrEmpty(parseUser.ObjectId)
			    && String.IsNullOrEmpty(parseId))
			{
				parseId=parseUser.ObjectId;
			}
			ufd.parseId=parseId;

		serializer.Serialize(stream, ufd);
		stream.Close();

		saveParseUser();
	}

	private void saveParseUser()
	{
		// Creating the Parse object can throw InvalidOperationException; the cloud copy is then
		// skipped and parseUser stays null, so the next Save tries again.
		if(parseUser == null)
		{
			try
			{
			parseUser = new ParseObject(PARSE_USER_OBJECT);
			}
			catch(System.InvalidOperationException)
			{
				return;
			}
		}

	    // Reattaching the stored id makes this save target that existing cloud object.
	    if (String.IsNullOrEmpty(parseUser.ObjectId) && !String.IsNullOrEmpty(parseId))
	    {
	      parseUser.ObjectId=parseId;
	    }

	    parseUser["score"] = this.HighScore;
        parseUser["nb_game"] = this.nbGamePlayed;
		parseUser["purchased"] = this.hasPurchased;
		parseUser["life"] = this.LifeCount;

		parseUser["language"] = instance.Language.ToString();
		parseUser["localId"] = languageId;

		parseUser["app_version"] = Common.AppVersion();
		parseUser["platform"] = Constant.PLATFORM;

		try{
			// The save is not awaited; only an InvalidOperationException thrown by the call itself
			// is caught here.
			parseUser.SaveAsync();
		}catch(System.InvalidOperationException){}
	}

	#endregion
	
	#region Actions
	public void HighScoreCheck(){
		// L(L+1)/2 − L equals L(L−1)/2, the sum of 1 to L−1: level 7 gives 28 − 7 = 21, and level
		// 6 gives 15.
		int tmpScore = ((PlayingLevel * (PlayingLevel + 1)) / 2) - PlayingLevel;
		
		if(tmpScore > HighScore) {
			if(bestScoreAchieved == false) {
				// The post happens at most once until Reset clears bestScoreAchieved. From a zero
				// high score it needs more than 15 points, so level 7 or higher. The new score is
				// stored and saved either way.
				if(HighScore != 0 || (HighScore == 0 && tmpScore > 15)) {
					bestScoreAchieved = true;
					HighScore = tmpScore;
					FacebookHelper.postHighScore();
				}
			}
			
			HighScore = tmpScore;
			Save();
		}
	}
	
	public void Reset() {
		// Per-game reset: unlike HardReset, it keeps the high score, unlock flags and purchase
		// state, and saves nothing.
		PlayingLevel = 1;
		CurrentGameDuration = 0;
		CurrentGameSlashCount = 0;
		bestScoreAchieved = false;
	}
	
	/// <summary>
	/// Wipes score, unlocks and purchase state, saves, then logs out of Facebook; lives, games
	/// played and audio settings are left as they are.
	/// </summary>
	public void HardReset() {
		CurrentGameDuration = 0;
		CurrentGameSlashCount = 0;
		HighScore = 0;
		PlayingLevel = 1;

		HappyKnown = false;
		CrazyKnown = false;
		SleepyKnown = false;
		StalkerKnown = false;
		LezardKnown = false;

		hasPurchased = false;
	
		bestScoreAchieved = false;
		
		Save();

		FacebookHelper.Logout();
	}
	#endregion


	#region Settings and persistent status
	/// <summary>
	/// Each toggle setter writes 1 or 0 to PlayerPrefs and flushes right away, so the value is on
	/// disk without waiting for Save().
	/// </summary>
	public bool MusicON {
		get{ return _music; }
		set{ 
			_music = value;
			if(_music){
				PlayerPrefs.SetInt(Constant.KEY_PREF_MUSIC, 1);
			}else{
				PlayerPrefs.SetInt(Constant.KEY_PREF_MUSIC, 0);
			}


			PlayerPrefs.Save ();
		}
	}
	
	public bool SoundFXON {
		get{ return _sound; }
		set{ 
			_sound = value;
			if(_sound){
				PlayerPrefs.SetInt(Constant.KEY_PREF_SOUND, 1);
			}else{
				PlayerPrefs.SetInt(Constant.KEY_PREF_SOUND, 0);
			}
			
			PlayerPrefs.Save ();
		}
	} 
	
	
	/// <summary>
	/// The five unlock flags follow the same pattern as the audio toggles, each under its own key.
	/// </summary>
	public bool HappyKnown
	{
		set{ 
			_happyKnown = value;
			if(_happyKnown){
				PlayerPrefs.SetInt(KEY_HAPPY_KNOWN, 1);
			}else{
				PlayerPrefs.SetInt(KEY_HAPPY_KNOWN, 0);
			}
			
			PlayerPrefs.Save();
		}
		
		get{ 
			return _happyKnown;
		}
	} 


	public bool CrazyKnown
	{
		set{ 
			_crazyKnown = value;
			if(_crazyKnown){
				PlayerPrefs.SetInt(KEY_CRAZY_KNOWN, 1);
			}else{
				PlayerPrefs.SetInt(KEY_CRAZY_KNOWN, 0);
			}
			
			PlayerPrefs.Save();
		}
		
		get{ 
			return _crazyKnown;
		}
	}

	public bool SleepyKnown
	{
		set{ 
			_sleepyKnown = value;
			if(_sleepyKnown){
				PlayerPrefs.SetInt(KEY_SLEEPY_KNOWN, 1);
			}else{
				PlayerPrefs.SetInt(KEY_SLEEPY_KNOWN, 0);
			}
			
			PlayerPrefs.Save();
		}
		
		get{ 
			return _sleepyKnown;
		}
	}
	public bool StalkerKnown
	{
		set{ 
			_stalkerKnown = value;
			if(_stalkerKnown){
				PlayerPrefs.SetInt(KEY_STALKER_KNOWN, 1);
			}else{
				PlayerPrefs.SetInt(KEY_STALKER_KNOWN, 0);
			}
			
			PlayerPrefs.Save();
		}
		
		get{ 
			return _stalkerKnown;
		}
	}

	public bool LezardKnown
	{
		set{ 
			_lezardKnown = value;
			if(_lezardKnown){
				PlayerPrefs.SetInt(KEY_LEZARD_KNOWN, 1);
			}else{
				PlayerPrefs.SetInt(KEY_LEZARD_KNOWN, 0);
			}
			
			PlayerPrefs.Save();
		}
		
		get{ 
			return _lezardKnown;
		}
	}

	#endregion


}

/// <summary>
/// Plain data holder for XmlSerializer: its public fields become the file's elements, and the
/// public parameterless constructor is needed to read it back.
/// </summary>
public class UserFormatData {
	public int highScore;

	public int lifeCount;
	public float currentGameDuration;
	public int currentGameSlashCount;
    public string languageId;

    public bool push;
	
	public bool purchased;
	
	public int nbGamePlayed;

	public string parseId;

	public bool fbAppActivated;

	public UserFormatData(){}
}
