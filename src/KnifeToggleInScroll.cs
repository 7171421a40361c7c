/*
 * One entry in the knife-selection list, tied to one knife index. It shows a locked or unlocked
 * look and, when switched on, makes that knife the player's current one. Init applies the lock
 * state that ChooseKnifePanel assigned. ValueChanged acts only when the toggle turns on: it
 * updates the shared preview picture and the player data, then bounces the preview while the
 * panel's looping pulse is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获取皮肤后显示，点击实现改刀
/// </summary>
public class KnifeToggleInScroll : MonoBehaviour
{
    public Image usingKnifePic;
    public int knifeIndex;
    public Image knifePic;
    public Toggle toggle;

    public GameObject lockedNode;
    public GameObject unlockedNode;

    public bool isUnlocked;
    static TweenCallback cb;

    public void Init()
    {
        if (isUnlocked)
        {
            knifePic.sprite = ResManager.instance.knifePic[knifeIndex];
            toggle.interactable = true;

            lockedNode.SetActive(false);
            unlockedNode.SetActive(true);
        }
        else
        {
            toggle.interactable = false;

            lockedNode.SetActive(true);
            unlockedNode.SetActive(false);
        }
        // Init always leaves the toggle off; ChooseKnifePanel then calls ActiveToggle for the
        // knife in use.
        toggle.isOn = false;
    }

    public void ActiveToggle()
    {
        toggle.isOn = true;
        usingKnifePic.sprite = knifePic.sprite;
        knifePic.color = Color.white;
    }

    public void UnlockToggle()
    {
        knifePic.sprite = ResManager.instance.knifePic[knifeIndex];
        toggle.interactable = true;

        lockedNode.SetActive(false);
        unlockedNode.SetActive(true);
    }

    public void ValueChanged(bool isChoose)
    {
        // Changes to off are ignored, so only the newly chosen toggle writes usingKnifeIndex.
        if (!toggle.isOn)
        {
            return;
        }
        usingKnifePic.sprite = ResManager.instance.knifePic[knifeIndex];
        knifePic.color = Color.white;
        GameManager.instance.playerData.usingKnifeIndex = knifeIndex;

        Sequence tw = DOTween.Sequence();
        Transform tf = usingKnifePic.transform;

        UIManager.instance.chooseKnifePanel.StopUsingKnifeTweener();
        // The preview drops from 10x to 0.9x in 0.2s, overshoots to 1.1x, then settles at 1. After
        // these 0.3s the callback restarts the pulse.
        tf.localScale = Vector3.one * 10;

        tw.Append(tf.DOScale(0.9f, 0.2f));
        tw.Append(tf.DOScale(1.1f, 0.05f));
        tw.Append(tf.DOScale(1f, 0.05f));
        tw.AppendCallback(() => {
            UIManager.instance.chooseKnifePanel.StartUsingKnifeTweener();
        });
    }
}
