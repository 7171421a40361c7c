/*
 * Shows two timed text tips. Each tip has two paired sequences, one fading the text's alpha and
 * one moving it on Y, with matching timings. The text fades in while sliding down, holds for 1.5
 * s, then fades out while rising to y 200, and the move sequence deactivates it at the end. The
 * monsterAlive tip starts 0.75 s after its call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
    public Text killMonster;
    Sequence killMonsterAppear;
    Sequence killMonsterMove;
    public Text monsterAlive;
    Sequence monsterAliveAppear;
    Sequence monsterAliveMove;
    public GameObject finialLevelTip;

    private void Awake()
    {
        killMonsterAppear = DOTween.Sequence();
        // Fade in 0.8 s, hold 1.5 s, fade out 0.8 s: 3.1 s, the same length as killMonsterMove.
        killMonsterAppear.Append(killMonster.DOFade(1f, 0.8f));
        killMonsterAppear.AppendInterval(1.5f);
        killMonsterAppear.Append(killMonster.DOFade(0f, 0.8f));
        killMonsterAppear.Pause();

        killMonsterMove = DOTween.Sequence();
        killMonsterMove.Append(killMonster.transform.DOLocalMoveY(-160f, 0.8f));
        killMonsterMove.AppendInterval(1.5f);
        killMonsterMove.Append(killMonster.transform.DOLocalMoveY(200f, 0.8f));
        // Only the move sequence deactivates the text; the fade sequence ends at the same moment.
        killMonsterMove.onComplete = () => 
        {
            killMonster.gameObject.SetActive(false);
        };
        killMonsterMove.Pause();

        monsterAliveAppear = DOTween.Sequence();
        // The 0.75 s lead is repeated in monsterAliveMove so the pair stays in step, 3.85 s in
        // total.
        monsterAliveAppear.AppendInterval(0.75f);
        monsterAliveAppear.Append(monsterAlive.DOFade(1f, 0.8f));
        monsterAliveAppear.AppendInterval(1.5f);
        monsterAliveAppear.Append(monsterAlive.DOFade(0f, 0.8f));
        monsterAliveAppear.Pause();

        monsterAliveMove = DOTween.Sequence();
        monsterAliveMove.AppendInterval(0.75f);
        monsterAliveMove.AppendCallback(() => 
        {
            // Activation waits for the 0.75 s delay, whereas TipKillMonster activates its text at
            // once.
            monsterAlive.gameObject.SetActive(true);
        });
        monsterAliveMove.Append(monsterAlive.transform.DOLocalMoveY(-50f, 0.8f));
        monsterAliveMove.AppendInterval(1.5f);
        monsterAliveMove.Append(monsterAlive.transform.DOLocalMoveY(200f, 0.8f));
        monsterAliveMove.onComplete = () => 
        {
            monsterAlive.gameObject.SetActive(false);
        };
        monsterAliveMove.Pause();
    }

    public void TipKillMonster()
    {
        killMonster.gameObject.SetActive(true);
        // Both sequences are restarted together so the fade and the move stay aligned.
        killMonsterMove.Restart(true);
        killMonsterAppear.Restart(true);
    }

    public void TipMonsterAlive()
    {
        // No SetActive here; monsterAliveMove's callback turns the text on after its delay.
        monsterAliveMove.Restart(true);
        monsterAliveAppear.Restart(true);
    }
}
