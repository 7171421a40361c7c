/*
 * Shows the boss-stage banner: PlayBossFightAnimation waits 1 s, then Play shows the object, runs
 * the Spine animation once on track 0, plays its sound and a tip, and Hide hides it 2 s later.
 */
using Spine.Unity;
using UnityEngine;

public class BossFightAnimator : MonoBehaviour
{
    public AudioSource soundPlayer;
    [SpineAnimation]
    public string animationName;
    public SkeletonAnimation skeletonAnimation;
    public AudioClip bossFightAudio;

    void Start()
    {
    }

    public void PlayBossFightAnimation()
    {
        Invoke("Play", 1);
    }

    void Play()
    {
        gameObject.SetActive(true);
        skeletonAnimation.AnimationState.SetAnimation(0, animationName, false);
        soundPlayer.PlayOneShot(bossFightAudio);
        Invoke("Hide", 2);
        UIManager.instance.tipPanel.TipKillMonster();
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }


}
