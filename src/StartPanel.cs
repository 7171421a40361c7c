/*
 * Runs the main menu. ShowStartPanel activates the panel, slides upPart and downPart to y 0 and
 * shows the reached stage as the record. When downPart's slide finishes, the start button begins
 * pulsing and the best-record badge pops in with a wobble. HideStartPanel plays both slides
 * backwards; when downPart is rewound to its start, the panel deactivates itself. isInStartPanel
 * is true only between Show and Hide and gates quitting with Escape. The start button resets lives
 * and fruit, restarts at stage 1 and shows the gaming panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class StartPanel : MonoBehaviour
{
    public Button startButton;
    Tweener startButtonTweener;

    public Transform upPart;
    Tweener upPartTweener;
    public Transform downPart;
    Tweener downPartTweener;

    public Transform bestRecord;
    Sequence bestRecordAppear;
    Tweener bestRecordDisappear;
    public Text record;

    private bool isInStartPanel;

    private void Awake()
    {
        // Endless yoyo between scale 1 and 1.15, 0.7 s each way.
        startButtonTweener = startButton.transform.DOScale(Vector3.one * 1.15f, 0.7f).SetLoops(-1, LoopType.Yoyo);
        startButtonTweener.Pause();

        bestRecordAppear = DOTween.Sequence();
        bestRecordAppear.Append(bestRecord.DOScale(1.1f, 0.3f));
        bestRecordAppear.Append(bestRecord.DOScale(0.9f, 0.1f));
        bestRecordAppear.Append(bestRecord.DOScale(1f, 0.1f));
        // After the 20° wobble, the badge settles at a 10° tilt, not upright.
        bestRecordAppear.Append(bestRecord.DOLocalRotate(new Vector3(0f, 0f, 20f), 0.1f).SetLoops(3, LoopType.Yoyo));
        bestRecordAppear.Append(bestRecord.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.15f));
        bestRecordAppear.Pause();

        // Replayed in HideStartPanel to shrink the badge over 0.7 s.
        bestRecordDisappear = bestRecord.DOScale(0f, 0.7f);

        upPartTweener = upPart.DOLocalMoveY(0f, 0.7f);
        upPartTweener.Pause();
        downPartTweener = downPart.DOLocalMoveY(0f, 0.7f);
        downPartTweener.Pause();
        // Fires only when the slide-in reaches its end, so the pulse and badge start after the
        // menu is in place.
        downPartTweener.onComplete = () => 
        {
            startButtonTweener.Restart(true);

            bestRecord.localScale = Vector3.zero;
            bestRecordAppear.Restart(true);
        };
        // Fires when PlayBackwards brings the slide back to its start, so deactivation waits for
        // the slide-out to finish.
        downPartTweener.onRewind = () => 
        {
            this.gameObject.SetActive(false);
        };
        bestRecord.localScale = Vector3.zero;
    }

    private void Update()
    {
        if(isInStartPanel && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape does not quit while the choose-knife panel is open.
            if(!UIManager.instance.chooseKnifePanel.isChooseKnifePanelIn)
            {
                Application.Quit();
            }
        }
    }

    public void ShowStartPanel()
    {
        this.gameObject.SetActive(true);

        upPartTweener.Restart(true);
        downPartTweener.Restart(true);

        record.text = GameManager.instance.playerData.reachedStage.ToString();

        isInStartPanel = true;
    }

    public void HideStartPanel()
    {
        upPartTweener.PlayBackwards();
        downPartTweener.PlayBackwards();
        bestRecordDisappear.Restart(true);

        // Turns off the Escape quit once the menu is left.
        isInStartPanel = false;
    }

    public void StartButtonClick()
    {
        GameManager.instance.playerLife = 3;
        GameManager.instance.fruitCount = 0;
        UIManager.instance.gamingPanel.RefreshLife();

        // Lives, fruit and the life display are reset before RestartGame(1), the same order as the
        // result panel's restart.
        GameManager.instance.RestartGame(1);

        HideStartPanel();

        UIManager.instance.gamingPanel.ShowGamingPanel();
    }

    public void ChangeKnifeBtnClick()
    {
        UIManager.instance.chooseKnifePanel.ShowChangeKnifePanel();
    }

    public void ShareBtnClick()
    {
        Debug.Log("ShareBtnClick");
        FBOperator.instance.SendShareEvent();
        FBOperator.instance.ShareLink();
    }

    public void RateBtnClick()
    {
        Debug.Log("RateBtnClick");
        FBOperator.instance.SendRateEvent();
        // The store page opens only on Android; on other platforms only the event is sent.
        if (Application.platform == RuntimePlatform.Android)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.IxtaTix.KnifeMaster.GooglePlay");
    }
}
