// Stand-ins for the AdMob plug-in (an ad service, not rebuilt): no network and no real ads; a shown
// interstitial is a line on the console and a count.
using UnityEngine;

public class AdmobVNTIS_Interstitial : MonoBehaviour {
	bool isLoaded;
	public int shownCount;

	/// <summary>Loads one ad.</summary>
	public void prepareInterstitial () {
		isLoaded = true;
	}

	/// <summary>Shows the loaded ad; with none loaded, shows nothing.</summary>
	public void showInterstitial () {
		if (isLoaded) {
			isLoaded = false;
			shownCount++;
			Debug.Log ("[ad] interstitial shown");
		}
	}
}

/// <summary>The banner: the game calls none of its members.</summary>
public class AdmobVNTIS : MonoBehaviour {
}
