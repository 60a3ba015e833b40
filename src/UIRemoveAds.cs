using UnityEngine;

public class UIRemoveAds : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		if (!Configure.instance.isShowAds) {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
