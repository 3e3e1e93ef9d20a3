/*
 * Drives the finish scene and the help pages through Game.Do commands, checking the screen text
 * each returns, saved prefs and reported Play Games calls.
 */
using UnityEngine;
using Xunit;

public class FinishHelpTests
{
	[Fact]
	public void FinishCountsTheWinShowsAndReportsTheScoreAndWiresItsButtons()
	{
		// A win at stage 2 after 9 earlier successes: finishing raises SuccessCount to 10 and
		// reports score 345 for stages 2 and 1, but nothing for stage 3.
		Play.Launch(("CurrentScore", 345), ("SuccessCount", 9), ("CurrentStage", 2));
		CardGame.nScore = 345;
		Application.LoadLevel(2);
		string screen = Game.Do("wait 1");
		Assert.Equal(10, PlayerPrefs.GetInt("SuccessCount"));
		Assert.Contains("label Score: 345", screen);
		Assert.Contains("label Retry: Retry", screen);
		Assert.Contains("label RankingScreen: Leaderboard", screen);
		Assert.Contains("play games: score 345 to LEADERBOARD_ID reported", screen);
		Assert.Contains("play games: progress 10 of ACHIEVEMENT_ID_SUCCESS_10 reported", screen);
		Assert.Contains("play games: progress 345 of ACHIEVEMENT_ID_STAGE_2 reported", screen);
		Assert.Contains("play games: progress 345 of ACHIEVEMENT_ID_STAGE_1 reported", screen);
		Assert.DoesNotContain("ACHIEVEMENT_ID_STAGE_3", screen);

		Assert.Contains("play games: leaderboard screen", Game.Do("click RankingScreen"));
		Assert.Contains("open http://stats.example/jsp/ad/ad_google_friburger.jsp", Game.Do("click Ad"));
		screen = Game.Do("click Retry");
		Assert.Contains("scene 1 loaded", screen);
		Assert.Contains("Score : 0", screen);
		// Retry left for scene 1, so the finish scene is loaded again to reach its Quit button.
		Application.LoadLevel(2);
		Game.Do("wait 1");
		Assert.Contains("application quit", Game.Do("click Quit"));
	}

	[Fact]
	public void HelpPagesTurnAndEscapeGoesBackAPageThenToTheMenu()
	{
		Play.Launch();
		Assert.Contains("sprite Help1: help1", Game.Do("click Help"));
		string screen = Game.Do("click Next");
		Assert.Contains("sprite Help2: help2", screen);
		Assert.DoesNotContain("Help1", screen);
		Assert.Contains("sprite Help1", Game.Do("click Back"));

		Game.Do("click Next");
		// From page 2, escape first goes back to page 1, and only the next escape returns to the
		// menu scene.
		screen = Game.Do("key escape");
		Assert.Contains("sprite Help1", screen);
		Assert.Contains("scene 0 loaded", Game.Do("key escape"));
		Game.Do("click Help");
		Assert.Contains("scene 0 loaded", Game.Do("click Main"));
	}
}
