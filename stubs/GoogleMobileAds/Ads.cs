// Stand-in for the Google Mobile Ads plug-in: no ad network. An ad counts as loaded once LoadAd was
// called; showing or hiding one prints a line.
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			/// <summary>
			/// The built request is always empty, whereas the plug-in's builder also carries
			/// keywords and test devices into the request.
			/// </summary>
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public int width, height;
		public AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public class BannerView
	{
		IGoogleMobileAdsBannerClient client = new AdClient();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }
		public void Destroy() { client.DestroyBannerView(); }
	}

	public class InterstitialAd
	{
		IGoogleMobileAdsInterstitialClient client = new AdClient();

		public InterstitialAd(string adUnitId)
		{
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public bool IsLoaded() { return client.IsLoaded(); }
		public void Show() { client.ShowInterstitial(); }
		public void Destroy() { client.DestroyInterstitial(); }
	}
}

namespace GoogleMobileAds.Common
{
	internal class AdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		string strAd;
		bool bLoaded;

		public void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize, GoogleMobileAds.Api.AdPosition position)
		{
			strAd = "banner " + adUnitId + " (" + adSize.width + "x" + adSize.height + ", " + position + ")";
		}

		public void CreateInterstitialAd(string adUnitId) { strAd = "interstitial " + adUnitId; }
		public void LoadAd(GoogleMobileAds.Api.AdRequest request) { bLoaded = true; }
		public bool IsLoaded() { return bLoaded; }
		public void ShowBannerView() { Engine.Print("ad shown: " + strAd); }
		public void HideBannerView() { Engine.Print("ad hidden: " + strAd); }
		public void ShowInterstitial() { Engine.Print("ad shown: " + strAd); }
		public void DestroyBannerView() { bLoaded = false; }
		public void DestroyInterstitial() { bLoaded = false; }
	}
}
