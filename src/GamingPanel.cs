/*
 * Updates the in-game HUD from GameManager state. It shows knife marks, fruit marks with the
 * remaining lives, and a stage bar of six marks whose last mark is the boss icon. Awake briefly
 * activates the panel to collect each bar's Image children in hierarchy order and record the boss
 * icon's start position, then hides the panel again. InitKnifeBar sizes the knife bar to the
 * stage, RefreshKnifeBar reflects the knives used, and RefreshStageBar highlights progress within
 * the current group of six stages and animates the current mark.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamingPanel : MonoBehaviour
{
    public Button shootButton;
    public GameObject knifeBar;
    private Image[] knifeMark;

    public GameObject stageBar;
    private Image[] stageMark;
    private Vector3 originBossIconPos;
    public Text stageText;

    public Transform heart;
    public Text lifeText;

    public GameObject fruitBar;
    private Image[] fruitMark;

    void Awake()
    {
        gameObject.SetActive(true);
        knifeMark = knifeBar.GetComponentsInChildren<Image>();

        stageMark = stageBar.GetComponentsInChildren<Image>();
        // The last stage mark serves as the boss icon. Its recorded position is where non-boss
        // stages move it back to.
        originBossIconPos = stageMark[stageMark.Length - 1].transform.localPosition;

        fruitMark = fruitBar.GetComponentsInChildren<Image>();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新小刀条
    /// </summary>
    public void InitKnifeBar()
    {
        //重置
        for (int i = 0; i < GameManager.instance.curStageInfo.targetKnife; i++)
        {
            knifeMark[i].color = Color.white;
        }
        // Marks past the stage's target count are made clear, so the bar shows exactly targetKnife
        // slots. targetKnife must not exceed the number of marks.
        for (int i = GameManager.instance.curStageInfo.targetKnife; i < knifeMark.Length; i++)
        {
            knifeMark[i].color = Color.clear;
        }
    }

    public void RefreshKnifeBar()
    {
        int count = 0;
        // Example: targetKnife 7 and leftKnifeCount 3 gives marks 0 to 2 white and marks 3 to 6
        // black. Marks past 7 keep the clear colour set by InitKnifeBar.
        for (; count < GameManager.instance.leftKnifeCount; count++)
        {
            knifeMark[count].color = Color.white;
        }
        for (; count < GameManager.instance.curStageInfo.targetKnife; count++)
        {
            knifeMark[count].color = Color.black;
        }
    }

    public void RefreshLife()
    {
        //水果计数
        int fruitIndex = GameManager.instance.fruitCount % 8;
        int count = 0;
        // The loop is inclusive, so fruitCount 10 gives index 2 and three full-white marks, with
        // the rest at quarter alpha. Even fruitCount 0 lights mark 0. The bar needs at least eight
        // marks.
        for (; count <= fruitIndex; count++)
        {
            fruitMark[count].color = Color.white;
        }
        for (; count < fruitMark.Length; count++)
        {
            fruitMark[count].color = new Color(1, 1, 1, 0.25f);
        }
        //生命计数
        lifeText.text = "X " + (GameManager.instance.playerLife - 1);
    }

    public void GetLifeAnimation()
    {
        // The heart jumps to four times its size and shrinks back to normal over 0.5s.
        heart.localScale = Vector3.one * 4;
        Tweener tw = heart.DOScale(Vector3.one, 0.5f);
        tw.SetAutoKill(true);
    }

    public void GetFruitAnimation(int count)
    {
        // A count of 0 plays nothing. Any other count pops that fruit mark from 8x down to normal
        // and must be a valid mark index.
        if (count == 0)
            return;
        fruitMark[count].transform.localScale = Vector3.one * 8;
        Tweener tw = fruitMark[count].transform.DOScale(Vector3.one, 0.5f);
        tw.SetAutoKill(true);
    }

    /// <summary>
    /// 刷新关卡条
    /// </summary>
    public void RefreshStageBar()
    {
        stageText.text = "LEVEL " + GameManager.instance.curStageID;
        // Stages repeat in groups of six: stage 8 gives (8-1)%6 = 1, and stage 6 or 12 gives 5,
        // the boss mark.
        int stageIndex = ( GameManager.instance.curStageID - 1 ) % 6;
        Debug.Log("StageIndex" + stageIndex);

        int count = 0;
        // Every mark's scale is reset to one first, which also restores marks shrunk to zero on a
        // previous boss stage.
        for (; count <= stageIndex; count++)
        {
            stageMark[count].color = new Color(1, 0.15f, 0.25f, 1);
            stageMark[count].transform.localScale = Vector3.one;
        }
        for (; count < stageMark.Length; count++)
        {
            stageMark[count].color = Color.white;
            stageMark[count].transform.localScale = Vector3.one;
        }
        //渐入动画  如果不是boss关
        if (stageIndex != 5)
        {
            // On a normal stage the current mark pops from 3x and settles at 1.3x, staying
            // enlarged. The boss icon returns to its recorded position.
            stageMark[stageIndex].transform.localScale = Vector3.one * 3;
            Tweener tweener1 = stageMark[stageIndex].transform.DOScale(Vector3.one * 1.3f, 0.5f);
            tweener1.SetAutoKill(true);
            tweener1.Play();

            Tweener tweener2 = stageMark[5].transform.DOLocalMove(originBossIconPos, 0.5f);
            tweener2.SetAutoKill(true);
        }
        else
        {
            for (int i = 0; i < stageIndex; i++)
            {
                // On the boss stage the five earlier marks shrink away, and the boss mark pops
                // from 2.5x to normal while moving to local position (1,1,1).
                Tweener tweener1 = stageMark[i].transform.DOScale(Vector3.zero, 0.5f);
                tweener1.SetAutoKill(true);
            }
            stageMark[stageIndex].transform.localScale = Vector3.one * 2.5f;
            Tweener tweener2 = stageMark[stageIndex].transform.DOScale(Vector3.one, 0.5f);
            tweener2.SetAutoKill(true);
            Tweener tweener3 = stageMark[stageIndex].transform.DOLocalMove(Vector3.one, 0.5f);
            tweener3.SetAutoKill(true);
        }
    }

    public void ShootButtonClick()
    {
        // Shots are ignored while the current target is being destroyed.
        if(!GameManager.instance.curTarget.beDestroy)
            GameManager.instance.curKnife.Shoot();
    }

    public void ShowGamingPanel()
    {
        gameObject.SetActive(true);
    }

    public void HideGamingPanel()
    {
        gameObject.SetActive(false);
    }
}
