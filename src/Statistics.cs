/*
 * Keeps game-wide progress and settings in static fields that survive scene changes, and moves
 * them to and from PlayerPrefs. Awake registers the newest instance as _self, resets the question
 * count and picks nextLevel from LevelID. During play, AddPoints builds up that instance's Points.
 * Save folds Points into the best score for its level, sums the four level bests into Score, and
 * writes everything. Load reads the values back and applies defaults on first use. GetScore and
 * GetLevel read _self, so an instance must have run Awake first.
 */
using UnityEngine;

public class Statistics : MonoBehaviour {
	static int iScore = 0;
	static int iAnswerdQuestions = 0;
	static string sCharacter;
	static int iCharacter;
	
	public static int ScoreLvl1;
	public static int ScoreLvl2;
	public static int ScoreLvl3;
	public static int ScoreLvl4;
	
	public static int AnswerSet;
	public static int ShowNewsletter;
	// Score
	public static int Score {
		get { return iScore; }
		set { iScore = value; }
	}
	
	public int Points;
	
	public static int GameOver = 0;
	public static bool Reseted = false;
	static float fVolumeLevel = 0.5f;
	static float fSFXVolume = 0.5f;
	public static string nextLevel = "level_02";
	
	static string sControlMethod = "button";
	
	public static string email = string.Empty;
	
	static string sPlayerName = string.Empty;
	public static string Character {
		get { return sCharacter; }
		set { sCharacter = value; }
	}
	public static int CharacterID {
		get { return iCharacter; }
		set { iCharacter = value; }
	}
	// establed General Volume
	public static float VolumeLevel {
		get { return fVolumeLevel; }
		set { fVolumeLevel = value; }
	}
	// establed SFX Level
	public static float SFXVolume {
		get { return fSFXVolume; }
		set { fSFXVolume = value; }
	}
	public static bool allow = false;
	// establed Method control
	public static string ControlMethod {
		get { return sControlMethod; }
		set { sControlMethod = value; }
	}
	// established PlayerName
	public static string PlayerName {
		get { return sPlayerName; }
		set { sPlayerName = value; }
	}
	public static bool IsUpdated  { get; set;}
	public static bool IsSuccessful { get; set;}
	
	// AnswerdQuestions quiz
	public static int AnswerdQuestions { 
		get { return iAnswerdQuestions; }
		set { iAnswerdQuestions = value; }
	}
	
	public static int iLevelsUnlocked = 1;
	
	public static bool FirstUse = false;
	
	/// <summary>
	/// Adds to this instance's running total and raises the static IsUpdated flag for other code to
	/// notice.
	/// </summary>
	public void AddPoints(int points)
	{
		this.Points += points;
		
		IsUpdated = true;
	}
	
	/// <summary>
	/// Keeps only the best result per level. For example, with LevelID 2, Points 40 and ScoreLvl2
	/// 55, the stored 55 stays. A LevelID outside 1 to 4 changes nothing.
	/// </summary>
	public void SavePoints()
	{
		switch(LevelID)
		{
		case 1:
			if(this.Points > ScoreLvl1)
				ScoreLvl1 = this.Points;
			break;
		case 2:
			if(this.Points > ScoreLvl2)
				ScoreLvl2 = this.Points;
			break;
		case 3:
			if(this.Points > ScoreLvl3)
				ScoreLvl3 = this.Points;
			break;
		case 4:
			if(this.Points > ScoreLvl4)
				ScoreLvl4 = this.Points;
			break;
		}
	}
	
	public static int GetScore()
	{
		return _self.Points;
	}
	
	public static int GetLevel()
	{
		return _self.LevelID;
	}
	
	public int LevelID;
	
	/// <summary>
	/// Holds the Statistics whose Awake ran last; GetScore, GetLevel and Save go through it.
	/// </summary>
	static Statistics _self = null;
	
	void Awake()
	{
		_self = this;
		
		AnswerdQuestions = 0;
		
		DontDestroyOnLoad(this);
		
		// Level 4 leaves nextLevel empty. Any LevelID outside 1 to 4 keeps the previous value.
		switch(LevelID)
		{
		case 1:
			nextLevel = "level_02";
			break;
		case 2:
			nextLevel = "level_03";
			break;
		case 3:
			nextLevel = "level_04";
			break;
		case 4:
			nextLevel = string.Empty;
			break;
		}
	}
	
