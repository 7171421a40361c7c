/*
 * Shows the knife reward after a stage and grants that knife. Start builds the paused tweens and
 * deactivates the panel. ShowRewardPanel reads the reward index from the current stage info, sets
 * the sprite, adds the index to the owned list, unlocks the matching toggle and restarts
 * appearTweener. After a 0.75 s wait, that sequence activates the panel, pops objs, then slams the
 * knife image from 15x down to 1.3x, and this chains into an endless pulse. Both buttons hide the
 * panel and start the next stage; equipping also makes the knife the one in use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardPanel : MonoBehaviour
{
    public Transform objs;
    Sequence appearTweener;
    Tweener disappearTweener;

    public Image knifeImage;
    Tweener knifeImageTweener;
    Sequence knifeShake;
    Sequence kinfeScale;

    public int knifeIndex;

    // Use this for initialization
    void Start()
    {
        objs.transform.localScale = Vector3.zero;
        appearTweener = DOTween.Sequence();
        appearTweener.AppendInterval(0.75f);
        appearTweener.AppendCallback(() =>
        {
            // The panel is switched on only after the 0.75 s interval, from inside the sequence
            // rather than in ShowRewardPanel.
            this.gameObject.SetActive(true);
        });
        // Pop: 0 → 1.5 → 0.9 → 1.1 → 1 over 0.6 s, then a 0.2 s pause before the knife appears.
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 1.5f, 0.3f));
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 0.9f, 0.1f));
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 1.1f, 0.1f));
        appearTweener.Append(objs.transform.DOScale(Vector3.one * 1f, 0.1f));
        appearTweener.AppendInterval(0.2f);
        appearTweener.AppendCallback(() =>
        {
            // The knife jumps from the zero scale set in ShowRewardPanel to 15x, then
            // knifeImageTweener shrinks it to 1.3x in 0.15 s.
            knifeImage.transform.localScale = Vector3.one * 15f;
            knifeImageTweener.Restart(true);
        });
        appearTweener.Pause();

        disappearTweener = objs.transform.DOScale(Vector3.zero, 0.5f);
        disappearTweener.onComplete = () =>
        {
            this.gameObject.SetActive(false);
        };
        disappearTweener.Pause();

        knifeImageTweener = knifeImage.transform.DOScale(Vector3.one * 1.3f, 0.15f);
        knifeImageTweener.onComplete = () =>
        {
            kinfeScale.Restart(true);
        };
        knifeImageTweener.Pause();

        knifeShake = DOTween.Sequence();
        knifeShake.Append(knifeImage.transform.DOLocalMoveY(450f, 1f));
        knifeShake.Append(knifeImage.transform.DOLocalMoveY(400f, 1f));
        // SetLoops(-1) repeats forever, so HideRewardPanel has to pause these loops.
        knifeShake.SetLoops(-1);
        knifeShake.Pause();

        kinfeScale = DOTween.Sequence();
        kinfeScale.Append(knifeImage.transform.DOScale(Vector3.one * 1.5f, 1f));
        kinfeScale.Append(knifeImage.transform.DOScale(Vector3.one * 1.3f, 1f));
        kinfeScale.SetLoops(-1);
        kinfeScale.Pause();
        this.gameObject.SetActive(false);
    }

    public void ShowRewardPanel()
    {
        appearTweener.Restart(true);

        // Keeps the knife hidden until the appear sequence's callback scales it.
        knifeImage.transform.localScale = Vector3.zero;

        knifeIndex = GameManager.instance.curStageInfo.rewardKnifeIndex;
        knifeImage.sprite = ResManager.instance.knifePic[knifeIndex];

        GameManager.instance.playerData.ownKnifeIndex.Add(knifeIndex);
        UIManager.instance.chooseKnifePanel.knifeToggles[knifeIndex].UnlockToggle();
    }

    public void HideRewardPanel()
    {
        disappearTweener.Restart(true);
        // Stops the knife tweens and shrinks the knife to zero over 0.5 s, in step with the
        // panel's own 0.5 s shrink.
        knifeImageTweener.PlayBackwards();
        knifeShake.Pause();
        kinfeScale.Pause();
        knifeImage.transform.DOScale(Vector3.zero, 0.5f);
    }

    public void EquipBtnClick()
    {
        HideRewardPanel();

        // The in-use index is set before ReChoose so the choose panel shows the new knife.
        GameManager.instance.playerData.usingKnifeIndex = knifeIndex;
        UIManager.instance.chooseKnifePanel.ReChoose(knifeIndex);

        GameManager.instance.StartNextStage();
    }

    public void PassBtnClick()
    {
        HideRewardPanel();

        GameManager.instance.StartNextStage();
    }
}
