/*
 * Drives the options popup: toggles for music, sound effects and Google Play Games sign-in, plus
 * localized titles. Settings come from its own SharedBehaviour, loaded in Awake. Each toggle flips
 * its value, updates the button sprite and On/Off label, and saves to PlayerPrefs at once.
 * Localization is applied on the first Update, which loads the shared table if nothing has yet.
 * Turning Google on also activates Play Games and starts authentication.
 */
using UnityEngine;
using GooglePlayGames;

public class OptionScript : MonoBehaviour {
    public UIButton btnMusic;
    public UILabel lbMusic;
    public UIButton btnEffect;
    public UILabel lbEffect;

    public UIButton btnGoogle;
    public UILabel lbGoogle;

    public AudioSource mainaudio;
    public UILabel lbMusicTitle;
    public UILabel lbEffectTitle;
    public UILabel lbGoogleTitle;
    public UILabel lbContinue;
    public UILabel lbQuit;
    private SharedBehaviour sb;
    /// <summary>
    /// Makes Update localize exactly once; after the first frame, Update does nothing.
    /// </summary>
    private bool bFirst = true;

    void Awake()
    {
        sb = new SharedBehaviour();
        sb.Load();
    }

    public void UpdateLanguage()
    {
        // Reads the shared table without loading it, so it must already exist, as the first Update
        // ensures.
        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;

        // These two titles are not null-checked and must be assigned, unlike the optional ones
        // below.
        lbMusicTitle.text = multilang.getString("Music");
        lbEffectTitle.text = multilang.getString("Effect");
        if (lbGoogleTitle != null) lbGoogleTitle.text = multilang.getString("GoogleLogin");
        if (lbContinue != null) lbContinue.text = multilang.getString("Continue");
        if (lbQuit != null) lbQuit.text = multilang.getString("Quit");

        if (btnMusic != null)
        {
            if (sb.IsMusicOn())
            {
                btnMusic.normalSprite = "option_on";
                // Applies the Normal state immediately so the new normalSprite shows at once.
                // lbMusic is not null-checked in these branches.
                btnMusic.SetState(UIButtonColor.State.Normal, true);
                lbMusic.text = multilang.getString("On");
            }
            else
            {
                btnMusic.normalSprite = "option_off";
                btnMusic.SetState(UIButtonColor.State.Normal, true);
                lbMusic.text = multilang.getString("Off");
            }
        }

        if (btnEffect != null)
        {
            if (sb.IsEffectOn())
            {
                btnEffect.normalSprite = "option_on";
                btnEffect.SetState(UIButtonColor.State.Normal, true);
                lbEffect.text = multilang.getString("On");
            }
            else
            {
                btnEffect.normalSprite = "option_off";
                btnEffect.SetState(UIButtonColor.State.Normal, true);
                lbEffect.text = multilang.getString("Off");
            }
        }

        if (btnGoogle != null)
        {
            if (sb.IsGooglePlusLogin())
            {
                btnGoogle.normalSprite = "option_on";
                btnGoogle.SetState(UIButtonColor.State.Normal, true);
                if (lbGoogle != null) lbGoogle.text = multilang.getString("On");
            }
            else
            {
                btnGoogle.normalSprite = "option_off";
                btnGoogle.SetState(UIButtonColor.State.Normal, true);
                if (lbGoogle != null) lbGoogle.text = multilang.getString("Off");
            }
        }
    }

	// Update is called once per frame
	void Update () {
        // Deferred to the first frame, which runs after every Awake in the scene.
        if (bFirst)
        {
            bFirst = false;
            if (MultiLanguageScript.constmultilang == null)
            {
                MultiLanguageScript.LoadLanguage();
            }
            UpdateLanguage();
        }
	}

    public void MusicOnOff()
    {
        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;

        // The parameterless setter inverts the current state, e.g. on becomes off.
        sb.SetMusicOn();

        if (sb.IsMusicOn())
        {
            // Applies to the assigned AudioSource straight away; GM_Main sets its own mute only in
            // Awake.
            mainaudio.mute = false;
            if (btnMusic != null)
            {
                btnMusic.normalSprite = "option_on";
                lbMusic.text = multilang.getString("On");
            }
        }
        else
        {
            mainaudio.mute = true;
            if (btnMusic != null)
            {
                btnMusic.normalSprite = "option_off";
                lbMusic.text = multilang.getString("Off");
            }
        }

        // Saved at once so other SharedBehaviour instances, such as GM_Main's in HideOption, see
        // the change when they Load.
        sb.Save();
    }

    public void EffectOnOff()
    {
        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;

        // Only the stored flag and label change here; nothing in this class plays or silences
        // effects.
        sb.SetEffectOn();

        if (sb.IsEffectOn())
        {
            if (btnEffect != null)
            {
                btnEffect.normalSprite = "option_on";
                lbEffect.text = multilang.getString("On");
            }
        }
        else
        {
            if (btnEffect != null)
            {
                btnEffect.normalSprite = "option_off";
                lbEffect.text = multilang.getString("Off");
            }
        }

        sb.Save();
    }

    public void GoogleOnOff()
    {
        MultiLanguageScript multilang = MultiLanguageScript.constmultilang;

        sb.SetGooglePlusLogin();

        if (sb.IsGooglePlusLogin())
        {
            if (btnGoogle != null)
            {
                btnGoogle.normalSprite = "option_on";
                if (lbGoogle != null) lbGoogle.text = multilang.getString("On");
            }
            // The authentication result is not used: the flag stays on and is saved whether
            // sign-in succeeds or fails.
            PlayGamesPlatform.Activate();
            PlayGamesLocalUser localUser = new PlayGamesLocalUser(PlayGamesPlatform.Instance);
            if (!localUser.authenticated)
            {
                localUser.Authenticate(TestGooglePlayResult);
            }
        }
        else
        {
            // Turning off changes only the stored flag; no Play Games call is made.
            if (btnGoogle != null)
            {
                btnGoogle.normalSprite = "option_off";
                if (lbGoogle != null) lbGoogle.text = multilang.getString("Off");
            }
        }

        sb.Save();
    }

    public void TestGooglePlayResult(bool result)
    {

    }
}
