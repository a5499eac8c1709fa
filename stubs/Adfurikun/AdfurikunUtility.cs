// Stand-in for the Adfurikun ad SDK's banner object (not the SDK): it shows no ad and only keeps
// each slot's visible flag and shown state. Like the SDK's own object, it survives scene loads.
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour {
	public class BannerAd {
		public bool visible;
		public bool shown;
	}

	public BannerAd[] bannerAd = { new BannerAd(), new BannerAd() };

	void Start () {
		DontDestroyOnLoad (gameObject);
	}

	public void showBannerAd (int index) {
		bannerAd[index].shown = true;
	}

	public void hideBannerAd (int index) {
		bannerAd[index].shown = false;
	}
}
