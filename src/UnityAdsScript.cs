using UnityEngine;
using UnityEngine.Advertisements; 

public class UnityAdsScript : MonoBehaviour {

	private bool show_ads = false;

	// Use this for initialization
	void Start () {

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
	
	}
	
	// Update is called once per frame
	void Update () {
        // An ad is shown once, the first time one is ready.
        if (show_ads == false && Advertisement.IsReady())
        {
            show_ads = true;
            Advertisement.Show();
        }
	
	}
}
