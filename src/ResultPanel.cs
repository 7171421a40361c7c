/*
 * Drives the game-over result screen with chained DOTween animations. Awake builds every tween
 * paused. ShowResultPanel resets the transforms, activates the panel, shows the current stage
 * number and restarts levelObjIn. That sequence's last callback slides the buttons in and, when
 * GameManager reports a new record, plays the record stamp. Hiding shrinks objs and then
 * deactivates the panel, and the two buttons either restart from stage 1 or return to the start
 * panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour
{
    public Text levelText;
    public Transform levelObj;
    Sequence levelObjIn;

    public Transform buttons;
    Tweener buttonsIn;

    public Transform objs;
    Tweener panelOut;

    public Transform newRecor;
    Sequence newRecordTweener;

    private void Awake()
    {
        levelObjIn = DOTween.Sequence();
        // Plays the game-over sound and hides the record badge so an earlier stamp is not visible
        // during the pop-in.
        levelObjIn.AppendCallback(() =>
        {
            GameManager.instance.soundPlayer.PlayOneShot(ResManager.instance.gameOverSound);

            newRecor.localScale = Vector3.zero;
            newRecor.gameObject.SetActive(false);
        });
        // Pop from the zero scale set in ShowResultPanel: 0 → 1.3 → 0.9 → 1.1 → 1, lasting 0.35 +
        // 3 × 0.1 = 0.65 s.
        levelObjIn.Append(levelObj.DOScale(1.3f, 0.35f));
        levelObjIn.Append(levelObj.DOScale(0.9f, 0.1f));
        levelObjIn.Append(levelObj.DOScale(1.1f, 0.1f));
        levelObjIn.Append(levelObj.DOScale(1f, 0.1f));
        levelObjIn.AppendCallback(() =>
        {
            // buttonsIn is assigned further down in Awake; the lambda reads the field when the
            // callback fires, so the order works.
            buttonsIn.Restart(true);

            if(GameManager.instance.isNewRecord)
            {
                // Clearing the flag means the stamp plays only once per record.
                GameManager.instance.isNewRecord = false;
                // Starting at 15x lets newRecordTweener's first step shrink it down to 0.9, like a
                // stamp hitting the screen.
                newRecor.localScale = Vector3.one * 15f;
                newRecor.gameObject.SetActive(true);
                newRecordTweener.Restart(true);
            }
        });
        levelObjIn.Pause();

        // Slides the buttons from the y of -1200 set in ShowResultPanel up to 0.
        buttonsIn = buttons.DOLocalMoveY(0f, 0.5f);
        buttonsIn.Pause();

        panelOut = objs.DOScale(0f, 0.5f);
        // Deactivation waits until the shrink has finished.
        panelOut.onComplete = () =>
        {
            this.gameObject.SetActive(false);
        };
        panelOut.Pause();

        newRecordTweener = DOTween.Sequence();
        newRecordTweener.Append(newRecor.DOScale(0.9f, 0.3f));
        newRecordTweener.Append(newRecor.DOScale(1.1f, 0.05f));
        newRecordTweener.Append(newRecor.DOScale(1f, 0.05f));

        // A yoyo with 3 loops goes forward, back, forward and ends at 20°, so the next step
        // returns it to 0°.
        newRecordTweener.Append(newRecor.DOLocalRotate(new Vector3(0f, 0f, 20f), 0.1f).SetLoops(3, LoopType.Yoyo));
        newRecordTweener.Append(newRecor.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f));
        newRecordTweener.Pause();
    }

    private void Update()
    {
        
    }

    public void ShowResultPanel()
    {
        // Undoes panelOut, which left objs at scale zero.
        objs.localScale = Vector3.one;
        levelObj.localScale = Vector3.zero;
        buttons.localPosition = new Vector3(0f, -1200f, 0f);

        this.gameObject.SetActive(true);

        levelText.text = GameManager.instance.curStageID.ToString();

        levelObjIn.Restart(true);
    }

    public void HideResultPanel()
    {
        panelOut.Restart(true);
    }

    public void RestartBtnClick()
    {
        HideResultPanel();

        // Lives and fruit are reset and the life display refreshed before the game restarts at
        // stage 1.
        GameManager.instance.playerLife = 3;
        GameManager.instance.fruitCount = 0;
        UIManager.instance.gamingPanel.RefreshLife();

        GameManager.instance.RestartGame(1);
        UIManager.instance.gamingPanel.ShowGamingPanel();
    }

    public void BackBtnClick()
    {
        HideResultPanel();

        UIManager.instance.startPanel.ShowStartPanel();
    }
}
