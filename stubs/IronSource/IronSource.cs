// Stand-in for the ironSource ads SDK: prints what it is told; an ad shown is closed or rewarded at once.
using System;

public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
    public static Action onInterstitialAdClosedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
}

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    /// <summary>
    /// Clears every handler on both events; the ironSource SDK leaves subscribers in place.
    /// </summary>
    public void init(string appKey)
    {
        Console.WriteLine("IronSource: init with app key " + appKey);
        IronSourceEvents.onInterstitialAdClosedEvent = null;
        IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
    }

    public void loadInterstitial()
    {
        Console.WriteLine("IronSource: load interstitial");
    }

    public void showInterstitial()
    {
        Console.WriteLine("IronSource: show interstitial, closed");
        IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }

    public void showRewardedVideo()
    {
        Console.WriteLine("IronSource: show rewarded video, rewarded");
        IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
    }
}
