using UnityEngine;
using UnityEngine.Advertisements; 

public class UnityAdsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
	
	}
	
	// Update is called once per frame
	void Update () {
        // Checked every frame, so an ad is shown each time one becomes ready.
        if (Advertisement.isReady())
        {
            Advertisement.Show();
        }
	
	}
}
