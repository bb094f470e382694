/*
 * Holds the game's saved progress and settings in one shared instance, and bridges ad and store
 * calls to Android. The constructor loads each persisted field from PlayerPrefs when the instance
 * is created. Each persisted property setter writes the new value back through setInt straight
 * away. Other scripts also call getInt and setInt directly with keys they build themselves.
 */
using System;

public class GameData  {
    public static string key_score = "score";
    public static string key_level = "level";
    public static string key_level_complete = "levelComplete";
    public static string key_level_special = "levelSpecial";
    public static string key_level_special_video = "levelSpecialVideo";
    public static string key_skin = "skin";
    public static string key_voice = "voice";
    public static string key_unlockskin = "unlockskin";
    public static string key_unlockskin_first = "unlockskinFirst";
    /// <summary>
    /// These fields and GameStart are never written to PlayerPrefs, so they reset to their initial
    /// values each time the app starts.
    /// </summary>
    public bool needHand=false;
    public int LevelPageCount=0;
    public int BallPageCount=0;

    /// <summary>
    /// The instance is created during type initialization, so the constructor's PlayerPrefs reads
    /// happen on the first access to GameData.
    /// </summary>
    private static readonly GameData _instance = new GameData();

    public static GameData Instance => _instance;
    
    private bool mGameStart=false;
    private int mScore;
    private int mLevel = 1;
    private int mSkin = 1;
    private int mVoice = 1;
    private int mUnlockSkin = 0;
    private int mUnlockSkinFirst = 1;

    public int Level {
        get {
            return mLevel;
        }

        set {
            mLevel = value;
            setInt(key_level,mLevel);
        }
    }

    public int Score {
        get {
            return mScore;
        }

        set {
            mScore = value;
            setInt(key_score,mScore);
        }
    }

    public int Skin {
        get {
            return mSkin;
        }

        set {
            mSkin = value;
            setInt(key_skin,mSkin);
        }
    }
    public int Voice {
        get {
            return mVoice;
        }

        set {
            mVoice = value;
            setInt(key_voice,mVoice);
        }
    }

    public int UnlockSkin {
        get {
            return mUnlockSkin;
        }
        set {
            mUnlockSkin = value;
            setInt(key_unlockskin,mUnlockSkin);
        }
    }
    public int UnlockSkinFirst {
        get {
            return mUnlockSkinFirst;
        }
        set {
            mUnlockSkinFirst = value;
            setInt(key_unlockskin_first,mUnlockSkinFirst);
        }
    }

    public bool GameStart {
        get {
            return mGameStart;
        }
        set {
            mGameStart = value;
        }
    }

    /// <summary>
    /// These stored-or-default values replace the field initializers; with nothing saved, Skin
    /// starts at 0, not the 1 declared on its field.
    /// </summary>
    private GameData () {
        mScore = getInt(key_score, 0);
        mLevel = getInt(key_level, 1);
        mSkin = getInt(key_skin, 0);
        mVoice = getInt(key_voice, 1);
        mUnlockSkin = getInt(key_unlockskin, 0);
        mUnlockSkinFirst = getInt(key_unlockskin_first,1);
    }

    public int getInt(string key, int defaultValue) {
        int result = defaultValue;
		// The key goes through EncryptUtil.Encrypt so it matches the form setInt stored it under.
		// An absent key yields an empty string, and the default is returned.
		string resultStr = UnityEngine.PlayerPrefs.GetString(EncryptUtil.Encrypt(key));
		if (!string.IsNullOrEmpty(resultStr))
		{
			// If the decrypted text is not an integer, Int32.Parse throws.
			result = Int32.Parse(EncryptUtil.Decrypt(resultStr));
        }
        return result;
    }
	
	public void setInt(string key, int i)
	{
		// Concatenating with string.Empty turns the int into its decimal text before
		// EncryptUtil.Encrypt is applied to it.
		UnityEngine.PlayerPrefs.SetString(EncryptUtil.Encrypt(key), EncryptUtil.Encrypt(string.Empty + i));
	}

    /// <summary>
    /// Calls a static Java method through Unity's AndroidJavaClass bridge, passing the placement
    /// index as a string; gotoMarket does the same with no argument.
    /// </summary>
    public void showInterstitial(string index) {
        UnityEngine.AndroidJavaClass activityClass=new UnityEngine.AndroidJavaClass("com.minigame.util.AdUtil");
        activityClass.CallStatic("showGameInterstitialAd",index);
    }

    public void gotoMarket() {
        UnityEngine.AndroidJavaClass activityClass=new UnityEngine.AndroidJavaClass("com.minigame.util.AdUtil");
        activityClass.CallStatic("goToMarket");
    }
}
