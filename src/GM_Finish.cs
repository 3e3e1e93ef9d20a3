/*
 * Runs once when the finish scene starts. It counts a successful game in saved data, and it
 * reports the score and threshold achievements to Google Play Games when the player is signed in.
 * It also translates the button labels and shows the current score. The other public methods are
 * button and key handlers that set Time.timeScale to 1 before loading scene 0 or 1.
 */
using UnityEngine;

public class GM_Finish : MonoBehaviour {

	public UILabel lbScore;
	
	public GameObject objButtons;
	
	SharedBehaviour sb = null;
	
	// Use this for initialization
	void Start () {
	
		sb = new SharedBehaviour();
		// Load comes before the increment and Save after, so the increased count is written back.
		sb.Load();
		sb.SuccessCount ++;
		sb.Save();
		
		if (sb.IsGooglePlusLogin())
		{
			Social.ReportScore(sb.nCurrentScore, "LEADERBOARD_ID", OnAddRanking);
			
			// 누적 성공 플레이
			if (sb.SuccessCount >= 10)
			{
				// The count itself is passed as the progress value: at 60 successes the 10 and 50
				// achievements each get 60, and the 100 one is not sent.
				Social.ReportProgress("ACHIEVEMENT_ID_SUCCESS_10", sb.SuccessCount, OnAddRanking);
			}
			if (sb.SuccessCount >= 50)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_SUCCESS_50", sb.SuccessCount, OnAddRanking);
			}
			if (sb.SuccessCount >= 100)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_SUCCESS_100", sb.SuccessCount, OnAddRanking);
			}
			
			// Every stage threshold up to the current stage is reported with the current
			// score. At stage 3, STAGE_1 through STAGE_3 are sent.
			if (sb.nCurrentStage >= 1)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_1", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 2)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_2", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 3)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_3", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 4)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_4", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 5)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_5", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 10)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_10", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 15)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_15", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 30)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_30", sb.nCurrentScore, OnAddRanking);
			}
			if (sb.nCurrentStage >= 60)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_STAGE_60", sb.nCurrentScore, OnAddRanking);
			}
			
			// Activation and sign-in sit inside the login check, so they only run when
			// IsGooglePlusLogin has already returned true.
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
			GooglePlayGames.PlayGamesPlatform.Activate();
			
			
			GooglePlayGames.PlayGamesLocalUser pLocalUser = new GooglePlayGames.PlayGamesLocalUser(GooglePlayGames.PlayGamesPlatform.Instance);
			
			if (pLocalUser.authenticated == false)
			{
				// Sign-in is started only when the user is not yet authenticated;
				// TestGooglePlayResult does nothing with the result.
				pLocalUser.Authenticate(TestGooglePlayResult);
			}
		}
		
		// Language data is loaded into the static constmultilang the first time any scene finds it
		// null.
		if (MultiLanguageScript.constmultilang == null)
		{
			MultiLanguageScript.LoadLanguage();
		}

		MultiLanguageScript multilang = MultiLanguageScript.constmultilang;
		
		UILabel[] lbArrays = objButtons.GetComponentsInChildren<UILabel>();
			
		bool forceON = false;
		// GetComponentsInChildren skips inactive objects by default, so an inactive button group
		// is switched on to collect its labels, then switched off again.
		if(lbArrays.Length ==0)
		{
			objButtons.SetActive(true);
			forceON = true;
			lbArrays = objButtons.GetComponentsInChildren<UILabel>();

		}
		
		foreach (UILabel lb in lbArrays)
		{
			// Each label's text is looked up by its GameObject name, so renaming a button object
			// changes which string it shows.
			lb.text = multilang.getString(lb.gameObject.name);
		}	
		if (forceON)
		{
			objButtons.SetActive(false);
		}
		
		
		// lbScore may be left unassigned in the scene, and the check keeps the score line from
		// throwing.
		if (lbScore != null)
		{
			lbScore.text = sb.nCurrentScore.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Time.timeScale = 1;
			// Escape leads back to scene 0, the same as MainMenu.
			Application.LoadLevel(0);
		}
		
	
	}
	
	public void RestartGame()
	{
		Time.timeScale = 1;
		// The score is reset before the game scene reloads, so the new game starts at 0.
		CardGame.nScore = 0;
		Application.LoadLevel(1);	
	}
	
	public void MainMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel(0);	
	}
	
	public void Ranking()
	{
		Social.ShowLeaderboardUI();	
	}
	
	public void TestGooglePlayResult(bool result)
	{
	}
	
	public void Quit()
	{
		Application.Quit();	
	}
	
	void OnAddRanking(bool success)
	{
		if(success)
		{
		}
	}
	
	public void OnClickAd()
	{
		Application.OpenURL("http://stats.example/jsp/ad/ad_google_friburger.jsp");	
	}
}
