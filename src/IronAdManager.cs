/*
 * Connects the ironSource ads SDK to the lose panel. Awake stores the static instance, initializes
 * the SDK with appKey and subscribes to two events. A closed interstitial calls
 * losePanel.PicAdFinish, and a granted video reward calls VideoAdFinish, both through
 * UIManager.instance, so a UIManager must exist when either event fires.
 */
using UnityEngine;

public class IronAdManager : MonoBehaviour
{
    public static IronAdManager instance;
    private const string appKey = "YOUR_IRONSOURCE_APP_KEY";

    void Awake()
    {
        instance = this;
        IronSource.Agent.init(appKey);
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
    }

    public void loadInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    public void ShowInterstitial()
    {
        IronSource.Agent.showInterstitial();
    }

    public void ShowRewardVideo()
    {
        IronSource.Agent.showRewardedVideo();
    }

    void InterstitialAdClosedEvent()
    {
        UIManager.instance.losePanel.PicAdFinish();
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        UIManager.instance.losePanel.VideoAdFinish();
    }
}
