// Stand-in for the Google Mobile Ads plug-in and its ad network, which are not here: the request
// and size types that the client interfaces name, and an interstitial client whose ad loads as soon
// as it is asked for and, when shown, writes one line and is opened and closed at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdSize
	{
	}
}

namespace GoogleMobileAds.Common
{
	internal class InterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		private readonly IAdListener _Listener;
		private string _AdUnitId;
		private bool _Loaded;

		public InterstitialClient(IAdListener listener)
		{
			_Listener = listener;
		}

		public void CreateInterstitialAd(string adUnitId)
		{
			_AdUnitId = adUnitId;
			_Loaded = false;
		}

		public void LoadAd(GoogleMobileAds.Api.AdRequest request)
		{
			_Loaded = true;
			_Listener.FireAdLoaded();
		}

		public bool IsLoaded()
		{
			return _Loaded;
		}

		public void ShowInterstitial()
		{
			if (_Loaded)
			{
				_Loaded = false;
				Console.WriteLine("ad: interstitial " + _AdUnitId);
				_Listener.FireAdOpened();
				_Listener.FireAdClosing();
				_Listener.FireAdClosed();
			}
		}

		public void DestroyInterstitial()
		{
			_Loaded = false;
		}
	}
}
