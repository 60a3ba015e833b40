/*
 * Initialises ads when the map starts, then shows the entry interstitial if ads are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAds : MonoBehaviour {

	void Start () {
		AdsManager.Init();
		if(Configure.instance.isShowAds){
			AdsManager.AdsOnEnterMap();
		}
	}
}
