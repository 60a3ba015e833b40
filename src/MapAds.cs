using UnityEngine;
using UnityEngine.UI;

public class MapAds : MonoBehaviour {

	void Start () {
		if(Configure.instance.isShowAds){
		}
	}
}
