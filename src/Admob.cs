/*
 * Keeps one ad object alive across scene loads: the first Admob instance survives and later ones
 * are destroyed. On start it reads the device identifier, starts a background DThread and loads a
 * bottom banner. The worker reads the static Admob.deviceUniqueIdentifier and paused fields, and
 * OnApplicationPause sets paused, which skips each post while it is true. OnDestroy sets
 * stopthread, and the loop ends only after its current sleep.
 */
using UnityEngine;
using GoogleMobileAds.Api;

using System.Threading;
using System.IO;
using System.Text;
using System.Net;
using System;

/// <summary>
/// Worker that sends the device identifier and fixed app values as request headers in a loop; it
/// reads Admob's static fields, not a Unity object.
/// </summary>
class DThread {
	/// <summary>
	/// Set from the main thread in OnDestroy and checked only before each pass, so stopping can
	/// take up to 60 seconds.
	/// </summary>
	public bool stopthread = false;
	static public string deviceUniqueIdentifier;
	
	private string chknull(string str)
	{
		// Null becomes empty because Uri.EscapeDataString throws on a null argument.
		if (string.IsNullOrEmpty(str))
			return string.Empty;
		
		return str;
	}
	
	/// <summary>
	/// Runs until stopthread is set. It waits 60 seconds after every pass, even a paused one.
	/// </summary>
	public void run()
	{
		while (!stopthread)
		{
			if (Admob.paused == false)
			{
				sendHttp();
			}
			Thread.Sleep(60000);
		}	
	}
	
	public void sendHttp()
	{
		try{
			WebHeaderCollection myWebHeaderCollection = new WebHeaderCollection();

			myWebHeaderCollection["deviceUuid"] = Uri.EscapeDataString(chknull(Admob.deviceUniqueIdentifier));
			myWebHeaderCollection["appNm"] = Uri.EscapeDataString(chknull("SolitaireUnity"));
			myWebHeaderCollection["regNm"] = Uri.EscapeDataString(chknull("user"));
			myWebHeaderCollection["bActive"] = Uri.EscapeDataString(chknull("Y"));

			// The body is one space, so ContentLength is 1 and the data travels only in the
			// headers.
			String PostData = " ";

			HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create("https://stats.example/FriUserMonitor.do");
			
			byte[] data = Encoding.UTF8.GetBytes(PostData); 

			myRequest.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
			myRequest.Method = "POST";
			myRequest.Headers = myWebHeaderCollection;
			myRequest.ContentLength = data.Length;

			Stream newStream = myRequest.GetRequestStream();
			newStream.Write(data, 0, data.Length);
			newStream.Close();
			
			WebResponse myResponse = myRequest.GetResponse();
			Stream resStream = myResponse.GetResponseStream();

			WebHeaderCollection headers = myResponse.Headers;
			String result = headers["result"];

			myResponse.Close();
		}catch(Exception e){

			// Any failure, such as a network error or timeout, ends here with its stack trace on
			// the console, and the loop tries again after its sleep.
			string stackTrace = e.StackTrace;
			System.Console.Write(stackTrace);
		}
	}

}

public class Admob : MonoBehaviour {

	static public string deviceUniqueIdentifier = string.Empty;
	
	private static int COUNT = 0;
	private int index = -1;
	
    private static GoogleMobileAds.Api.BannerView bannerView;
	
	private DThread st;
	
	static public bool paused = false;
	
	void OnApplicationPause(bool pause)
	{
		paused = pause;
	}

	void Awake()
	{
		// COUNT is static, so the first Awake gets index 0 and keeps its object, while every later
		// copy gets 1, 2 and so on and is destroyed.
		index = COUNT;
		COUNT++;
		
		if (index == 0) {
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		
	}
	
	void Start () {
		// Set before the thread starts, so the first post carries the identifier.
		deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		
		st = new DThread();
		Thread t = new Thread(st.run);
		t.Start();
		
		bannerView = new BannerView("ca-app-pub-0000000000000000/0000000000", AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}
	
	void OnDestroy()
	{
		// st stays null if Start has not run for this instance.
		if (st != null) st.stopthread = true;
	}
	
	public void ShowAdmob()
	{
		// bannerView is static and set only in Start, so calling this before any Start has run
		// throws.
		bannerView.Show();
	}
	
	public void HideAdmob()
	{
		bannerView.Hide();
	}
	
	public bool getPause()
	{
		return paused;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
