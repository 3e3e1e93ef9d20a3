/*
 * Launches the menu scene with chosen prefs and drives it with Game.Do clicks, keys and language
 * choices, checking the returned screen text, saved PlayerPrefs and popup tweens.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuIsLabelledInTheSavedLanguage()
	{
		string screen = Play.Launch(("language", "Japanese"));
		Assert.Contains("label Title: ソリティア", screen);
		Assert.Contains("label PlayGame: ニューゲーム", screen);
		Assert.Contains("label Help: ヘルプ", screen);
	}

	[Fact]
	public void NewGameStartsAtStageOneAndAsksFirstWhenThereIsProgress()
	{
		Play.Launch();
		Assert.Contains("scene 1 loaded", Game.Do("click PlayGame"));

		// A saved stage above 1 counts as progress, so New Game asks before starting.
		Play.Launch(("CurrentStage", 3));
		CardGame.nScore = 570;
		string screen = Game.Do("click PlayGame");
		Assert.Contains("popup open: NewGamePopup", screen);
		Assert.Contains("label Message: Start a new game?", screen);
		screen = Game.Do("click OK");
		Assert.Contains("scene 1 loaded", screen);
		Assert.Contains("Score : 0", screen);
		// OK resets both the score shown and the saved stage to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentStage"));
	}

	[Fact]
	public void ContinueResumesAtTheHighestStage()
	{
		Play.Launch(("HighStage", 4), ("CurrentStage", 2));
		Assert.Contains("scene 1 loaded", Game.Do("click Continue"));
		// Continue moves the current stage up to the highest stage reached, from 2 to 4 here.
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentStage"));
	}

	[Fact]
	public void OptionsOpenAndCloseAndEscapeThenQuits()
	{
		Play.Launch();
		string screen = Game.Do("click Option");
		Assert.Contains("popup open: OptionPopup", screen);
		// The line starts with Music and the newline follows Close, so the popup's four buttons
		// are the only ones listed.
		Assert.Contains("buttons: Music Effect GoogleLogin Close\n", screen);

		screen = Game.Do("key escape");
		Assert.DoesNotContain("popup open", screen);
		Assert.Contains("buttons: PlayGame Continue Option", screen);
		// Escape with a popup open only closes it; the app keeps running.
		Assert.False(Engine.bQuit);

		Game.Do("click Option");
		Assert.DoesNotContain("popup open", Game.Do("click Close"));
		Assert.Contains("application quit", Game.Do("key escape"));
		Assert.True(Engine.bQuit);
	}

	[Fact]
	public void SwitchesAreSavedAndMusicOffMutesTheMenu()
	{
		Play.Launch();
		Game.Do("click Option");
		string screen = Game.Do("click Music");
		Assert.Contains("audio GM_Main: muted", screen);
		Assert.Contains("sprite Music: option_off", screen);
		Assert.Contains("label MusicState: Off", screen);
		Game.Do("click Effect");
		Assert.Contains("label GoogleLoginState: Off", Game.Do("click GoogleLogin"));
		// 2 is the saved value for off, for all three switches.
		Assert.Equal((2, 2, 2), (PlayerPrefs.GetInt("MusicOn"), PlayerPrefs.GetInt("EffectOn"), PlayerPrefs.GetInt("GooglePlusLogin")));

		// Launching with music saved off mutes the menu music from the start.
		Assert.Contains("audio GM_Main: muted", Play.Launch(("MusicOn", 2)));
	}

	[Fact]
	public void LeaderboardAndAchievementsOpenWhenSignedIn()
	{
		Assert.Contains("play games: signed in", Play.Launch());
		Assert.Contains("play games: leaderboard screen", Game.Do("click Ranking"));
		Assert.Contains("play games: achievements screen", Game.Do("click Achievements"));
	}

	[Fact]
	public void SigningInThroughThePromptOpensTheScreenAsked()
	{
		// With sign-in saved off, launch does not sign in, and both Play Games screens wait behind
		// the prompt.
		Assert.DoesNotContain("signed in", Play.Launch(("GooglePlusLogin", 2)));
		string screen = Game.Do("click Achievements");
		Assert.Contains("popup open: LoginPopup", screen);
		Assert.Contains("label Message: Sign in with Google", screen);
		Assert.DoesNotContain("achievements screen", screen);

		screen = Game.Do("click OK");
		Assert.Contains("play games: signed in", screen);
		Assert.Contains("play games: achievements screen", screen);
		Assert.DoesNotContain("popup open", screen);
		// Signing in through the prompt saves the switch back on, as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("GooglePlusLogin"));
	}

	[Fact]
	public void ChoosingALanguageRelabelsTheMenuAndSavesIt()
	{
		Play.Launch();
		string screen = Game.Do("choose Russian");
		Assert.Contains("label PlayGame: Новая игра", screen);
		Assert.Contains("sprite Flag: Flag_Russia", screen);
		Assert.Equal("Russian", PlayerPrefs.GetString("language"));
	}

	[Fact]
	public void PopupGrowsWithTheTweenAndCancelShrinksAndHidesIt()
	{
		Play.Launch(("CurrentStage", 3));
		GameObject popup = GameObject.Find("NewGamePopup");
		// The click is sent directly and frames are stepped by hand so that the tween can be
		// caught part way, between half and just under full size after three frames.
		GameObject.Find("PlayGame").SendMessage("OnClick");
		for (int i = 0; i < 3; i++) Engine.Frame();
		Assert.InRange(popup.transform.localScale.x, 0.5f, 0.99f);
		Game.Do("wait 1");
		Assert.Equal(1f, popup.transform.localScale.x, 3);
		Assert.Equal(-1f, GameObject.Find("NewGamePopupPanel").transform.localPosition.z);

		string screen = Game.Do("click Cancel");
		Assert.DoesNotContain("popup open", screen);
		Assert.DoesNotContain("scene 1", screen);
		Assert.Equal(0.1f, popup.transform.localScale.x, 3);
		// Cancel shrinks the popup back to 0.1 and leaves the saved stage at 3.
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentStage"));
	}
}
