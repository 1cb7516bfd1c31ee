using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// Start loads the interstitial, and each show loads a new one, as an interstitial shows once. The
/// one request, with its test devices, is reused by every interstitial and by every banner load.
/// </summary>
public class AdmobAds : MonoBehaviour {

	private BannerView bannerview;
    private InterstitialAd interstitial;
    private AdRequest request;

	void Start(){
		interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
		bannerview = new BannerView("YOUR_BANNER_AD_UNIT_ID",AdSize.SmartBanner,AdPosition.TopLeft);
		AdRequest.Builder builder= new AdRequest.Builder();
		request=builder.AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		interstitial.LoadAd(request);
	}

	public void CallBanner(){

		bannerview.LoadAd(request);
    	bannerview.Show();

	}
	
	public void CallInter(){

       	interstitial.Show();
		interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
		interstitial.LoadAd(request);

	}
}
