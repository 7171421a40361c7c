/*
 * Singleton that gives game code access to the UI panels; instance is set in Awake, so callers
 * must run after that.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public StartPanel startPanel;
    public GamingPanel gamingPanel;
    public LosePanel losePanel;
    public RewardPanel rewardPanel;
    public ResultPanel resultPanel;
    public ChooseKnifePanel chooseKnifePanel;
    public TipPanel tipPanel;

    public void Awake()
    {
        instance = this;
    }
}