	public static void Save()
	{
		// With no instance yet, the stored level bests are saved as they are.
		if(_self != null)
		{
			_self.SavePoints();
		}
		
		// For example, level bests of 10, 20, 0 and 5 give a Score of 35.
		iScore = ScoreLvl1 + ScoreLvl2 + ScoreLvl3 + ScoreLvl4;
		
		PlayerPrefs.SetInt("Score", iScore);
		
		PlayerPrefs.SetInt("ScoreLevel1", ScoreLvl1);
		PlayerPrefs.SetInt("ScoreLevel2", ScoreLvl2);
		PlayerPrefs.SetInt("ScoreLevel3", ScoreLvl3);
		PlayerPrefs.SetInt("ScoreLevel4", ScoreLvl4);
		PlayerPrefs.SetInt("Levels", iLevelsUnlocked);
		
		PlayerPrefs.SetInt("AnswerSet", AnswerSet);
		PlayerPrefs.SetInt("ShowNewsletter", ShowNewsletter);
		
		PlayerPrefs.SetInt("GameOver", GameOver);
		
		PlayerPrefs.SetString("Character",sCharacter);
		PlayerPrefs.SetInt("CharacterID",iCharacter);
		
		PlayerPrefs.SetString("email",email);
		
		// saved volume level
		PlayerPrefs.SetFloat("VolumeLevel", fVolumeLevel);
		PlayerPrefs.SetFloat("SFXVolume", fSFXVolume);
		// saved control method
		PlayerPrefs.SetString("ControlMethod", sControlMethod);
		
		// saved PlayerName
		PlayerPrefs.SetString("PlayerName", PlayerName);
		
		// Marks that settings have been written, so Load reads them back instead of applying
		// defaults.
		PlayerPrefs.SetInt("FirstTimeUse",1);
		
		PlayerPrefs.Save();
	}
	
	public static void Load()
	{
		// GetInt returns 0 when the key is absent, so 0 means Save has not run on this device.
		int FirstTimeUse = PlayerPrefs.GetInt("FirstTimeUse");
		
		iScore = PlayerPrefs.GetInt("Score");
		
		ScoreLvl1 = PlayerPrefs.GetInt("ScoreLevel1");
		ScoreLvl2 = PlayerPrefs.GetInt("ScoreLevel2");
		ScoreLvl3 = PlayerPrefs.GetInt("ScoreLevel3");
		ScoreLvl4 = PlayerPrefs.GetInt("ScoreLevel4");
		
		sCharacter = PlayerPrefs.GetString("Character");
		iCharacter = PlayerPrefs.GetInt("CharacterID");
		
		email = PlayerPrefs.GetString("email");
		// Unlike the other keys, these three have explicit fallbacks: AnswerSet 0, ShowNewsletter
		// 1 and Levels 1.
		AnswerSet = PlayerPrefs.GetInt("AnswerSet",0);
		ShowNewsletter = PlayerPrefs.GetInt("ShowNewsletter",1);
		
		GameOver = PlayerPrefs.GetInt("GameOver");
		
		iLevelsUnlocked = PlayerPrefs.GetInt("Levels",1);
		
		if(FirstTimeUse == 0)
		{	
			// loaded control method
			sControlMethod ="button";
			// loaded volume level
			VolumeLevel = 0.5f;
			SFXVolume = 0.5f;
			FirstUse = true;
		}
		else
		{
			sControlMethod = PlayerPrefs.GetString("ControlMethod");
			fVolumeLevel = PlayerPrefs.GetFloat("VolumeLevel");
			fSFXVolume = PlayerPrefs.GetFloat("SFXVolume");
			FirstUse = false;
		}
		// loaded playerName
		sPlayerName = PlayerPrefs.GetString("PlayerName");
	}
	
	public static void Reset()
	{
		Load();
		
		PlayerPrefs.SetInt("Score",0);
		
		PlayerPrefs.SetInt("ScoreLevel1",0);
		PlayerPrefs.SetInt("ScoreLevel2",0);
		PlayerPrefs.SetInt("ScoreLevel3",0);
		PlayerPrefs.SetInt("ScoreLevel4",0);
		
		PlayerPrefs.SetInt("AnswerSet",0);
		PlayerPrefs.SetInt("ShowNewsletter",1);
		PlayerPrefs.SetInt("GameOver",0);
		
		PlayerPrefs.SetInt("Levels",1);
		
		PlayerPrefs.SetString("Character","ruda");
		PlayerPrefs.SetInt("CharacterID",1);
		
		PlayerPrefs.SetString("email",email);
		PlayerPrefs.SetString("PlayerName",string.Empty);
		
		PlayerPrefs.Save();
		
		Load();
		
		// Stays true until NewPlayerSet clears it.
		Reseted = true;
	}
	
	public static void NewPlayerSet()
	{
		Reseted = false;
	}
}
