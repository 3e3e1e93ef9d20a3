/*
 * Holds the player's progress and settings in plain fields and copies them to and from PlayerPrefs
 * with Load and Save. Each component creates its own instance, so a change made in one reaches
 * another only after Save on one side and Load on the other. The music and effect toggles are ints
 * where only 2 means off. A missing key reads as 0 and therefore counts as on.
 */
using UnityEngine;

public class SharedBehaviour
{
    public int nHighStage = 0;
    public int nCurrentStage = 0;
    public int nCurrentScore = 0;
    public int nHighScore = 0;
    public string strName;
    /// <summary>
    /// A missing key reads as 0, which IsMusicOn also treats as on.
    /// </summary>
    private int nMusicOn = 1; // 1 : on 2: off
    private int nEffectOn = 1; // 1 : on 2: off
    public int GooglePlusLogin = 1;
    public string language = string.Empty;
    static public string defaultLang = "Korean";
    public int SuccessCount;


    public void Load()
    {
        nHighStage = PlayerPrefs.GetInt("HighStage");
        // A missing key reads as 0 and is mapped to 1, so a fresh install starts at stage 1;
        // GM_Main treats stage 1 as having no progress.
        if (nHighStage == 0) nHighStage = 1;

        nCurrentStage = PlayerPrefs.GetInt("CurrentStage");
        if (nCurrentStage == 0) nCurrentStage = 1;

        nCurrentScore = PlayerPrefs.GetInt("CurrentScore");
        nHighScore = PlayerPrefs.GetInt("HighScore");
        strName = PlayerPrefs.GetString("Name");

        nMusicOn = PlayerPrefs.GetInt("MusicOn");
        nEffectOn = PlayerPrefs.GetInt("EffectOn");
        GooglePlusLogin = PlayerPrefs.GetInt("GooglePlusLogin");
        // IsGooglePlusLogin treats 0 as off, but Load never leaves 0 here, so a missing key means
        // signed in.
        if (GooglePlusLogin == 0) GooglePlusLogin = 1;
        language = PlayerPrefs.GetString("language");
        if (language == null) language = string.Empty;

        SuccessCount = PlayerPrefs.GetInt("SuccessCount");
    }

    public void Save()
    {
        // Every field is written, so an instance that never called Load would overwrite stored
        // progress with its zero defaults.
        PlayerPrefs.SetInt("HighStage", nHighStage);
        PlayerPrefs.SetInt("CurrentStage", nCurrentStage);
        PlayerPrefs.SetInt("CurrentScore", nCurrentScore);
        PlayerPrefs.SetInt("HighScore", nHighScore);
        PlayerPrefs.SetString("Name", strName);

        PlayerPrefs.SetInt("MusicOn", nMusicOn);
        PlayerPrefs.SetInt("EffectOn", nEffectOn);
        PlayerPrefs.SetInt("GooglePlusLogin", GooglePlusLogin);
        PlayerPrefs.SetString("language", language);
        PlayerPrefs.SetInt("SuccessCount", SuccessCount);
    }
    
    public bool IsGooglePlusLogin()
    {
        // Only 1 or any other value except 2 and 0 reads as signed in, e.g. a stored 2 returns
        // false.
        if (GooglePlusLogin == 2 || GooglePlusLogin == 0) return false;
        else return true;
    }

    public bool IsMusicOn()
    {
        if (nMusicOn == 2) return false;
        else return true;
    }

    public bool IsEffectOn()
    {
        if (nEffectOn == 2) return false;
        else return true;
    }

    /// <summary>
    /// Parameterless setters toggle: e.g. nMusicOn 0 reads as on, so SetMusicOn() stores 2.
    /// </summary>
    public void SetGooglePlusLogin()
    {
        SetGooglePlusLogin(!IsGooglePlusLogin());
    }
    public void SetMusicOn()
    {
        SetMusicOn(!IsMusicOn());
    }
    public void SetEffectOn()
    {
        SetEffectOn(!IsEffectOn());
    }

    public void SetGooglePlusLogin(bool bOn)
    {
        if (bOn)
        {
            GooglePlusLogin = 1;
        }
        else
        {
            GooglePlusLogin = 2;
        }
    }

    public void SetMusicOn(bool bOn)
    {
        if (bOn)
        {
            nMusicOn = 1;
        }
        else
        {
            nMusicOn = 2;
        }
    }

    public void SetEffectOn(bool bOn)
    {
        if (bOn)
        {
            nEffectOn = 1;
        }
        else
        {
            nEffectOn = 2;
        }
    }
}
