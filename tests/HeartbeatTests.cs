/*
 * Tests the Admob heartbeat and banner. The first test runs the built game as a separate process
 * behind a local HTTPS proxy and reads what the stats server logged. The others run the game
 * in-process and reach private heartbeat members by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using UnityEngine;
using Xunit;

public class HeartbeatTests
{
	[Fact]
	public void TheHeartbeatReachesTheStatsServerOverHttpsThroughTheProxy()
	{
		string pem = Path.GetTempFileName();
		X509Certificate2 certificate = StatsServer.Certificate(pem);
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		StringWriter log = new StringWriter();
		// The server thread writes through the synchronized wrapper while this thread polls the
		// underlying StringWriter.
		TextWriter shared = TextWriter.Synchronized(log);
		new Thread(() =>
		{
			try { StatsServer.Serve(listener, certificate, shared); }
			catch (SocketException) { }
		}) { IsBackground = true }.Start();

		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		// HTTPS requests from the child go through the test's listener as a proxy, and
		// SSL_CERT_FILE points it at the PEM written by StatsServer.Certificate.
		start.Environment["https_proxy"] = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		start.Environment["SSL_CERT_FILE"] = pem;
		using (Process game = Process.Start(start))
		{
			game.StandardInput.WriteLine("wait 1");
			// Polls for up to 20 seconds (200 tries of 100 ms) until a heartbeat shows in the log.
			for (int i = 0; i < 200 && !log.ToString().Contains("heartbeat"); i++) Thread.Sleep(100);
			game.StandardInput.WriteLine("quit");
			Assert.True(game.WaitForExit(20000));
		}
		listener.Stop();
		string entry = log.ToString();
		Assert.Contains(" stats.example:443 POST /FriUserMonitor.do HTTP/1.1", entry);
		Assert.Contains(" deviceUuid=" + SystemInfo.deviceUniqueIdentifier + " appNm=SolitaireUnity regNm=user bActive=Y (heartbeat 1 from this device)", entry);
	}

	[Fact]
	public void QuittingStopsTheHeartbeatThread()
	{
		Play.Launch();
		// The heartbeat object is taken before quitting so that its run method can still be called
		// after the engine has shut down.
		object heartbeat = typeof(Admob).GetField("st", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameObject.Find("Admob").GetComponent<Admob>());
		Game.Do("quit");
		Engine.Shutdown();
		// A fresh launch after this one keeps its own Admob again.
		typeof(Admob).GetField("COUNT", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		Thread run = new Thread(() => heartbeat.GetType().GetMethod("run").Invoke(heartbeat, null)) { IsBackground = true };
		run.Start();
		// run must return within 5 seconds once the game has quit, so its loop has to stop rather
		// than keep beating.
		Assert.True(run.Join(5000));
	}

	[Fact]
	public void TheBannerIsShownAndHidden()
	{
		Play.Launch();
		Admob admob = GameObject.Find("Admob").GetComponent<Admob>();
		admob.ShowAdmob();
		admob.HideAdmob();
		Assert.Equal(new[] { "ad shown: banner ca-app-pub-0000000000000000/0000000000 (320x50, Bottom)", "ad hidden: banner ca-app-pub-0000000000000000/0000000000 (320x50, Bottom)" }, Engine.lines);
	}

	[Fact]
	public void CancellingTheSignInPromptSavesSignInOff()
	{
		// GooglePlusLogin 2 launches signed out, so Ranking asks to sign in first.
		Play.Launch(("GooglePlusLogin", 2));
		Game.Do("click Ranking");
		// Switched on elsewhere while the prompt is open; its Cancel signs out again.
		PlayerPrefs.SetInt("GooglePlusLogin", 1);
		string screen = Game.Do("click Cancel");
		Assert.DoesNotContain("popup open", screen);
		Assert.DoesNotContain("leaderboard", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("GooglePlusLogin"));
	}
}
