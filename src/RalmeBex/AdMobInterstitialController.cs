using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace RalmeBex {
	// Interstitial ad shown before a level loads. One instance, created on first use; it asks for
	// the next ad as soon as one has closed.
	class AdMobInterstitialController : IAdListener {

		// placeholder: the ad unit of a release build is set here
		private const string AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";

		private static AdMobInterstitialController _Instance = null;

		private IGoogleMobileAdsInterstitialClient _Client;

		// level to load once the ad has closed
		private string _Level = null;

		public static AdMobInterstitialController Instance {
			get {
				if(_Instance == null) {
					_Instance = new AdMobInterstitialController();
				}
				return _Instance;
			}
		}

		private AdMobInterstitialController() {
			_Client = new InterstitialClient(this);
			RequestInterstitial();
		}

		// create and load an ad
		private void RequestInterstitial() {
			_Client.CreateInterstitialAd(AD_UNIT_ID);
			_Client.LoadAd(new AdRequest());
		}

		// show the ad, then load the level when it closes; with no ad loaded, load it at once
		public void ShowInterstitialBeforeLoadlevel(string level) {
			if(_Client.IsLoaded()) {
				_Level = level;
				_Client.ShowInterstitial();
			} else {
				Application.LoadLevel(level);
			}
		}

		// IAdListener
		public void FireAdLoaded() {
		}

		public void FireAdFailedToLoad(string message) {
		}

		public void FireAdOpened() {
		}

		public void FireAdClosing() {
		}

		public void FireAdClosed() {
			if(_Level != null) {
				Application.LoadLevel(_Level);
				_Level = null;
			}
			_Client.DestroyInterstitial();
			RequestInterstitial();
		}

		public void FireAdLeftApplication() {
		}
	}
}
