/*
 * Runs the game-over panel: a paused DOTween pop-in sequence, a shrink-out tween and two looping
 * button pulses are built once in Start, then replayed by ShowLosePanel and HideLosePanel. The
 * panel offers one of two ads depending on GameManager.playerLife, and ad completion hides it and
 * resumes play through other singletons. A cancel button appears after a delay and leads to the
 * result panel instead.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LosePanel : MonoBehaviour
{

    public bool isLosePanelAppear;
    public Button ShowPicAdButton;
    DG.Tweening.Tweener picAdBtnTweener;
    public Button ShowVideoAdButton;
    DG.Tweening.Tweener videoAdBtnTweener;
    public Text stageText;
    public Button cancelButton;
    public Transform objs;
    Sequence appearTweener;
    Tweener disappearTweener;
    /// <summary>
    /// All tweens are created paused for later Restart calls; the appear callback uses
    /// picAdBtnTweener before it is assigned below, which works only because that callback runs
    /// after Start ends.
    /// </summary>
    void Start()
    {
        objs.transform.localScale = Vector3.zero;
        appearTweener = DOTween.Sequence();
        appearTweener.AppendInterval(0.75f);
        appearTweener.AppendCallback(()=> 
        {
            gameObject.SetActive(true);
            GameManager.instance.soundPlayer.PlayOneShot(ResManager.instance.gameOverSound);
        });
        // Overshoot pop; the whole sequence lasts 0.75 + 0.3 + 0.1 + 0.1 + 0.1 = 1.35 seconds.
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 1.5f, 0.3f));
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 0.9f, 0.1f));
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 1.1f, 0.1f));
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 1, 0.1f));
        appearTweener.AppendCallback(()=> 
        {
            picAdBtnTweener.Restart();
            videoAdBtnTweener.Restart();
        });
        appearTweener.Pause();

        disappearTweener = objs.transform.DOScale(Vector3.zero, 0.5f);
        // Pulses stop and the object deactivates only once the 0.5-second shrink completes.
        disappearTweener.onComplete = () =>
        {
            picAdBtnTweener.Pause();
            videoAdBtnTweener.Pause();
            gameObject.SetActive(false);
        };
        disappearTweener.Pause();

        picAdBtnTweener = ShowPicAdButton.transform.DOScale(Vector3.one * 1.1f, 0.5f);
        // -1 loops in Yoyo mode scales 1 to 1.1 and back every 0.5 seconds until paused.
        picAdBtnTweener.SetLoops(-1,LoopType.Yoyo);
        picAdBtnTweener.Pause();

        videoAdBtnTweener = ShowVideoAdButton.transform.DOScale(Vector3.one * 1.1f, 0.5f);
        videoAdBtnTweener.SetLoops(-1, LoopType.Yoyo);
        videoAdBtnTweener.Pause();

        // Stays hidden until the appear sequence's callback reactivates it.
        gameObject.SetActive(false);
    }


    public void ShowLosePanel() 
    {
        appearTweener.Restart();
        isLosePanelAppear = true;
        stageText.text = GameManager.instance.curStageInfo.stageID.ToString();
        cancelButton.gameObject.SetActive(false);
        // Remaining lives offer the interstitial, otherwise the reward video.
        if (GameManager.instance.playerLife > 0)
        {
            ShowPicAdButton.gameObject.SetActive(true);
            ShowVideoAdButton.gameObject.SetActive(false);
        }
        else
        {
            ShowPicAdButton.gameObject.SetActive(false);
            ShowVideoAdButton.gameObject.SetActive(true);
        }
        // Named by string, so renaming showCancelBtn breaks it; 3.5 seconds lands well after the
        // 1.35-second pop-in.
        Invoke("showCancelBtn", 3.5f);
    }

    public void HideLosePanel() 
    {
        disappearTweener.Restart();
        isLosePanelAppear = false;
    }

    void showCancelBtn() 
    {
        cancelButton.gameObject.SetActive(true);
    }

    public void ShowPicAd() 
    {
        FBOperator.instance.SendWatchPicAdEvent();
        IronAdManager.instance.ShowInterstitial();
        // The editor shows no real ad, so completion is simulated at once.
        if (Application.isEditor) 
        {
            Debug.Log("EditMode PicAd Finish");
            PicAdFinish();
        }
    }

    public void PicAdFinish()
    {
        IronAdManager.instance.loadInterstitial();
        UIManager.instance.losePanel.HideLosePanel();
        UIManager.instance.gamingPanel.ShowGamingPanel();
        GameManager.instance.AdFinish();
    }

    public void ShowVideoAd()
    {
        FBOperator.instance.SendWatchVideoAdEvent();
        IronAdManager.instance.ShowRewardVideo();
        if (Application.isEditor) 
        {
            Debug.Log("EditMode VideoAd Finish");
            VideoAdFinish();
        }
    }

    public void VideoAdFinish()
    {
        UIManager.instance.losePanel.HideLosePanel();
        UIManager.instance.gamingPanel.ShowGamingPanel();
        GameManager.instance.videoHasShowed = true;
        GameManager.instance.AdFinish();
        // The reward video restores the life count to 2.
        GameManager.instance.playerLife = 2;
        UIManager.instance.gamingPanel.RefreshLife();
    }

    public void CancelBtnClick()
    {
        // Same test as ShowLosePanel, so the event names the ad that was offered.
        if (GameManager.instance.playerLife > 0)
        {
            FBOperator.instance.SendUnWathPicAdEvent();
        }
        else
        {
            FBOperator.instance.SendUnWatchVideoAdEvent();
        }
        HideLosePanel();
        GameManager.instance.RecoverAllObj();
        UIManager.instance.resultPanel.ShowResultPanel();
    }
}
