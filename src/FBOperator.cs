/*
 * Wraps the Facebook SDK for the game. Awake stores this object in the static instance and
 * initializes the SDK, activating the app in the init callback. The other methods each log one
 * named app event or share GameData.androidUrl, and only the level event carries a parameter.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FBOperator : MonoBehaviour
{
    public static FBOperator instance;

    void Awake()
    {
        instance = this;
        FB.Init(() =>
        {
            FB.ActivateApp();
        });
    }

    public void SendPassLevelEvent(string level)
    {
        FB.LogAppEvent("pass_level", null, new Dictionary<string, object>() { { "level", level } });
    }

    public void SendWatchPicAdEvent()
    {
        FB.LogAppEvent("watch_pic_ad");
    }

    public void SendWatchVideoAdEvent()
    {
        FB.LogAppEvent("watch_video_ad");
    }

    public void SendUnWathPicAdEvent()
    {
        FB.LogAppEvent("unwatch_pic_ad");
    }

    public void SendUnWatchVideoAdEvent()
    {
        FB.LogAppEvent("unwatch_video_ad");
    }

    public void SendShareEvent()
    {
        FB.LogAppEvent("share");
    }

    public void SendRateEvent()
    {
        FB.LogAppEvent("rate");
    }

    public void ShareLink()
    {
        FB.ShareLink(new System.Uri(GameData.androidUrl));
    }
}
