using UnityEngine;

/// <summary>
/// Test hooks that call YAdsController with fixed types and labels; no rate check applies to type
/// 0.
/// </summary>
public class Test : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void ShowBannerClick()
    {
        YAdsController.ShowBanner("TOP");
    }


    public void ShowInsert()
    {
        YAdsController.ShowInsert(0, "Test_Insert");
    }
    public void ShowRewardVideo()
    {
        YAdsController.ShowVideo(0, "Test_video");
    }

    public void ShowFullVideo()
    {
        YAdsController.ShowFullVideo(0, "Test_full");
    }
}
