/*
 * Drives the knife-selection panel. One reusable tween slides its content in and out, and a
 * looping pulse plays on the picture of the knife in use. Awake builds both tweens paused and
 * leaves the object active so that Start runs. Start maps each toggle under the toggle root by
 * child order, marks it unlocked if the player owns that index, switches on the knife in use, and
 * then hides the panel. Showing restarts the slide; hiding plays it backwards, and reaching the
 * start deactivates the panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseKnifePanel : MonoBehaviour
{
    public Transform backButton;
    public Transform objs;
    private Tweener objsIn;
    public Transform toggleRoot;
    public GameObject togglePrefab;
    public Image playerUsingKnifePic;
    private Tweener usingKinfeTweener;

    public bool isChooseKnifePanelIn = false;

    public Dictionary<int, KnifeToggleInScroll> knifeToggles = new Dictionary<int, KnifeToggleInScroll>();

    void Awake()
    {
        // The slide starts from wherever objs sits in the scene, so playing it backwards returns
        // objs to that x before onRewind hides the panel.
        objsIn = objs.DOLocalMoveX(0, 0.5f, false);
        objsIn.onRewind = () =>
        {
            gameObject.SetActive(false);
        };
        objsIn.Pause();

        usingKinfeTweener = playerUsingKnifePic.transform.DOScale(1.1f, 1).SetLoops(-1, LoopType.Yoyo).Pause();
        gameObject.SetActive(true);
    }

    private void Start()
    {
        playerUsingKnifePic.sprite = ResManager.instance.knifePic[GameManager.instance.playerData.usingKnifeIndex];

        KnifeToggleInScroll[] toggleScripts = toggleRoot.GetComponentsInChildren<KnifeToggleInScroll>();
        for (int i = 0; i < toggleScripts.Length; i++)
        {
            // The key is the child's position in hierarchy order and is reused as the knife index,
            // so toggle order must match ResManager's knifePic order.
            knifeToggles.Add(i, toggleScripts[i]);
        }

        for (int i = 0; i < toggleScripts.Length; i++)
        {
            knifeToggles[i].knifeIndex = i;
            knifeToggles[i].toggle.isOn = false;
            if (GameManager.instance.playerData.ownKnifeIndex.Contains(knifeToggles[i].knifeIndex))
            {
                knifeToggles[i].isUnlocked = true;
            }
            else
            {
                knifeToggles[i].isUnlocked = false;
            }
            knifeToggles[i].Init();
            if (GameManager.instance.playerData.usingKnifeIndex == knifeToggles[i].knifeIndex)
            {
                knifeToggles[i].ActiveToggle();
            }
        }
        gameObject.SetActive(false);
    }

    public void ReChoose(int index)
    {
        // Only the toggle keyed by index ends up on. An index with no toggle turns every toggle
        // off.
        foreach (var item in knifeToggles)
        {
            if (item.Key == index)
            {
                item.Value.toggle.isOn = true;
                continue;
            }
            else
            {
                item.Value.toggle.isOn = false;
                continue;
            }
        }
    }

    public void ShowChangeKnifePanel()
    {
        gameObject.SetActive(true);
        objsIn.Restart();
        isChooseKnifePanelIn = true;
    }

    public void HideChangeKnifePanel()
    {
        objsIn.PlayBackwards();
        isChooseKnifePanelIn = false;
    }

    public void BackBtnClick()
    {
        HideChangeKnifePanel();
    }

    public void StartUsingKnifeTweener()
    {
        usingKinfeTweener.Play();
    }

    public void StopUsingKnifeTweener()
    {
        usingKinfeTweener.Pause();
    }
}
