// Stand-in for the ad service (AdMob): no ad is ever ready, and showing one shows nothing.
using UnityEngine;

public class AdMobHandler : MonoBehaviour
{
    public static AdMobHandler Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public bool IsAdsReady()
    {
        return false;
    }

    public void OnShowRewardVideo()
    {
        Debug.Log("ads: no reward video ready, nothing shown");
    }

    public void OnShowInterstitial()
    {
        Debug.Log("ads: no interstitial ready, nothing shown");
    }
}
