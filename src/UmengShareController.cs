using UnityEngine;

public class UmengShareController : MonoBehaviour {


	// Use this for initialization
	void Awake () {
		
	}
    private void Start()
    {
        // Starts the analytics session with the app key and the "taptap" channel, then opens the
        // "start" level event.
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "taptap");
        Umeng.GA.StartLevel("start"); 
    }

    // Update is called once per frame
    void Update () {
	
	}
}
