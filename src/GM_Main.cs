/*
 * Runs the main menu. Awake loads saved settings, mutes this object's audio when music is off,
 * starts Play Games sign-in if the Google flag is on, and localizes the button labels. Buttons
 * start a new game (asking for confirmation once progress exists), continue from the highest
 * stage, open the options popup, and show the leaderboard or achievements. When signed out, those
 * last two show a message box and set a flag, so that a later successful authentication reaching
 * TestGooglePlayResult opens the requested screen. Escape closes the options popup if it is open
 * and otherwise quits.
 */
using UnityEngine;
using GooglePlayGames;

public class GM_Main : MonoBehaviour {
    /// <summary>
    /// Its own copy of the settings; OptionScript keeps another, so this one must Load again to see
    /// changes saved there.
    /// </summary>
    private SharedBehaviour sb;
    public PopupScript popupscript;
    public PopupScript MessageBoxscript;
    public PopupScript MessageBoxscriptNewGame;
    public GameObject objButtons;
    public UILabel lbTitle;
    /// <summary>
    /// True while the options popup is open, so Escape closes it instead of quitting.
    /// </summary>
    private bool ShowOp = false;
    /// <summary>
    /// Remember which Google screen was asked for while signed out; TestGooglePlayResult opens it
    /// after a successful sign-in and clears the flag.
    /// </summary>
    private bool bLeaderBoard = false;
    private bool bAchievements = false;

	// Use this for initialization
    void Awake () {
        sb = new SharedBehaviour();
        sb.Load();

        if (sb.IsMusicOn())
            audio.mute = false;
        else
            audio.mute = true;

        if (sb.IsGooglePlusLogin())
        {
            PlayGamesPlatform.DebugLogEnabled = false;
            PlayGamesPlatform.Activate();
            // Authenticate is only called when the local user is not already signed in;
            // TestGooglePlayResult receives the outcome.
            PlayGamesLocalUser localUser = new PlayGamesLocalUser(PlayGamesPlatform.Instance);
            if (!localUser.authenticated)
            {
                localUser.Authenticate(TestGooglePlayResult);
            }
        }

        UpdateLanguage();
    }

    public void UpdateLanguage()
    {
        if (MultiLanguageScript.constmultilang == null)
        {
            MultiLanguageScript.LoadLanguage();
        }

        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;

        // GetComponentsInChildren skips inactive objects by default, so an inactive objButtons
        // yields no labels; it is activated briefly to collect them and deactivated again
        // afterwards.
        UILabel[] labels = objButtons.GetComponentsInChildren<UILabel>();
        bool objEnabled = false;
        if (labels.Length == 0)
        {
            objButtons.SetActive(true);
            objEnabled = true;
            labels = objButtons.GetComponentsInChildren<UILabel>();
        }
        foreach (UILabel label in labels)
        {
            // Each label's GameObject name is its lookup key; a name missing from the table blanks
            // the label.
            label.text = multilang.getString(label.gameObject.name);
        }
        if (objEnabled)
        {
            objButtons.SetActive(false);
        }

        if (lbTitle != null) lbTitle.text = multilang.getString("app_name");
    }

	// Update is called once per frame
	void Update () {
        if ( Input.GetKeyDown(KeyCode.Escape) )
            if (ShowOp)
            {
                if (popupscript != null)
                {
                    popupscript.MySetActive(false);
                }
                HideOption();
            }
            else
            {
                Application.Quit();
            }
	}

    public void NewGame()
    {
        // Load maps a missing stage to 1, so stage 1 means there is no progress to lose and the
        // confirmation box is skipped.
        if (sb.nCurrentStage != 1)
        {
            if (MessageBoxscriptNewGame != null)
            {
                MessageBoxscriptNewGame.MySetActive(true);
                MultiLanguageLabel langLabel = MessageBoxscriptNewGame.gameObject.GetComponentInChildren<MultiLanguageLabel>();
                if (langLabel != null)
                {
                    langLabel.UpdateLabel();
                }
            }
        }
        else
        {
            GoNewGame();
        }
    }

    public void GoNewGame()
    {
        // Stage and score are reset and saved before LoadLevel(1), so the loaded scene reads stage
        // 1.
        sb.nCurrentStage = 1;
        sb.Save();
        CardGame.nScore = 0;
        Application.LoadLevel(1);
    }

    public void ContinueGame()
    {
        // Continuing always resumes at the highest stage reached, not at the last current stage.
        sb.nCurrentStage = sb.nHighStage;
        sb.Save();
        Application.LoadLevel(1);
    }

    public void ShowOption()
    {
        ShowOp = true;
        if (popupscript != null)
        {
            popupscript.MySetActive(true);
        }
        if (objButtons != null)
            objButtons.SetActive(false);
    }
    public void HideOption()
    {
        ShowOp = false;
        if (objButtons != null)
            objButtons.SetActive(true);
        // Reload because OptionScript saved its changes through a different SharedBehaviour
        // instance.
        sb.Load();
    }

    public void Order()
    {
        if (!sb.IsGooglePlusLogin())
        {
            if (MessageBoxscript != null)
            {
                bLeaderBoard = true;
                MessageBoxscript.MySetActive(true);
                MultiLanguageLabel langLabel = MessageBoxscript.gameObject.GetComponentInChildren<MultiLanguageLabel>();
                if (langLabel != null)
                {
                    langLabel.UpdateLabel();
                }
            }
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void SetGoogleLogin()
    {
        PlayGamesPlatform.Activate();
        PlayGamesLocalUser localUser = new PlayGamesLocalUser(PlayGamesPlatform.Instance);
        if (!localUser.authenticated)
        {
            localUser.Authenticate(TestGooglePlayResult);
        }
        // The flag is set on and saved right away, without waiting for the authentication result.
        sb.SetGooglePlusLogin(true);
        sb.Save();
    }

    public void SetGoogleLogOff()
    {
        sb.SetGooglePlusLogin(false);
        sb.Save();
    }

    public void Achievement()
    {
        if (!sb.IsGooglePlusLogin())
        {
            if (MessageBoxscript != null)
            {
                bAchievements = true;
                MessageBoxscript.MySetActive(true);
                MultiLanguageLabel langLabel = MessageBoxscript.gameObject.GetComponentInChildren<MultiLanguageLabel>();
                if (langLabel != null)
                {
                    langLabel.UpdateLabel();
                }
            }
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// On failure both flags stay set, so a later successful sign-in still opens the screen. If
    /// both are set, only the leaderboard opens, and the achievements flag waits for the next
    /// success.
    /// </summary>
    public void TestGooglePlayResult(bool result)
    {
        if (result && bLeaderBoard)
        {
            Social.ShowLeaderboardUI();
            bLeaderBoard = false;
        }
        else if (result && bAchievements)
        {
            Social.ShowAchievementsUI();
            bAchievements = false;
        }
    }
}
